/*
 * Plays a rising series of clips for quick pickups. Each call within 0.5 s of the previous one
 * moves to the next clip, capped at the last; a longer pause starts again from the first.
 */
using UnityEngine;

public class StarSoundMaker : MonoBehaviour {
	public AudioClip[] acStarCollect;
	static int lastStarCollectIndex = 0;
	static float lastSoundPlayTime = 0;
	public static StarSoundMaker instance;

	void Awake () {
		instance = this;
	}

	void Start () {
	}
	
	void Update () {
	}
	
	public static void MakeSound() {
		if ((Time.time - lastSoundPlayTime) > 0.5f) {
			lastStarCollectIndex = 0;
		}
		// The time is recorded even when sound is off, so the series keeps its timing.
		lastSoundPlayTime = Time.time;
		if (!MenuHandler.soundEnabled)
			return;

		// With 3 clips, four quick calls play clips 0, 1, 2, 2; a call is skipped while a clip is
		// still playing.
		lastStarCollectIndex = Mathf.Min (instance.acStarCollect.Length, ++lastStarCollectIndex);
		if (instance.acStarCollect.Length >= lastStarCollectIndex) {
			if (!instance.audio.isPlaying) {
				instance.audio.PlayOneShot (instance.acStarCollect[lastStarCollectIndex-1]);
			}
		}
	}
}
