/*
 * Shows the mobile network operator's name on a menu. After delayTimeForBanner seconds it moves
 * and scales the rickshaw to moveTargetMini in 0.2 s, then drifts it to moveTargetBig over 25 s.
 */
using UnityEngine;
using System.Collections;

public class RickshawAnimMenu : MonoBehaviour {
	public GameObject moveTargetMini;
	public GameObject moveTargetBig;
	public float delayTimeForBanner;
	public tk2dTextMesh txtOperator;

	/// <summary>
	/// Static cache: the Android query runs only while the name is still empty, and later scene
	/// loads reuse the stored value.
	/// </summary>
	public static string strOperatorName = string.Empty;

	void Awake () {
		if (string.IsNullOrEmpty(strOperatorName)) {
			AndroidJavaObject tm = new AndroidJavaObject("android.telephony.TelephonyManager");
			strOperatorName = tm.Call<string>("getNetworkOperatorName");
		}
		txtOperator.text = strOperatorName;
		txtOperator.Commit();
	}

	void Start () {
		StartCoroutine(DelayForBanner(delayTimeForBanner));
	}
	void Update () {
	
	}

	IEnumerator DelayForBanner (float delayTimeForBanner) {
		yield return new WaitForSeconds(delayTimeForBanner);
		MiniRickshawMove();
	}

	/// <summary>
	/// Sets BreakDownSprite.startAnim after the given delay.
	/// </summary>
	IEnumerator BreakDownTime (float delayTimeForBreakDownTime) {
		yield return new WaitForSeconds(delayTimeForBreakDownTime);
		BreakDownSprite.startAnim = true;
	}

	void MiniRickshawMove() {
		LeanTween.moveX(gameObject, moveTargetMini.transform.position.x, 0.2f);
		LeanTween.moveY(gameObject, moveTargetMini.transform.position.y, 0.2f);		
		// The completion of the scale tween starts RickshawMove; the x and y moves run alongside
		// it over the same 0.2 s.
		LeanTween.scale(gameObject, new Vector3 (1, 1, 1), 0.2f).setOnComplete(RickshawMove);

		// Breakdown animation starts 0.1 s in, halfway through the 0.2 s move.
		StartCoroutine (BreakDownTime (0.1f));
	}

	void RickshawScaling() {
	}
	void RickshawMove() {
		LeanTween.moveX(gameObject, moveTargetBig.transform.position.x, 25);
		LeanTween.moveY(gameObject, moveTargetBig.transform.position.y, 25);
	}
}
