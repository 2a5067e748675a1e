/*
 * Each frame, turns this object toward its rigidbody velocity by passing rotationSmoothness to
 * Utils.RotateTo.
 */
using System;
using UnityEngine;

[Serializable]
public class turn : MonoBehaviour {
	public float rotationSmoothness = 0.4f;
	public virtual void Start () {
	}
	public virtual void Update () {
		Utils.RotateTo (GetComponent<Rigidbody2D> ().velocity.x, GetComponent<Rigidbody2D> ().velocity.y, rotationSmoothness, transform);
	}
}
