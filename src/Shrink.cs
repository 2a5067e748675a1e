/*
 * Every frame shrinks the lifecycle size toward minSize, removing percentPerSecond percent of the
 * excess each second, scaled by frame time.
 */
using UnityEngine;

[System.Serializable]
public class Shrink : MonoBehaviour {

	public float minSize = 1;
	public float percentPerSecond = 30;

	public virtual void Start () {
	
	}

	public virtual void Update () {
		var lifecycle = GetComponent("lifecycle") as lifecycle;
		// At 30% with a 0.1 s frame, the ratio is 0.97, so size 5 with minSize 1 becomes 1 + 0.97
		// × 4 = 4.88.
		var ratio = 1 - (percentPerSecond / 100) * Time.deltaTime;
		var additionalSize = lifecycle.GetSize() - minSize;
		lifecycle.SetSize(minSize + ratio * additionalSize);
	}
}
