/*
 * A static save store on PlayerPrefs that holds per-level best stars, best time and best points,
 * plus one global level-load counter. Each key joins the general prefix, a category prefix and the
 * level name, so stars for level-2 live under progress.stars.level-2. Subclasses reuse the
 * protected helpers.
 */
using UnityEngine;

[System.Serializable]
public class Progress {

	[System.NonSerialized]
	protected const string GENERAL_PREFIX = "progress.";
	
	[System.NonSerialized]
	private const string STARS_PREFIX = "stars.";

	[System.NonSerialized]
	private const string TIME_PREFIX = "time.";
	
	[System.NonSerialized]
	private const string POINTS_PREFIX = "points.";
	
	[System.NonSerialized]
	private const string LEVEL_LOAD_PREFIX = "levelLoadCount.";
	
	/// <summary>
	/// An unplayed level reads 0 stars, which LevelWon treats as not won.
	/// </summary>
	public static int GetStars (string level) {
		return GetPrefixedInt(STARS_PREFIX, level, 0);
	}
	
	public static void SetStars (string level, int newValue) {
		SetPrefixedInt(STARS_PREFIX, level, newValue);
	}
	
	public static int GetBestPoints (string level) {
		return GetPrefixedInt(POINTS_PREFIX, level, 0);
	}
	
	public static void SetBestPoints (string level, int newValue) {
		SetPrefixedInt(POINTS_PREFIX, level, newValue);
	}
	
	public static bool LevelWon (string level) {
		return GetStars(level) > 0;
	}
	
	/// <summary>
	/// The default is float.MaxValue, so any first finishing time counts as a record.
	/// </summary>
	public static float GetBestTime (string level) {
		return GetPrefixedFloat(TIME_PREFIX, level, float.MaxValue);
	}
	
	public static void SetBestTime (string level, float newValue) {
		SetPrefixedFloat(TIME_PREFIX, level, newValue);
	}
	
	/// <summary>
	/// A read-then-write on the single fixed key global.
	/// </summary>
	public static void IncreaseLevelLoadCount () {
		SetPrefixedInt(LEVEL_LOAD_PREFIX, "global", GetLevelLoadCount() + 1);
	}
	
	public static int GetLevelLoadCount () {
		return GetPrefixedInt(LEVEL_LOAD_PREFIX, "global", 0);
	}
	
	/// <summary>
	/// The key order is prefix, category, then key. Changing any of these makes earlier saved
	/// values unreachable.
	/// </summary>
	protected static int GetPrefixedInt (string prefix, string key, int defaultValue) {
		return PlayerPrefs.GetInt(GENERAL_PREFIX + prefix + key, defaultValue);
	}

	protected static void SetPrefixedInt (string prefix, string key, int newValue) {
		PlayerPrefs.SetInt(GENERAL_PREFIX + prefix + key, newValue);
	}

	protected static float GetPrefixedFloat (string prefix, string key, float defaultValue) {
		return PlayerPrefs.GetFloat(GENERAL_PREFIX + prefix + key, defaultValue);
	}

	protected static void SetPrefixedFloat (string prefix, string key, float newValue) {
		PlayerPrefs.SetFloat(GENERAL_PREFIX + prefix + key, newValue);
	}
}
