/*
 * Keeps a single instance alive across scene loads and uses a saved counter of level loads to
 * preload an interstitial ad and then show it on a fixed cycle. OnLevelWasLoaded reads the counter
 * from Progress, acts on it, then increments it.
 */
using UnityEngine;

[System.Serializable]
public class AdManager : MonoBehaviour {

	public int showEveryNthTime = 5;
	
	public virtual void Start () {
		DontDestroyOnLoad(this.gameObject);
		
		var objs = FindObjectsOfType(GetType()) as AdManager[];
		if (objs.Length > 1) {
			Destroy(this.gameObject);
		}
	}

	public virtual void OnLevelWasLoaded (int lvl) {
		// Only scenes whose names start with level- are counted. The overview screen shares that
		// prefix, so it is excluded by name.
		if (!Application.loadedLevelName.StartsWith("level-") || Application.loadedLevelName.Equals("level-overview")) {
			return;
		}
		// With showEveryNthTime 5, the ad is loaded at counts 3, 8, 13… and shown at counts 4, 9,
		// 14…, so each fetch comes one level load before its display.
		if (Progress.GetLevelLoadCount() % showEveryNthTime == showEveryNthTime - 2) {
			AdmobAd.Instance().LoadInterstitialAd(true);
		}
		if (Progress.GetLevelLoadCount() % showEveryNthTime == showEveryNthTime - 1) {
			AdmobAd.Instance().ShowInterstitialAd();
		}
		Progress.IncreaseLevelLoadCount();
	}

	public virtual void Update () {
	
	}
}
