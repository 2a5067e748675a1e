/*
 * Lets this object eat or be eaten on 2D collision or trigger contact. Against an Enemy, the
 * object with the larger localScale magnitude wins, and the loser's lifecycle HitBy coroutine
 * starts with the winner. Touching a Powerup applies it to this object.
 */
using UnityEngine;

[System.Serializable]
public class eat : MonoBehaviour {

	public virtual void Start () {
	
	}

	public virtual void Update () {
	
	}

	public virtual void OnCollisionEnter2D (Collision2D coll) {
		HandleCollision(coll.gameObject);
	}
	
	public virtual void OnTriggerEnter2D (Collider2D coll) {
		HandleCollision(coll.gameObject);
	}
	
	private void HandleCollision (GameObject other) {
		if (other.tag == "Enemy") {
			// The test is strictly greater, so equal scales let this object win. Magnitude
			// includes the z scale. Both coroutines run on this component, so they stop if it is
			// disabled or destroyed.
			if (other.transform.localScale.magnitude > transform.localScale.magnitude) {
				StartCoroutine((GetComponent("lifecycle") as lifecycle).HitBy(other));
			} else {
				StartCoroutine((other.GetComponent("lifecycle") as lifecycle).HitBy(this.gameObject));
			}
		} else if (other.tag == "Powerup") {
			(other.GetComponent("powerup") as powerup).Apply(this.gameObject);
		}
	}
}
