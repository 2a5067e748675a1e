/*
 * Sums the saved stars for every level button in the scene and shows the total against a maximum
 * of three per button.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StarsCounter : MonoBehaviour {
	
	public virtual void Start () {
		// Only buttons present when Start runs are counted. For example, 10 buttons give a maximum
		// of 30.
		var levels = FindObjectsOfType(typeof(LevelButtonManager)) as LevelButtonManager[];
		var maxStars = levels.Length * 3;
		var currentStars = 0;
		foreach (var level in levels) {
			currentStars += Progress.GetStars(level.level);
		}
		(GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text = currentStars + " / " + maxStars;
	}

	public virtual void Update () {
	
	}
}
