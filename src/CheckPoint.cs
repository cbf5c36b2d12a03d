/*
 * Numbers the level buttons in checkPoints by array order. For each level up to the saved running
 * level, it activates the button and shows the stars earned. Pressing A unlocks the next level and
 * advances the local level counter.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
	
	public GameObject[] checkPoints;
	int indexNumber;

	int levelNo;

	void Awake()
	{
		Indexing();
		levelNo  = PlayerPrefs.GetInt("RunningLevel");
	}
	// Use this for initialization
	void Start () {
		
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.A))
		{
			CheckButton.UnlockLevel(levelNo + 1);
			levelNo ++;
		}	
	
	}
	
	void Indexing()
	{
		
		foreach (GameObject thisCheckPoint in checkPoints) 
		{
			
			CheckButton cb = thisCheckPoint.GetComponent<CheckButton>();
			cb.id = indexNumber;
			
			// Only buttons at or below RunningLevel are activated here. A star count other than 1,
			// 2 or 3 leaves the star objects as they are.
			if(cb.id <= PlayerPrefs.GetInt("RunningLevel"))
			{
				
				thisCheckPoint.gameObject.SetActive(true);
				
				if(PlayerPrefs.GetInt("star" + cb.id) == 1)
				{
					
					cb.star1.gameObject.SetActive(true);
					cb.star2.gameObject.SetActive(false);
					cb.star3.gameObject.SetActive(false);
				}
				
				if(PlayerPrefs.GetInt("star" + cb.id) == 2)
				{
					cb.star1.gameObject.SetActive(true);
					cb.star2.gameObject.SetActive(true);
					cb.star3.gameObject.SetActive(false);
					
				}
				
				if(PlayerPrefs.GetInt("star" + cb.id) == 3)
				{
					cb.star1.gameObject.SetActive(true);
					cb.star2.gameObject.SetActive(true);
					cb.star3.gameObject.SetActive(true);
				}
				
			}
			
			indexNumber ++;
			
		}
			
		
	}
}
