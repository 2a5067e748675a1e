/*
 * Static helpers for a Unity game: easing a transform's z rotation toward a direction, finding
 * scene objects by tag, drawing random floats and formatting seconds as a clock string. The tag
 * lookups expect a matching object in the scene. No state is shared between calls.
 */
using System;
using UnityEngine;

[Serializable]
public class Utils
{
	public Utils ()
	{
	}
	public static void RotateTo (float dx, float dy, float smoothness, Transform transform)
	{
		if (dx == 0 && dy == 0)
			return;
		// Yields degrees from +y, counterclockwise; Atan covers only half the circle, so negative
		// dy adds 180. Example: dx=1, dy=0 gives -90, wrapped to 270.
		float finalAngle = -Mathf.Atan (dx / (dy + Mathf.Epsilon)) / Mathf.PI * 180 + (dy >= 0 ? 0 : 180);
		finalAngle = (finalAngle + 360) % 360;
		// Shifts the target by 360 so blending takes the short way, e.g. current 350, target 10
		// becomes 370.
		if (!(Mathf.Abs (transform.eulerAngles.z - finalAngle) <= 180))
			if (!(transform.eulerAngles.z <= finalAngle))
				finalAngle += 360; else
				finalAngle -= 360;
		// Smoothness 0 snaps at once; nearer 1 moves less per call.
		float targetAngle = smoothness * transform.eulerAngles.z + (1 - smoothness) * finalAngle;
		Vector3 angles = transform.eulerAngles;
		angles.z = targetAngle;
		transform.eulerAngles = angles;
	}

	public static LevelManager GetLevelManager ()
	{
		return (LevelManager)GameObject.FindGameObjectWithTag ("Level-Manager").GetComponent (typeof(LevelManager));
	}

	public static float RandomBetweenWithMedian (float min, float max, float median)
	{
		// Half the draws land on each side of the median, whatever the interval widths.
		return UnityEngine.Random.value >= 0.5f ? RandomBetween (median, max) : RandomBetween (min, median);
	}

	public static float RandomBetween (float min, float max)
	{
		return UnityEngine.Random.value * (max - min) + min;
	}

	public static WinDetector GetWinDetector ()
	{
		return (WinDetector)GameObject.FindGameObjectWithTag ("Win-Detector").GetComponent (typeof(WinDetector));
	}

	public static int CountTag (string tag)
	{
		return GameObject.FindGameObjectsWithTag (tag).Length;
	}

	/**
	 *		Method: FormatTime
	 *		Description: Creates a string representation from an amount of time that can be
	 *		displayed in a formatted way.
	 */
	public static string FormatTime (float time, bool includeTenths)
	{
		int hours = Mathf.FloorToInt (time / 3600);
		int mins = Mathf.FloorToInt ((time - hours * 3600) / 60);
		int secs = Mathf.FloorToInt (time - hours * 3600 - mins * 60);
		int tenths = Mathf.FloorToInt ((time % 1) * 10);
		// Example: 65.5 seconds gives "01:05.5" with tenths; hours appear only when nonzero.
		var formattedTime = (hours == 0 ? string.Empty : hours + ":")
        + string.Format("{0:00}:{1:00}", mins, secs);
		if (includeTenths)
			formattedTime += "." + tenths; // Appends tenths if enabled
        return formattedTime;
	}
}
