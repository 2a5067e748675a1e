/*
 * Points a creature's eyes at the nearest object carrying targetTag, and switches between open and
 * closed mouth objects by how far apart they are. Each frame Update scans all tagged objects and
 * turns both eyes about z toward the closest one. It then measures the gap between their edges to
 * pick the mouth.
 */
using System;
using UnityEngine;

[Serializable]
public class eyeroll : MonoBehaviour {
	public string targetTag = "Enemy";
	public GameObject eyeLeft;
	public GameObject eyeRight;
	public float mouthOpenDistance = 1;
	public GameObject mouthClosed;
	public GameObject mouthOpen;
	public virtual void Start () {
		if (mouthOpen != null)
			mouthOpen.SetActive (false);
		if (mouthClosed != null)
			mouthClosed.SetActive (true);
	}
	public virtual void Update () {
		var things = GameObject.FindGameObjectsWithTag (targetTag);
		GameObject target = null;
		foreach (var thing in things) {
			// The first object seeds the search, and later ones replace it only if strictly
			// closer, so on a tie the earlier object is kept.
			if (target == null) {
				target = thing;
			} else {
				var targetDistance = Vector3.Distance (target.transform.position, transform.position);
				var thingDistance = Vector3.Distance (thing.transform.position, transform.position);
				if (thingDistance < targetDistance)
					target = thing;
			}
		}
		// With no tagged objects, the eyes and mouth are left as they were.
		if (target == null)
			return;
		var relativeTarget = target.transform.position - transform.position;
		// Vector2.Angle gives an unsigned 0..180 angle from straight up, and flipping it for
		// targets on the right gives a full 0..360 z rotation. For example, a target due right
		// gives 90, which becomes 270.
		var rotation = Vector2.Angle (relativeTarget, new Vector3 (0, 1));
		if (relativeTarget.x > 0)
		   rotation = 360 - rotation;
		if (eyeLeft != null)
			eyeLeft.transform.eulerAngles = new Vector3 (eyeLeft.transform.eulerAngles.x, eyeLeft.transform.eulerAngles.y, rotation);
		if (eyeRight != null)
			eyeRight.transform.eulerAngles = new Vector3 (eyeRight.transform.eulerAngles.x, eyeRight.transform.eulerAngles.y, rotation);
		var newTargetDistance = Vector3.Distance (target.transform.position, transform.position);
		// Subtracting half of each x scale estimates the edge-to-edge gap, treating x scale as a
		// diameter. A negative value means overlap, which still opens the mouth.
		var newDirectDistance = newTargetDistance - transform.localScale.x / 2 - target.transform.localScale.x / 2;
		var shouldOpenMouth = newDirectDistance < mouthOpenDistance;
		if (mouthOpen != null)
			mouthOpen.SetActive (shouldOpenMouth);
		if (mouthClosed != null)
			mouthClosed.SetActive (!shouldOpenMouth);
	}
}
