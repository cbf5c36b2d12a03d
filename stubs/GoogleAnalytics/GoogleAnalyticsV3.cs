// Stand-in for the Google Analytics V3 plug-in: logs each screen view; not the real service.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	static GoogleAnalyticsV3 instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static GoogleAnalyticsV3 getInstance() { return instance; }

	public void LogScreen(string title) { Debug.Log("Google Analytics: screen " + title); }
}
