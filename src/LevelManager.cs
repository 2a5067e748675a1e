/*
 * Tracks one play session's start time, score and stage. JustAte scores meals by objects tagged
 * Player, and the running total decides the stage. In survival mode, each stage change retunes the
 * spawner on the Cave-tagged object toward bigger, faster enemies.
 */
using UnityEngine;

[System.Serializable]
public class LevelManager : MonoBehaviour {

	public float areaPointsMultiplier = 10;
	public float sizeMedianIncreasePerStage = 0.2F;
	public float speedIncreasePerStage = 0.3F;
	public float stage2Points = 100;
	public bool survivalMode = false;
	
	private float startTime;
	private int points;
	private int stage;

	public virtual void  Start (){
		startTime = Time.time;
		points = 0;
		stage = 1;
	}

	public virtual void Update (){
	}

	public virtual float ElapsedTime () {
		return Time.time - startTime;
	}

	public virtual int Points () {
		return points;
	}

	public virtual int Stage () {
		return stage;
	}

	public virtual void JustAte (GameObject eater, float amount) {
		if (!eater.CompareTag("Player")) {
			return;
		}

		// The amount is multiplied by areaPointsMultiplier and floored, then multiplied by the
		// current stage. For example, amount 2.35 at stage 2 adds floor(23.5) × 2 = 46.
		points += Mathf.FloorToInt(amount * areaPointsMultiplier) * stage;

		var newStage = StageFromPoints(points);
		SetStage(newStage);
	}

	public virtual int StageFromPoints(int points) {
		// Stage is ceil(sqrt(points / stage2Points)), at least 1. With stage2Points 100, scores
		// 0–100 give stage 1, 101–400 give stage 2, and 401–900 give stage 3.
		return Mathf.Max(Mathf.CeilToInt(Mathf.Sqrt(points / stage2Points)), 1);
	}

	public virtual void SetStage (int newStage) {
		if (newStage == stage) {
			return;
		}
		stage = newStage;

		// Each call that changes the stage applies one step: the median size moves
		// sizeMedianIncreasePerStage of the way toward maxSize, and maxSpeed grows by
		// speedIncreasePerStage. The steps compound over stages.
		if (survivalMode) {
			var spawn = GameObject.FindGameObjectWithTag("Cave").GetComponent("spawn") as spawn;
			spawn.medianSize = spawn.medianSize + (spawn.maxSize - spawn.medianSize) * sizeMedianIncreasePerStage;
			spawn.maxSpeed = spawn.maxSpeed + spawn.maxSpeed * speedIncreasePerStage;
		}
	}
}
