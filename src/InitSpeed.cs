using UnityEngine;

[System.Serializable]
public class InitSpeed : MonoBehaviour {

	public bool on = false;

	public float vx = 0;
	public float vy = 0;

	public virtual void Start () {
		if (!on) return;
		var tmpX = vx;
		// Vector2 is a struct, so each changed copy must be assigned back to the body.
		var velocity = GetComponent<Rigidbody2D>().velocity;
		velocity.x = tmpX;
		GetComponent<Rigidbody2D>().velocity = velocity;
		var tmpY = vy;
		velocity = GetComponent<Rigidbody2D>().velocity;
		velocity.y = tmpY;
		GetComponent<Rigidbody2D>().velocity = velocity;
	}

	public virtual void Update () {
	
	}
}
