/*
 * Keeps a single music source alive across scenes and plays or pauses it from the music setting.
 * It re-checks after every settings write and also keeps the screen from sleeping.
 */
using UnityEngine;

[System.Serializable]
public class MusicPlayer : MonoBehaviour {

	private AudioSource music;

	public virtual void Start () {
		Application.DontDestroyOnLoad(this);

		var objs = FindObjectsOfType(GetType()) as MusicPlayer[];
		if (objs.Length > 1) {
			Destroy(this.gameObject);
			// Returning here stops the duplicate from registering a settings callback.
			return;
		}
		
		music = GetComponent(typeof(AudioSource)) as AudioSource;
		
		UpdatePlayState();
		Settings.OnSettingsChange(UpdatePlayState);
		
		// -1 is Unity's SleepTimeout.NeverSleep value.
		Screen.sleepTimeout = -1;
	}

	public virtual void Update () {
	
	}

	public virtual void UpdatePlayState () {
		// Protects callbacks that run before Start has found the AudioSource.
		if (!music) return;
		
		if (!Settings.GetBoolean("music")) {
			music.Pause();
		} else if (!music.isPlaying) {
			music.Play();
		}
	}
}
