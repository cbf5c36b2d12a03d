using UnityEngine;

public class MusicPlayer : MonoBehaviour {
	public static MusicPlayer instance;
	
	AudioSource audioSource;
	
	/// <summary>
	/// The first player is kept: a copy that a later load brings destroys itself. DontDestroyOnLoad
	/// keeps the music running across scene loads.
	/// </summary>
	void Awake() {
		if (null != instance && this != instance) { Destroy(gameObject); return; }
		instance = this;
		
		audioSource = GetComponent<AudioSource>();
			
		CheckMusicPlay();
		
		DontDestroyOnLoad(gameObject);
	}
	
	public void Play() {
		audio.Play();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void CheckMusicPlay() {
		if (MenuHandler.soundEnabled && !audioSource.isPlaying) {
			audioSource.Play();
		} else if (!MenuHandler.soundEnabled && audioSource.isPlaying) {
			audioSource.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame, so changing MenuHandler.soundEnabled starts or stops the music with
		// no explicit call.
		CheckMusicPlay();
	}
}
