/*
 * A UI toggle for one boolean setting. ToggleSetting flips the stored value, and the cross object
 * is shown while the setting is off.
 */
using UnityEngine;

[System.Serializable]
public class SettingToggler : MonoBehaviour {

	public string settingKey;
	public GameObject cross;

	public virtual void Start () {
		UpdateState();
	}

	public virtual void Update () {
	}

	public virtual void UpdateState () {
		cross.active = !Settings.GetBoolean(settingKey);
	}

	public virtual void ToggleSetting () {
		Settings.SetBoolean(settingKey, !Settings.GetBoolean(settingKey));
		// SetBoolean also runs every registered settings callback before the cross is refreshed.
		UpdateState();
	}
}
