/*
 * A level-select button that loads its configured scene when clicked. If that level has been won,
 * it reveals the star badge matching the saved star count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class LevelButtonManager : MonoBehaviour {
	public string level;

	public GameObject oneStar;
	public GameObject twoStars;
	public GameObject threeStars;

	public virtual void Start () {
		(GetComponent(typeof(UnityEngine.UI.Button)) as UnityEngine.UI.Button).onClick.AddListener(LoadLevel);
		// A level counts as won when its saved star count is above zero. Counts outside 1–3 reveal
		// no badge, and only the matching badge is switched on.
		if (Progress.LevelWon(level)) {
			var stars = Progress.GetStars(level);
			if (stars == 1) {
				oneStar.active = true;
			} else if (stars == 2) {
				twoStars.active = true;
			} else if (stars == 3) {
				threeStars.active = true;
			}
		}
	}

	public virtual void Update () {
	
	}

	public virtual void LoadLevel () {
		Application.LoadLevel(level);
	}
}
