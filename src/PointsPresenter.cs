/*
 * Each frame writes the level manager's current points into this object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PointsPresenter : MonoBehaviour {

	public virtual void Start () {
	
	}

	public virtual void Update () {
		var points = Utils.GetLevelManager().Points();
		(GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text = points+"";
	}
}
