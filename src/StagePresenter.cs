/*
 * Each frame writes the level manager's current stage, prefixed with Stage, into this object's
 * Text component.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StagePresenter : MonoBehaviour {

	public virtual void Start () {
	
	}

	public virtual void Update () {
		var stage = Utils.GetLevelManager().Stage();
		(GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text).text = "Stage " + stage;
	}
}
