/*
 * Boolean preferences stored as 0/1 ints through the inherited prefixed helpers with an empty
 * category. A static callback list runs after each write.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Settings : Progress {
	[System.NonSerialized]
	protected new const string GENERAL_PREFIX = "settings.";

	[System.NonSerialized]
	private static List<System.Action> changeCallbacks = new List<System.Action>();
	
	public static bool GetBoolean (string key) {
		// A missing key reads as 1, so every setting starts enabled.
		return GetPrefixedInt(string.Empty, key, 1) > 0;
	}
	
	public static void SetBoolean (string key, bool newValue) {
		SetPrefixedInt(string.Empty, key, newValue ? 1 : 0);
		NotifyListeners();
	}
	
	public static void OnSettingsChange (System.Action f) {
		// The list is static and only grows, so it lasts across scene loads.
		changeCallbacks.Add(f);
	}
	
	private static void NotifyListeners () {
		foreach (System.Action f in changeCallbacks) {
			f();
		}
	}
}
