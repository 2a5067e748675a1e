/*
 * Decides the end of a level. Dying is told about each victim: losing the last Player loses the
 * level, and losing the last Enemy wins it. Either outcome sets the static gameOver flag, which
 * PauseManager checks, and freezes time. A win saves the best time and star rating and shows the
 * matching badge; a survival loss saves the best points. Navigation methods restore time before
 * loading, and ShareResult posts the outcome.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WinDetector : MonoBehaviour {
	
	public string nextLevel;
	public GameObject winCanvas;
	public GameObject loseCanvas;
	
	public float twoStarTime;
	public float threeStarTime;
	
	/// <summary>
	/// Set false for survival. Running out of enemies then never wins, and a loss records points
	/// instead.
	/// </summary>
	public bool canWin = true;
	
	public GameObject oneStar;
	public GameObject twoStars;
	public GameObject threeStars;

	public Text bestTimeText;
	public Text bestPointsText;
	public Text bestStageText;

	private string currentLevel;
	
	/// <summary>
	/// Static so other components can read it without a reference. Each Start resets it, so it
	/// holds until the next WinDetector starts.
	/// </summary>
	[System.NonSerialized]
	public static bool gameOver;
	
	public virtual void Start () {
		if (string.IsNullOrEmpty(nextLevel)) {
			Debug.LogWarning("Next level not set explicitly");
		}
		currentLevel = Application.loadedLevelName;
		gameOver = false;
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void Dying (GameObject victim) {
		// The test is at most one Player counted, which covers the victim being the last one
		// found.
		if (victim.tag == "Player" && Utils.CountTag("Player") <= 1) {
			LevelLost();
		}
		
		if (canWin && victim.tag == "Enemy" && Utils.CountTag("Enemy") <= 1) {
			LevelWon();
		}
	}
	
	public virtual void LevelWon () {
		// Freezing first stops Time.time, so ElapsedTime read here and again in ShareWinResult
		// gives the same value for records, stars and sharing.
		gameOver = true;
		Time.timeScale = 0;
		var levelManager = Utils.GetLevelManager();
		var time = levelManager.ElapsedTime();
		HandleRecord(time);
		winCanvas.active = true;
		ShowStars(time);
	}
	
	private void HandleRecord (float time) {
		// The first win always beats the float.MaxValue default. The label shows the stored best,
		// which can be an older, faster time.
		if (time < Progress.GetBestTime(currentLevel)) {
			Progress.SetBestTime(currentLevel, time);
		}
		bestTimeText.text = "Best: "+Utils.FormatTime(Progress.GetBestTime(currentLevel), true);
	}

	public virtual void ShowStars (float time) {
		var stars = GetStars(time);
		if (stars == 3) {
			threeStars.active = true;
			CheckStarRecord(3);
		} else if (stars == 2) {
			twoStars.active = true;
			CheckStarRecord(2);
		} else {
			oneStar.active = true;
			CheckStarRecord(1);
		}
	}
	
	public virtual int GetStars (float time) {
		// The thresholds are strict and the fastest is tested first. With threeStarTime 20 and
		// twoStarTime 40, 19.9 s gives 3 stars, 20 s gives 2, and 40 s gives 1.
		return time < threeStarTime? 3 : time < twoStarTime? 2 : 1;
	}

	public virtual void CheckStarRecord (int number) {
		// Saved stars only rise, so a worse replay keeps the earlier rating.
		if (number > Progress.GetStars(currentLevel)) {
			Progress.SetStars(currentLevel, number);
		}
	}
	
	public virtual void LevelLost () {
		gameOver = true;
		Time.timeScale = 0;
		loseCanvas.active = true;
		// Only levels that cannot be won record a score on loss. Campaign losses save nothing.
		if (!canWin) {
			CheckSurvivalRecord();
		}
	}

	public virtual void CheckSurvivalRecord () {
		var levelManager = Utils.GetLevelManager();
		var points = levelManager.Points();
		
		var level = Application.loadedLevelName;
		if (points > Progress.GetBestPoints(level)) {
			Progress.SetBestPoints(level, points);
		}
		
		var bestPoints = Progress.GetBestPoints(level);
		bestPointsText.text = bestPoints+"";
		// The best stage is not stored; it is recomputed from the best points with LevelManager's
		// formula.
		bestStageText.text = "Stage " + levelManager.StageFromPoints(bestPoints);
	}
	
	public virtual void GotoMenu () {
		LoadLevel("Menu");
	}	
	
	public virtual void RepeatLevel () {
		// Reloading by build index counts as a repeat for LevelRetryListener.
		LoadLevel(Application.loadedLevel);
	}	
	
	public virtual void NextLevel () {
		if (!string.IsNullOrEmpty(nextLevel)) {
			LoadLevel(nextLevel);
		} else {
			// Without a configured nextLevel, the next build index is used, wrapping to scene 0
			// after the last one.
			var level = Application.loadedLevel + 1;
			if (level >= Application.levelCount) {
				level = 0;
			}
			LoadLevel(level);
		}
	}
	
	private void LoadLevel (int level) {
		// Win, loss and pause leave timeScale at 0, and the value would carry into the loaded
		// scene.
		Time.timeScale = 1;
		Application.LoadLevel(level);
	}
	
	private void LoadLevel (string level) {
		Time.timeScale = 1;
		Application.LoadLevel(level);
	}
	
	public virtual void ShareResult () {
		if (canWin) {
			ShareWinResult();
		} else {
			ShareSurvivalResult();
		}
	}
	
	public virtual void ShareWinResult () {
		var level = Application.loadedLevelName.Replace("-", " ");
		var time = Utils.GetLevelManager().ElapsedTime();
		var timeString = Utils.FormatTime(Utils.GetLevelManager().ElapsedTime(), true);
		var stars = GetStars(time);
		// Stars are rendered as filled and empty symbols, three in all.
		var starString = "★☆☆";
		if (stars == 2) {
			starString = "★★☆";
		} else if (stars == 3) {
			starString = "★★★";
		}
		// Replaces each symbol with its percent-encoded UTF-8 bytes, because ShareToFacebook puts
		// text into the URL unencoded.
		starString = starString.Replace("★", "%e2%98%85").Replace("☆", "%e2%98%86");
		ShareUtil.ShareToFacebook("Eat It - " + level.Replace("level", "Level"), "I've just finished " + level + " in Eat It: Still Hungry",
				"Time: " + timeString + " | Stars: " + starString + " Can you beat that?");
	}
	
	public virtual void ShareSurvivalResult () {
		var levelManager = Utils.GetLevelManager();
		var points = levelManager.Points();
		// The stage is derived from the final points with the same formula LevelManager uses
		// during play.
		var stage = levelManager.StageFromPoints(points);
		ShareUtil.ShareToFacebook("Eat It - Survival", "I just fought an army of hungry smileys!",
				points + " points | Stage " + stage + " Can you beat that?");
	}
}
