/*
 * Keeps a single instance alive across scenes and counts consecutive loads of the same scene
 * index. When that count reaches numberOfRepeats, it freezes time and shows a canvas. Fine
 * dismisses it and Help opens the configured link.
 */
using UnityEngine;

[System.Serializable]
public class LevelRetryListener : MonoBehaviour {
	public int numberOfRepeats = 25;
	public string link = "http://www.wikihow.com/Avoid-Being-Called-a-Noob";
	public GameObject canvas;

	private int lastLevel;
	private int count;

	public virtual void Start () {
		DontDestroyOnLoad(this.gameObject);
		
		var objs = FindObjectsOfType(GetType()) as LevelRetryListener[];
		if (objs.Length > 1) {
			Destroy(this.gameObject);
		}
	}

	public virtual void OnLevelWasLoaded (int level) {
		if (lastLevel == level) {
			count++;
			// The equality test fires once, at exactly that count, and later repeats leave the
			// canvas alone. Loading a different scene resets the streak.
			if (count == numberOfRepeats) {
				Time.timeScale = 0;
				canvas.active = true;
			}
		} else {
			count = 0;
			lastLevel = level;
		}
	}

	/// <summary>
	/// Undoes the freeze applied when the repeat count was reached.
	/// </summary>
	public virtual void Fine () {
		Time.timeScale = 1;
		canvas.active = false;
	}

	public virtual void Help () {
		Application.OpenURL(link);
	}
}
