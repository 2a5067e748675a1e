/*
 * Tracks a creature's size as the area of its scale, and shows bounce overlays while bouncePowerup
 * is set. When hit, HitBy either uses up the powerup, or gives size to the other creature and
 * plays that creature's bite sound. In the second case it then destroys this one and reports to
 * the level manager and win detector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class lifecycle : MonoBehaviour {
	public bool bouncePowerup;
	public GameObject puffObject;
	public AudioSource biteSound;
	/// <summary>
	/// Starts true so that the first Update, with bouncePowerup false, still counts as a change and
	/// hides the overlays.
	/// </summary>
	bool lastBouncePowerup = true;
	public virtual void Start () {
	}
	public virtual void Update () {
		HandlePowerupOverlays ();
	}
	void HandlePowerupOverlays () {
		// Acts only when the flag changed since the last frame, so the children are walked once
		// per change.
		if (!lastBouncePowerup && bouncePowerup || lastBouncePowerup && !bouncePowerup) {
			lastBouncePowerup = bouncePowerup;
			foreach (Transform child in transform) {
				if (child.gameObject.tag == "Bounce-overlay") {
					child.gameObject.GetComponent<Renderer> ().enabled = bouncePowerup;
				}
			}
		}
	}
	public virtual IEnumerator HitBy (GameObject other) {
		if (puffObject != null)
			// Runs on the level manager, which outlives this creature, so the puff is removed.
			Utils.GetLevelManager ().StartCoroutine (PlayPuff ());
		if (bouncePowerup) {
			// Clears the powerup one frame later, so this hit is absorbed and the creature
			// survives.
			yield return null;
			bouncePowerup = false;
		} else {
			float area = GetSize ();
			((lifecycle)other.GetComponent (typeof (lifecycle))).Grow (Mathf.Sqrt (area));
			((lifecycle)other.GetComponent (typeof (lifecycle))).PlayBiteSound ();
			Die ();
			Utils.GetLevelManager ().JustAte (other, area);
		}
	}
	public virtual void Grow (float amount) {
		var area = GetSize () + amount;
		SetSize (area);
	}
	public virtual float GetSize () {
		// Area is x times y scale, and SetSize keeps them equal, so size 2 gives area 4.
		return transform.localScale.x * transform.localScale.y;
	}
	public virtual void PlayBiteSound () {
		if (biteSound == null || !Settings.GetBoolean ("sound"))
			return;
		biteSound.Play ();
	}
	public virtual void SetSize (float area) {
		// Sets both x and y to sqrt(area) so GetSize reads the same area back, and z is untouched.
		var size = Mathf.Sqrt (area);
		var scale = transform.localScale;
		scale.x = size;
		scale.y = size;
		transform.localScale = scale;
	}
	public virtual void Die () {
		UnityEngine.Object.Destroy (gameObject);
		Utils.GetWinDetector ().Dying (gameObject);
	}
	public virtual IEnumerator PlayPuff () {
		var puffPosition = transform.position;
		puffPosition.z = puffPosition.z + 1;
		var puffInstance = (GameObject)UnityEngine.Object.Instantiate (puffObject, puffPosition, Quaternion.identity);
		float duration = 0.3f;
		yield return new WaitForSeconds (duration);
		UnityEngine.Object.Destroy (puffInstance);
	}
}
