/*
 * Spawns copies of product at this position on a repeating timer, each with a random velocity and
 * size, while fewer than max objects share product's tag.
 */
using System;
using UnityEngine;

[Serializable]
public class spawn : MonoBehaviour {
	public float interval = 2;
	public float startTime = 1;
	public int max = 10;
	public float maxSpeed = 4;
	public float maxSize = 2;
	public float medianSize = 1;
	public float minSize = 0.5f;
	public Rigidbody2D product;
	public virtual void Start () {
		// SpawnEnemy first runs after startTime seconds, then every interval seconds.
		InvokeRepeating ("SpawnEnemy", startTime, interval);
	}
	public virtual void Update () {
	}
	public virtual void SpawnEnemy () {
		if (CountClones () >= max)
			return;
		var instance = (Rigidbody2D)UnityEngine.Object.Instantiate (product);
		instance.transform.position = transform.position;
		var velocity = instance.velocity;
		// Maps Random.value 0..1 onto -maxSpeed..maxSpeed, so with maxSpeed 4 a value of 0.75
		// gives 2.
		velocity.x = (UnityEngine.Random.value - 0.5f) * maxSpeed * 2;
		velocity.y = (UnityEngine.Random.value - 0.5f) * maxSpeed * 2;
		instance.velocity = velocity;
		((lifecycle)instance.GetComponent (typeof (lifecycle))).SetSize (Utils.RandomBetweenWithMedian (minSize, maxSize, medianSize));
	}
	public virtual int CountClones () {
		// Counts every object with product's tag, including ones not spawned here.
		return GameObject.FindGameObjectsWithTag (product.tag).Length;
	}
}
