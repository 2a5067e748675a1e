/*
 * Pauses and resumes play from Escape or a call, using the pause canvas's active flag as the
 * paused state and timeScale 0 to freeze the game. Toggling is ignored once WinDetector has marked
 * the game over.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PauseManager : MonoBehaviour {

	public GameObject pauseCanvas;
	public GameObject pauseButtonCanvas;
	
	public virtual void Start () {
	
	}

	public virtual void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			TogglePauseScreen();
		}
	}

	public virtual void TogglePauseScreen () {
		if (WinDetector.gameOver) {
			return;
		}
		SetGamePaused(!IsGamePaused());
	}

	public virtual bool IsGamePaused () {
		return pauseCanvas.active;
	}

	public virtual void SetGamePaused (bool newPause) {
		Time.timeScale = newPause? 0 : 1;
		pauseCanvas.active = newPause;
		pauseButtonCanvas.active = !newPause;
	}

	/// <summary>
	/// When the app returns from the background, this re-freezes time if the game was paused or
	/// over. It first yields a zero-second wait, so the freeze is applied on a later frame.
	/// </summary>
	public virtual IEnumerator OnApplicationPause (bool pause) {
		if (!pause)
			if (IsGamePaused() || WinDetector.gameOver) {
				yield return new WaitForSeconds(0);
				Time.timeScale = 0;
			}
	}
}
