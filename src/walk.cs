/*
 * Steers the player by adding keyboard axes plus scaled accelerometer tilt to its rigidbody
 * velocity each frame, then turns it toward the movement.
 */
using System;
using UnityEngine;

[Serializable]
public class walk : MonoBehaviour {
	public float accelerometerMultiplier = 3;
	public int speed = 10;
	public float rotationSmoothness = 0.2f;
	public virtual void Start () {
	}
	public virtual void Update () {
		// Keys and tilt are summed, so they can stack or cancel.
		var moveHorizontal = Input.GetAxis ("Horizontal") + Input.acceleration.x * accelerometerMultiplier;
		var moveVertical = Input.GetAxis ("Vertical") + Input.acceleration.y * accelerometerMultiplier;
		// Scaling by deltaTime makes the velocity change per second equal to input times speed:
		// input 1 with speed 10 adds 10 per second.
		var moveX = moveHorizontal * Time.deltaTime * speed;
		var moveY = moveVertical * Time.deltaTime * speed;
		var velocity = GetComponent<Rigidbody2D> ().velocity;
		velocity.x = velocity.x + moveX;
		velocity.y = velocity.y + moveY;
		GetComponent<Rigidbody2D> ().velocity = velocity;
		Utils.RotateTo (moveX, moveY, rotationSmoothness, transform);
	}
}
