/*
 * Handles the back key (Escape) each frame by quitting the app or loading a named scene.
 */
using UnityEngine;

[System.Serializable]
public class BackButtonManager : MonoBehaviour {
	public bool quitApp = false;
	public string targetLevel;

	public virtual void Start () {
	
	}

	public virtual void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (quitApp) {
				Application.Quit();
			} else if (!string.IsNullOrEmpty(targetLevel)) {
				Application.LoadLevel(targetLevel);
			}
		}
	}
}
