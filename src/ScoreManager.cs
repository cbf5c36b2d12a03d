using UnityEngine;

public class ScoreManager : MonoBehaviour {
	
	Motorcycle_Controller mcScript;
	
	public float maxTime;
	public float totalTime;
	
	public float totalScore;
	
	bool scoreCalculate;
	
	public float maxScore;
	public float avgScore;

	
	public int starCount;
	
	InGameMenu igMenu;
	
	void Awake() {
		// Build index minus 2 is the level index. Each level with an entry in InGameMenu's lists loads
		// its limits. Otherwise maxTime, maxScore and avgScore keep their inspector values.
		//메뉴에서 떨어진 건 2만큼이니까, -2해주고요,
		int lvl = Application.loadedLevel-2;
		if (lvl < InGameMenu.listMaxTime.Length) {
			maxTime = InGameMenu.listMaxTime[lvl];
			maxScore = InGameMenu.listMaxScores[lvl];
			avgScore = InGameMenu.listAvgScores[lvl];
		}
	}
	
	// Use this for initialization
	void Start () {
		mcScript = FindObjectOfType(typeof(Motorcycle_Controller)) as Motorcycle_Controller;
		
		igMenu = FindObjectOfType(typeof(InGameMenu)) as InGameMenu;
	}
	
	// Update is called once per frame
	void Update () {
		// Runs once per scene. It adds this run to the stored cumulative total and posts that
		// total to the leaderboard.
		if (BodyTrigger.finish && !scoreCalculate) {
			CalculateTotalScore();
			scoreCalculate = true;
			
			int alltotalScore = PlayerPrefs.GetInt("TotalAllScore");
			alltotalScore += (int)totalScore;
			PlayerPrefs.SetInt("TotalAllScore", alltotalScore);
			PlayerPrefs.Save();
						
			//Send new score as we collected all of them
			GooglePlayHelper.OnAddScoreToLeaderBorad(alltotalScore);		
		}
		
		// Time counts only after start, before finish and while not paused.
		if (!BodyTrigger.finish && Motorcycle_Controller.bStarted && !igMenu.paused) {
			totalTime += Time.deltaTime;
		}
		
	
	}
	
	/// <summary>
	/// With score 30, 10 s under maxTime and build index 3: 300 + 10000 + 150 = 10450.
	/// </summary>
	void CalculateTotalScore() {
		if (totalTime < maxTime) {
			float bonus = maxTime - totalTime;
			
			totalScore = Motorcycle_Controller.score*10 + bonus*1000;
			totalScore += Application.loadedLevel * 50;
			StarCalculate();
			Debug.Log ("Total Score : " + totalScore + " With Bonus !!!! " + starCount + "Star");
		} else {
			totalScore = Motorcycle_Controller.score*10 + Application.loadedLevel * 50; 
			StarCalculate();
			Debug.Log ("Total Score : " + totalScore + " With No Bonus !!!! " + starCount + "Star");
		}
	}
	
	/// <summary>
	/// A negative total leaves starCount unchanged.
	/// </summary>
	void StarCalculate() {
		if (totalScore >= maxScore) {
			starCount = 3;
		}
		if (totalScore >= avgScore && totalScore < maxScore) {
			starCount = 2;
		}
		if (totalScore >= 0.0f && totalScore < avgScore) {
			starCount = 1;
		}
	}
}
