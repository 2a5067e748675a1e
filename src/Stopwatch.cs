/*
 * Each frame shows the level manager's elapsed time in this object's Text, formatted by Utils with
 * optional tenths.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Stopwatch : MonoBehaviour {

	public bool showTenths;

	public virtual void Start () {
	
	}

	public virtual void Update () {
		var elapsedTime = Utils.GetLevelManager().ElapsedTime();
		(GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text = Utils.FormatTime(elapsedTime, showTenths);
	}
}
