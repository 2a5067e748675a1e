// The game's scenes in build order, built in code where Unity would load them from scene files: only
// the objects that the scripts look up, the fields that a scene sets and the buttons' wiring.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {
	static GameObject puff;

	// The start: the scenes registered, a fresh engine and the menu loaded.
	public static void Start () {
		// Start runs again for every test and inside some tests, so the scenes are registered only
		// while none are, and each name keeps one build index.
		if (Application.levelCount == 0) {
			// The order is the build order. Menu must stay first, at index 0, which is where Next
			// goes when a level has no next one.
			Host.AddScene("menu", Menu);
			Host.AddScene("about", () => Back("menu"));
			Host.AddScene("help", () => Back("menu"));
			Host.AddScene("settings", SettingsScene);
			Host.AddScene("level-overview", LevelOverview);
			Host.AddScene("survival", Survival);
			Host.AddScene("level-1", Level1);
			Host.AddScene("level-2", Level2);
		}
		Host.Reset();
		Application.LoadLevel("menu");
		// A load takes effect at the start of the next frame, so this frame is what brings the
		// menu in.
		Host.Frame();
	}

	// A click on the Button of the active object with this name.
	public static bool Click (string name) {
		// Several buttons share a name (Menu, Repeat, Share, Help), and the first one found is the
		// one clicked. When none is found, nothing is invoked and false comes back.
		var button = Object.FindObjectsOfType(typeof(Button)).Cast<Button>().FirstOrDefault(b => b.gameObject.name == name);
		button?.onClick.Invoke();
		return button != null;
	}

	/// <summary>
	/// A null parent leaves the object at the root.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, string tag = "Untagged", bool active = true) {
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent;
		made.SetActive(active);
		return made;
	}

	static GameObject At (GameObject placed, float x, float y) {
		placed.transform.position = new Vector3(x, y);
		return placed;
	}

	static void AddButton (string name, GameObject parent, UnityAction onClick) {
		Make(name, parent?.transform).AddComponent<Button>().onClick.AddListener(onClick);
	}

	static Text AddText (string name, string text, GameObject parent = null, bool active = true) {
		var label = Make(name, parent?.transform, active: active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// One, two and three stars, hidden until a script shows one.
	static GameObject[] AddStars (string prefix, GameObject parent) {
		// For prefix "level-1 " this makes "level-1 One Star" with text "*", up to "level-1 Three
		// Stars" with "***". The stars are looked up by these names.
		return new[] { "One Star", "Two Stars", "Three Stars" }.Select((name, i) => AddText(prefix + name, new string('*', i + 1), parent, false).gameObject).ToArray();
	}

	static void AddCamera () {
		Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
	}

	static void Back (string targetLevel) {
		AddCamera();
		Make("Back Button").AddComponent<BackButtonManager>().targetLevel = targetLevel;
	}

	static void Menu () {
		AddCamera();
		var ui = Make("UI Manager").AddComponent<UIManager>();
		AddButton("Play", null, ui.StartGame);
		AddButton("Survival", null, ui.StartSurvival);
		AddButton("Levels", null, ui.LevelOverview);
		AddButton("Settings", null, ui.Settings);
		AddButton("About", null, ui.About);
		AddButton("Help", null, ui.Help);
		AddButton("Website", null, ui.Website);
		AddButton("Feedback", null, ui.Feedback);
		AddButton("Rate", null, ui.Rate);
		// Back from the menu quits instead of loading a scene.
		Make("Back Button").AddComponent<BackButtonManager>().quitApp = true;
		// The singletons that stay for the whole game.
		var music = Make("Music Player");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicPlayer>();
		Make("Ad Manager").AddComponent<AdManager>();
		Make("Camera Adjuster").AddComponent<CameraAdjuster>();
		var levelName = Make("Level Name");
		levelName.AddComponent<LevelNameDisplay>().levelText = levelName.AddComponent<Text>();
		var retry = Make("Retry Listener").AddComponent<LevelRetryListener>();
		// The retry canvas starts inactive under its listener, so Fine and Help stay hidden until
		// it is shown. This Help shares its name with the menu's Help.
		retry.canvas = Make("Retry Canvas", retry.transform, active: false);
		AddButton("Fine", retry.canvas, retry.Fine);
		AddButton("Help", retry.canvas, retry.Help);
	}

	static void SettingsScene () {
		Back("menu");
		foreach (var (name, key) in new[] { ("Music", "music"), ("Sound", "sound") }) {
			var button = Make(name);
			var toggler = button.AddComponent<SettingToggler>();
			toggler.settingKey = key;
			toggler.cross = AddText(name + " Cross", "X", button).gameObject;
			button.AddComponent<Button>().onClick.AddListener(toggler.ToggleSetting);
		}
	}

	static void LevelOverview () {
		Back("menu");
		foreach (var level in new[] { "level-1", "level-2" }) {
			// The button is named after its scene, so clicking it by name means clicking the
			// scene's name.
			var button = Make(level);
			button.AddComponent<Button>();
			var manager = button.AddComponent<LevelButtonManager>();
			manager.level = level;
			var stars = AddStars(level + " ", button);
			(manager.oneStar, manager.twoStars, manager.threeStars) = (stars[0], stars[1], stars[2]);
		}
		var counter = Make("Stars Counter");
		counter.AddComponent<Text>();
		counter.AddComponent<StarsCounter>();
	}

	// What every level scene holds; returns the player.
	static GameObject Level (bool survival, string nextLevel, float twoStarTime, float threeStarTime) {
		AddCamera();
		Make("Level Manager", tag: "Level-Manager").AddComponent<LevelManager>().survivalMode = survival;
		var detector = Make("Win Detector", tag: "Win-Detector").AddComponent<WinDetector>();
		detector.nextLevel = nextLevel;
		// Only a non-survival level can be won.
		detector.canWin = !survival;
		detector.twoStarTime = twoStarTime;
		detector.threeStarTime = threeStarTime;
		var win = detector.winCanvas = Make("Win Canvas", detector.transform, active: false);
		AddButton("Menu", win, detector.GotoMenu);
		AddButton("Repeat", win, detector.RepeatLevel);
		AddButton("Next", win, detector.NextLevel);
		AddButton("Share", win, detector.ShareResult);
		var stars = AddStars("", win);
		(detector.oneStar, detector.twoStars, detector.threeStars) = (stars[0], stars[1], stars[2]);
		detector.bestTimeText = AddText("Best Time", "", win);
		var lose = detector.loseCanvas = Make("Lose Canvas", detector.transform, active: false);
		AddButton("Menu", lose, detector.GotoMenu);
		AddButton("Repeat", lose, detector.RepeatLevel);
		AddButton("Share", lose, detector.ShareResult);
		detector.bestPointsText = AddText("Best Points", "", lose);
		detector.bestStageText = AddText("Best Stage", "", lose);
		var pause = Make("Pause Manager").AddComponent<PauseManager>();
		pause.pauseCanvas = Make("Pause Canvas", active: false);
		AddButton("Resume", pause.pauseCanvas, pause.TogglePauseScreen);
		pause.pauseButtonCanvas = Make("Pause Button Canvas");
		AddButton("Pause", pause.pauseButtonCanvas, pause.TogglePauseScreen);
		AddText("Points", "").gameObject.AddComponent<PointsPresenter>();
		AddText("Time", "").gameObject.AddComponent<Stopwatch>().showTenths = true;
		AddText("Stage", "").gameObject.AddComponent<StagePresenter>();
		// This must be made before the player, because Creature hands each creature whatever puff
		// holds at that moment. Every level scene replaces it.
		puff = Make("Puff", active: false);
		var player = Creature("Player", 0, 0, 1, "Enemy");
		player.AddComponent<walk>();
		return player;
	}

	static GameObject Creature (string tag, float x, float y, float size, string targetTag) {
		// A creature is named after its tag, "Player" or "Enemy".
		var creature = At(Make(tag, tag: tag), x, y);
		creature.transform.localScale = new Vector3(size, size, 1);
		creature.AddComponent<Rigidbody2D>();
		creature.AddComponent<Collider2D>();
		var life = creature.AddComponent<lifecycle>();
		life.puffObject = puff;
		life.biteSound = Make("Bite", creature.transform).AddComponent<AudioSource>();
		Make("Bounce Overlay", creature.transform, "Bounce-overlay").AddComponent<Renderer>();
		creature.AddComponent<eat>();
		var eyes = creature.AddComponent<eyeroll>();
		eyes.targetTag = targetTag;
		eyes.eyeLeft = Make("Left Eye", creature.transform);
		eyes.eyeRight = Make("Right Eye", creature.transform);
		eyes.mouthOpen = Make("Open Mouth", creature.transform);
		eyes.mouthClosed = Make("Closed Mouth", creature.transform);
		return creature;
	}

	static GameObject Enemy (float x, float y, float size, float vx, float vy) {
		var enemy = Creature("Enemy", x, y, size, "Player");
		enemy.AddComponent<turn>();
		var speed = enemy.AddComponent<InitSpeed>();
		(speed.on, speed.vx, speed.vy) = (true, vx, vy);
		enemy.AddComponent<RandomZShift>();
		return enemy;
	}

	static void Powerup (TypeEnum type, float x, float y) {
		// The name comes from the enum value, for example "bounce powerup".
		var pickup = At(Make(type + " powerup", tag: "Powerup"), x, y);
		pickup.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		pickup.AddComponent<Collider2D>().isTrigger = true;
		pickup.AddComponent<powerup>().type = type;
	}

	static void Survival () {
		Level(true, null, 0, 0).AddComponent<Shrink>();
		// This enemy is only a template: InitSpeed is off and the object is inactive. The cave
		// copies its Rigidbody2D.
		var prefab = Enemy(0, 0, 1, 0, 0);
		prefab.GetComponent<InitSpeed>().on = false;
		prefab.SetActive(false);
		At(Make("Cave", tag: "Cave"), 4, 0).AddComponent<spawn>().product = prefab.GetComponent<Rigidbody2D>();
	}

	// Smaller enemies in the player's path to the right.
	static void Level1 () {
		// The bounce power-up at 1.5 comes before the three enemies at 3, 5 and 7, which drift
		// left at 0.3.
		Level(false, "level-2", 10, 5);
		Powerup(TypeEnum.bounce, 1.5f, 0);
		Enemy(3, 0, 0.5f, -0.3f, 0);
		Enemy(5, 0, 0.5f, -0.3f, 0);
		Enemy(7, 0, 0.5f, -0.3f, 0);
	}

	// No next level: Next wraps to the first scene.
	static void Level2 () {
		Level(false, null, 15, 8);
		Powerup(TypeEnum.speed, 1.5f, 0);
		Enemy(3.5f, 0, 0.5f, 0.2f, 0);
		Enemy(5.5f, 0, 0.5f, 0.2f, 0);
		Enemy(7.5f, 0, 0.5f, 0.2f, 0);
		// This enemy, size 1.3 and still, is bigger than the player's 1.
		Enemy(11, 0, 1.3f, 0, 0);
		At(Make("Stream"), 6, -6).AddComponent<stream>().strength = 3;
	}
}
