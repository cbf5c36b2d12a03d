/*
 * Builds the first page of level buttons and switches between two pages by moving their roots: the
 * shown page sits at the origin and the other at an off-screen marker. Button index 0 is marked
 * open, since indexLevelOpen and index both start at 0.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public GameObject lockedLevelButtonPrefab;
	public GameObject level1To10;
	public GameObject level11To20;
	public GameObject outSideCameraViewLeft;
	public GameObject outSideCameraViewRight;
	public int[] levels;
	
	private float offsetX;
	private float offsetY;
	private int indexLevelOpen;
	private int index;
	
	// Use this for initialization
	void Awake () {
		
	}
	
	void Start () {
		offsetX = 2.0f;
		offsetY = 0.7f;
		LevelButtonPlacement();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LevelButtonPlacement (){
		// width is half the visible width in world units, and five columns of gapX span 2*width:
		// size 5 on 1920x1080 gives width 8.89, gapX 3.56 and a first x of -7.11. Every row is
		// filled, so 7 levels still make 10 buttons.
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
				levelButton.transform.parent = level1To10.transform;
				LevelButton script = levelButton.GetComponent<LevelButton>();
				if (index == indexLevelOpen){
					script.MarkOpen();
				}
				index++;
			}
		}
	}

	public void PlayLevelOne(){
		Application.LoadLevel(2);
	}

	void BackToTitleScreen ()
	{
		Application.LoadLevel(0);
	}

	void First1To10Level ()
	{
		level1To10.transform.position = new Vector3(0,0,0);
		level11To20.transform.position = outSideCameraViewRight.transform.position;
	}

	void Last11To20Level ()
	{
		level1To10.transform.position = outSideCameraViewLeft.transform.position;
		level11To20.transform.position = new Vector3(0,0,0);
	}

	void ResetGame ()
	{
		// Erases every PlayerPrefs key, the encrypted saves and the cached server config included.
		PlayerPrefs.DeleteAll();
		Application.LoadLevel(0);
	}
}
