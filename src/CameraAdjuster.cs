/*
 * Keeps a single instance alive across scenes, forces landscape orientation, and after each scene
 * load enlarges the main orthographic camera so at least minWidth world units fit horizontally.
 */
using UnityEngine;

[System.Serializable]
public class CameraAdjuster : MonoBehaviour {
	public float minWidth = 8.2f;
	
	public virtual  void Start () {
		DontDestroyOnLoad(this.gameObject);
		
		var objs = FindObjectsOfType(GetType()) as CameraAdjuster[];
		if (objs.Length > 1) {
			Destroy(this.gameObject);
		}
		
		Screen.autorotateToPortrait = false;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	public virtual void OnLevelWasLoaded (int lvl) {
		var size = Camera.main.GetComponent<Camera>().orthographicSize;
		// This is the horizontal half-extent. For example, size 5 on a 4:3 screen gives 6.67,
		// which is below 8.2, so the size becomes 5 / 6.67 × 8.2 ≈ 6.15.
		var width = size * Screen.width / Screen.height;
		if (width < minWidth) {
			var newSize = size / width * minWidth;
			Camera.main.GetComponent<Camera>().orthographicSize = newSize;
		}
	}
	
	public virtual void Update () {
	
	}
}
