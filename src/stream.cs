/*
 * On each physics step, pushes every object tagged in targetTags along the line from this object,
 * scaled by its mass and the inverse square of distance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class stream : MonoBehaviour {
	public float strength = 10;
	public float minDistance = 1;
	public string[] targetTags = new string[] {
		"Player",
		"Enemy",
	};
	public virtual void Start () {
	}
	public virtual void FixedUpdate () {
		UnityScript.Lang.Array entities = new UnityScript.Lang.Array ();
		foreach (var tag in targetTags) {
			entities = entities.Concat (GameObject.FindGameObjectsWithTag (tag));
		}
		foreach (GameObject entity in entities) {
			var distance = Vector3.Distance (transform.position, entity.transform.position);
			// Clamping to minDistance keeps the force finite near the center: at distance 0.5 with
			// minDistance 1, the divisor is 1.
			distance = Mathf.Max (distance, minDistance);
			var direction = entity.transform.position - transform.position;
			var mass = entity.GetComponent<Rigidbody2D> ().mass;
			// Multiplying by mass makes the acceleration the same for any mass, and a positive
			// strength pushes away from this object.
			entity.GetComponent<Rigidbody2D> ().AddForce (direction.normalized * strength * mass / (distance * distance));
		}
	}
}
