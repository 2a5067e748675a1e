/*
 * Button handlers for navigation: each method loads one fixed scene by name or opens an external
 * website, mail composer or store page.
 */
using UnityEngine;

[System.Serializable]
public class UIManager : MonoBehaviour {

	public virtual void Start () {
	
	}

	public virtual void Update () {
	
	}

	public virtual void StartGame () {
		// Loading by name needs each of these scenes in the build settings.
		Application.LoadLevel("level-1");
	}
	
	public virtual void StartSurvival () {
		Application.LoadLevel("survival");
	}

	public virtual void LevelOverview () {
		Application.LoadLevel("level-overview");
	}
	
	public virtual void Menu () {
		Application.LoadLevel("menu");
	}

	public virtual void About () {
		Application.LoadLevel("about");
	}

	public virtual void Help () {
		Application.LoadLevel("help");
	}

	/// <summary>
	/// Inside UIManager, this method's name hides the static Settings class, so any use of that
	/// class here would need qualifying.
	/// </summary>
	public virtual void Settings () {
		Application.LoadLevel("settings");
	}

	public virtual void Website () {
		Application.OpenURL("http://apps.example/");
	}

	public virtual void Feedback () {
		// Spaces and the exclamation mark in the mail subject are already percent-encoded.
		Application.OpenURL("mailto:info@apps.example?subject=Eat%20It!%20Feedback");
	}

	public virtual void Rate () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.eatitstillhungry");
	}
}
