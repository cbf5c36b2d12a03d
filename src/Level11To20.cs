using UnityEngine;

public class Level11To20 : MonoBehaviour {
	public GameObject lockedLevelButtonPrefab;
	public GameObject level11To20;
	public GameObject outSideCameraViewRight;
	public int[] levels;
	
	private float offsetX;
	private float offsetY;
	// No button of this page opens: the open one, level one, is on the first page.
	private int indexLevelOpen = -1;
	private int index;
	
	// Use this for initialization
	void Start () {
		offsetX = 2.0f;
		offsetY = 0.7f;
		Debug.Log(offsetX+"X"+offsetY+"Y");
		LevelButtonPlacement();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Grid of five columns with ceil(levels.Length / 5) rows, and every row is filled. Example: 11
	/// levels give 3 rows and 15 buttons. width is half the view width in world units. Example:
	/// 1920x1080 with size 5 gives width 8.89, gapX 3.56, first x -7.11.
	/// </summary>
	void LevelButtonPlacement (){
		float width = Screen.width * Camera.main.orthographicSize / Screen.height;
		int n = 5;
		int m = Mathf.CeilToInt(levels.Length*1.0f/n);
		float offsetMenu = -1.5f;
		float gapX = width*offsetX/n;
		float gapY = width*offsetY/m;
		for (int j =0; j < m; j++){
			for (int i = 0; i < n ; i ++) {
				Vector3 pos = new Vector3(-width+(i+0.5f)*gapX,offsetMenu+Camera.main.orthographicSize-offsetY-j*gapY,0);
				GameObject levelButton = Instantiate(lockedLevelButtonPrefab,pos,Quaternion.identity) as GameObject;
				levelButton.transform.parent = level11To20.transform;
				LevelButton script = levelButton.GetComponent<LevelButton>();
				if (index == indexLevelOpen){
					script.MarkOpen();
				}
				index++;
			}
		}
		// The page is built and then parked off-screen to the right. MainMenu moves it into view.
		level11To20.transform.position = outSideCameraViewRight.transform.position;
	}
}
