/*
 * When on is set, overwrites this object's Rigidbody2D velocity with vx and vy at start.
 */
using UnityEngine;

[System.Serializable]
public class InitSpeed : MonoBehaviour {

	public bool on = false;

	public float vx = 0;
	public float vy = 0;

	public virtual void Start () {
		if (!on) return;
		// Velocity is a struct value, so each axis is changed on a local copy and then written
		// back to the body.
		var velocity = GetComponent<Rigidbody2D>().velocity;
		velocity.x = vx;
		GetComponent<Rigidbody2D>().velocity = velocity;
		velocity = GetComponent<Rigidbody2D>().velocity;
		velocity.y = vy;
		GetComponent<Rigidbody2D>().velocity = velocity;
	}

	public virtual void Update () {
	
	}
}
