/*
 * Keeps a single HUD text alive across scenes and shows the current scene as a readable title,
 * refreshed at start and after every scene load.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelNameDisplay : MonoBehaviour {
	public Text levelText;

	public virtual void Start () {
		DontDestroyOnLoad(this.gameObject);
		
		var objs = FindObjectsOfType(GetType()) as LevelNameDisplay[];
		if (objs.Length > 1) {
			Destroy(this.gameObject);
		}
		UpdateLevelName();
	}

	public virtual void OnLevelWasLoaded (int level) {
			UpdateLevelName();
	}

	public virtual void UpdateLevelName () {
		var levelName = Application.loadedLevelName;
		// && binds tighter than ||, so level-overview is cleared regardless of the first test.
		// Only level-N scenes and survival get a title; for example, level-3 becomes Level 3.
		if (!levelName.StartsWith("level-") && !levelName.Equals("survival") || levelName.Equals("level-overview")) {
			levelText.text = string.Empty;
		} else {
			levelText.text = levelName.Replace("level-", "Level ").Replace("survival", "Survival");
		}
	}
}
