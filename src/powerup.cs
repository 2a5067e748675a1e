/*
 * Gives the player that picks it up either the bounce flag or doubled walking speed, then removes
 * itself.
 */
using System;
using UnityEngine;

[Serializable]
public enum TypeEnum {
	bounce,
	speed,
}

[Serializable]
public class powerup : MonoBehaviour {
	public TypeEnum type;
	public virtual void Start () {
	}
	public virtual void Update () {
	}
	public virtual void Apply (GameObject player) {
		if (type == TypeEnum.bounce) {
			((lifecycle)player.GetComponent (typeof (lifecycle))).bouncePowerup = true;
		}
		else if (type == TypeEnum.speed) {
			((walk)player.GetComponent (typeof (walk))).speed = ((walk)player.GetComponent (typeof (walk))).speed * 2;
		}
		UnityEngine.Object.Destroy (gameObject);
	}
}
