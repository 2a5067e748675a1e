/*
 * On Awake, shifts this object's z position by a random amount between zMin and zMax.
 */
using UnityEngine;

[System.Serializable]
public class RandomZShift : MonoBehaviour {

	public float zMin = 0;
	public float zMax = 1;

	public virtual void Awake () {
		var z = Random.Range(zMin, zMax);
		var position = transform.position;
		position.z = position.z + z;
		transform.position = position;
	}
}
