/*
 * Tutorial hint zone. When the player enters, it animates an image, scales a text in above the
 * bike, then slows time and hides the pause button. Hide restores both, shrinks the text and
 * destroys the zone. actionPending is shared across all handlers.
 */
using UnityEngine;

public class TutorialHandler : MonoBehaviour
{
		/// <summary>
		/// Static: cleared by whichever handler hides, which stops a pending slowdown.
		/// </summary>
		public static bool actionPending = false;

	public GameObject goImage;
	public tk2dTextMesh textInfo;

	private Vector3 txtInitScale;

	private Motorcycle_Controller mController;
	public bool isTiltedTutorial;

	private bool bShowing;
	/// <summary>
	/// Used both as the game's time scale and as a multiplier for the image tween durations.
	/// </summary>
	private float timeSlowDownScale = 0.3f;

	void Awake ()
	{
		txtInitScale = textInfo.gameObject.transform.localScale;

		// Text starts at 0.1 x scale and hidden, so it can grow in later.
		textInfo.gameObject.transform.localScale = new Vector3 (0.1f, txtInitScale.y, txtInitScale.z);

		textInfo.gameObject.SetActive (false);
		goImage.SetActive (false);

		mController = FindObjectOfType(typeof(Motorcycle_Controller)) as Motorcycle_Controller;
	}

	void Start ()
	{

	}

	void Update ()
	{
		// Keeps the text 2 units above the bike body while shown.
		if (bShowing) { // To keep on top of the bike
			Vector3 vectorPos = textInfo.transform.position;
			vectorPos.x = mController.body.transform.position.x;
			vectorPos.y = mController.body.transform.position.y + 2;

			textInfo.transform.position = vectorPos;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// The root check lets colliders on the player's child parts count.
		if (other.tag.Equals ( "Player" ) || other.transform.root.tag.Equals( "Player" )) {
			// Disabling the zone's collider means it fires only once.
			collider.enabled = false;

			goImage.SetActive (true);
			if (isTiltedTutorial) {
				LeanTween.rotateLocal (goImage, new Vector3 (0.0f, 0.0f, -10.0f), 1 * timeSlowDownScale)
					.setRepeat (0).setLoopType (LeanTweenType.pingPong);
			} else {
				LeanTween.moveLocalY (goImage, goImage.transform.localPosition.y - 1.5f, 0.8f * timeSlowDownScale)
					.setRepeat (0).setLoopType (LeanTweenType.pingPong);
			}

			textInfo.gameObject.SetActive (true);
			// Slowdown starts only after the 0.3 s scale-in finishes.
			LeanTween.scale (textInfo.gameObject, txtInitScale, 0.3f).setOnComplete (SlowDownGame);

			bShowing = true;
			actionPending = true;
		}

	}

	void SlowDownGame ()
	{
		// Hide may come before the text has scaled in: time then stays at 1.
		if (!actionPending)
			return;
		Time.timeScale = timeSlowDownScale;

		// GUI Components should be ignored by lowering timeScale. So we have to hide them.
		InGameMenu iGM = FindObjectOfType(typeof(InGameMenu)) as InGameMenu;
		// Needs an InGameMenu in the scene.
		iGM.pauseButton.SetActive(false);
	}

	public void Hide ()
	{
		// Handlers that were never shown ignore Hide, so InGameMenu hiding all handlers at the
		// finish touches only active hints.
		if (!bShowing)
			return;

		Time.timeScale = 1;

		InGameMenu iGM = FindObjectOfType(typeof(InGameMenu)) as InGameMenu;
		iGM.pauseButton.SetActive(true);

		actionPending = false;

		goImage.SetActive (false);

		LeanTween.scale (textInfo.gameObject, new Vector3 (
				0.1f, 
				txtInitScale.y, 
				txtInitScale.z), 
			0.5f).setOnComplete (HideComplete);
	}

	void HideComplete ()
	{
		// Destroys the whole zone object once the text has shrunk.
		Destroy (gameObject);
	}
}
