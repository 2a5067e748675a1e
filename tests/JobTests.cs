/*
 * Drives the game end to end through its scenes. The helpers click buttons, load scenes, press
 * keys or set input axes, and then advance the engine with Host.Frame, so each action's effects
 * exist before the test asserts on them. The asserts look at the objects that can be found by name
 * or tag, their text, physics and transforms, and stored progress. Host holds the state the tests
 * read and steer: printed lines, the frame time, the quit flag and the input.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/JOBS.md, through the example's scenes as the start loads them.
public class JobTests {
	/// <summary>
	/// xUnit builds a new instance for each fact, so every test begins with Scenes.Start.
	/// </summary>
	public JobTests () {
		Scenes.Start();
	}

	static void Click (string name) {
		// Scenes.Click returns false when no active button has that name, and the message then
		// names the button. The frame that follows lets the click's handler run.
		Assert.True(Scenes.Click(name), "no active button " + name);
		Host.Frame();
	}

	static void Load (string scene) {
		Application.LoadLevel(scene);
		Host.Frame();
	}

	/// <summary>
	/// Back navigation is checked after two frames; one frame is enough for quitting and pausing.
	/// </summary>
	static void Escape (int frames = 1) {
		Host.Press(KeyCode.Escape);
		Host.Frame(frames);
	}

	static GameObject Named (string name) {
		// Returns null when no object has the name, and Shown relies on that.
		return UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().FirstOrDefault(g => g.name == name);
	}

	static bool Shown (string name) {
		return Named(name) != null;
	}

	static string TextOf (string name) {
		// Throws a NullReferenceException when the object is missing, so callers assert Shown
		// first when absence is possible.
		return Named(name).GetComponent<Text>().text;
	}

	static GameObject Tagged (string tag) {
		return GameObject.FindGameObjectWithTag(tag);
	}

	static GameObject Child (GameObject parent, string name) {
		// Iterating a Transform yields only its direct children. First throws when none matches.
		return parent.transform.Cast<Transform>().First(t => t.gameObject.name == name).gameObject;
	}

	static void FrameUntil (Func<bool> done) {
		// Stops after 600 frames and asserts the condition anyway, so a condition that never comes
		// true fails the test instead of hanging it.
		for (var i = 0; i < 600 && !done(); i++) {
			Host.Frame();
		}
		Assert.True(done());
	}

	// Runs right through the level's enemies.
	static void Win () {
		// The axis stays at 1 after this returns. The repeat round in the win test sets it back to
		// 0 itself.
		Host.SetAxis("Horizontal", 1);
		FrameUntil(() => Shown("Win Canvas"));
	}

	// In survival: the player eats a small enemy from the cave, then a big one eats the player.
	static void LoseSurvivalAfterAMeal () {
		// With the cave on the player, each spawned enemy touches the player in the next frame.
		// The size 0.25 enemy is eaten, which gives the 2 points the survival tests expect, and
		// the size 9 enemy then eats the player.
		var cave = Tagged("Cave").GetComponent<spawn>();
		cave.transform.position = Tagged("Player").transform.position;
		(cave.minSize, cave.medianSize, cave.maxSize) = (0.25f, 0.25f, 0.25f);
		cave.SpawnEnemy();
		Host.Frame();
		(cave.minSize, cave.medianSize, cave.maxSize) = (9, 9, 9);
		cave.SpawnEnemy();
		Host.Frame();
		Assert.True(Shown("Lose Canvas"));
	}

	[Fact]
	public void MainMenuLoadsItsScenesAndOpensItsLinks () {
		// Each pair restarts the start scene, because the click leaves it.
		foreach (var (button, scene) in new[] { ("Play", "level-1"), ("Survival", "survival"), ("Levels", "level-overview"), ("Settings", "settings"), ("About", "about"), ("Help", "help") }) {
			Scenes.Start();
			Click(button);
			Assert.Equal(scene, Application.loadedLevelName);
		}
		// The link buttons don't change scene, so they are clicked in a row. Each opened link
		// appears in Host.printed as an "OpenURL" line, compared in click order.
		Scenes.Start();
		Click("Website");
		Click("Feedback");
		Click("Rate");
		Assert.Equal(new[] { "OpenURL http://apps.example/", "OpenURL mailto:info@apps.example?subject=Eat%20It!%20Feedback", "OpenURL https://play.google.com/store/apps/details?id=com.example.eatitstillhungry" }, Host.printed.Where(p => p.StartsWith("OpenURL")));
	}

	[Fact]
	public void BackKeyQuitsFromTheMenuAndReturnsElsewhere () {
		// On the start scene the back key quits. The test then goes on within the same scene.
		Escape();
		Assert.True(Host.hasQuit);
		Click("About");
		Escape(2);
		Assert.Equal("menu", Application.loadedLevelName);
		Click("Help");
		// With an empty target level, the back key leaves the help scene loaded.
		Named("Back Button").GetComponent<BackButtonManager>().targetLevel = "";
		Escape(2);
		Assert.Equal("help", Application.loadedLevelName);
	}

	[Fact]
	public void LevelOverviewShowsTheStarsOfWonLevels () {
		// The stars are stored before the overview opens, so only level-1's two-star image shows,
		// and the counter reads 2 of a possible 6.
		Progress.SetStars("level-1", 2);
		Click("Levels");
		// Builds every "level star" name for both levels and keeps those shown.
		Assert.Equal(new[] { "level-1 Two Stars" }, new[] { "level-1", "level-2" }.SelectMany(level => new[] { " One Star", " Two Stars", " Three Stars" }.Select(stars => level + stars)).Where(Shown));
		Assert.Equal("2 / 6", TextOf("Stars Counter"));
		Click("level-1");
		Assert.Equal("level-1", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerMovesByKeysAndTiltAndTurnsTowardItsTravel () {
		Click("Play");
		var player = Tagged("Player").GetComponent<Rigidbody2D>();
		// Down-right input makes the player travel down-right and turn to 225 degrees.
		Host.SetAxis("Horizontal", 1);
		Host.SetAxis("Vertical", -1);
		Host.Frame(10);
		Assert.True(player.velocity.x > 0 && player.velocity.y < 0);
		Assert.Equal(225, player.transform.eulerAngles.z, 1);
		Host.SetAxis("Horizontal", 0);
		Host.SetAxis("Vertical", 0);
		// Tilt alone, with the keys released, must slow x by 3 × 10 × frameTime each frame. At a
		// frame time of 1/60 s that is 0.5 a frame, so 10 over the 20 frames.
		Host.Tilt(-1, 0);
		var vx = player.velocity.x;
		Host.Frame(20);
		Assert.Equal(vx - 20 * 3 * 10 * Host.frameTime, player.velocity.x, 3);
		Assert.Equal(90, player.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void BiggerCreaturesEatSmallerOnes () {
		Click("Play");
		var player = Tagged("Player");
		Host.SetAxis("Horizontal", 1);
		// Walking right until one enemy is gone is the first meal. A scale of √1.5 ≈ 1.225 means
		// the player's area went from 1 to 1.5.
		FrameUntil(() => Utils.CountTag("Enemy") == 2);
		Host.Frame();
		Assert.Equal(Math.Sqrt(1.5), player.transform.localScale.x, 3);
		// The puff from the meal is kept so its later removal can be awaited.
		var puff = Named("Puff(Clone)");
		Assert.True(puff);
		Assert.Contains("Bite play", Host.printed);
		Assert.Equal("2", TextOf("Points"));
		// With sound off the next bite is silent.
		Settings.SetBoolean("sound", false);
		Host.printed.Clear();
		FrameUntil(() => Utils.CountTag("Enemy") == 1);
		Assert.DoesNotContain("Bite play", Host.printed);
		// The first puff goes 0.3 s after its creature was eaten.
		FrameUntil(() => !puff);
		// A bigger enemy eats the player, here without the bounce power-up on the way.
		Scenes.Start();
		Click("Play");
		player = Tagged("Player");
		var enemy = Tagged("Enemy");
		// A size 9 enemy moved onto the player eats it in one frame. Unity objects convert to
		// false once destroyed, which is what Assert.False(player) checks.
		enemy.GetComponent<lifecycle>().SetSize(9);
		enemy.transform.position = player.transform.position;
		Host.Frame();
		Assert.False(player);
		Assert.True(enemy.transform.localScale.x > 3);
		Assert.True(Shown("Lose Canvas"));
	}

	[Fact]
	public void BounceAbsorbsOneHitAndSpeedDoublesTheWalk () {
		Click("Play");
		var player = Tagged("Player");
		var life = player.GetComponent<lifecycle>();
		// The overlay's renderer shows whether the bounce power-up is held.
		var overlay = Child(player, "Bounce Overlay").GetComponent<Renderer>();
		Assert.False(overlay.enabled);
		Host.SetAxis("Horizontal", 1);
		// The pickup vanishes as it is collected, and one more frame applies it.
		FrameUntil(() => !Shown("bounce powerup"));
		Host.Frame();
		Assert.True(life.bouncePowerup && overlay.enabled);
		var enemy = Tagged("Enemy");
		enemy.GetComponent<lifecycle>().SetSize(9);
		enemy.transform.position = player.transform.position;
		// Three frames of contact with a bigger enemy: both survive, and the power-up and its
		// overlay are used up.
		Host.Frame(3);
		Assert.True(player && enemy);
		Assert.False(life.bouncePowerup || overlay.enabled);
		Load("level-2");
		var walk = Tagged("Player").GetComponent<walk>();
		Assert.Equal(10, walk.speed);
		FrameUntil(() => !Shown("speed powerup"));
		Assert.Equal(20, walk.speed);
	}

	[Fact]
	public void CreaturesFaceTheirTravelAreStreamedShrinkAndWatchTheirTarget () {
		Click("Play");
		// After 30 frames, every enemy drifts left at 0.3, faces 90 degrees and has a z depth
		// above 0 and at most 1.
		Host.Frame(30);
		var enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.All(enemies, enemy => {
			Assert.Equal(-0.3f, enemy.GetComponent<Rigidbody2D>().velocity.x);
			Assert.Equal(90, enemy.transform.eulerAngles.z, 1);
			Assert.InRange(enemy.transform.position.z, 1e-9f, 1);
		});
		var player = Tagged("Player");
		Assert.Equal(270, Child(player, "Left Eye").transform.eulerAngles.z, 1);
		Assert.True(Shown("Closed Mouth") && !Child(player, "Open Mouth").activeSelf);
		// 0.95 to the left of the first enemy is close enough for the player's mouth to open.
		player.transform.position = new Vector3(enemies[0].transform.position.x - 0.95f, 0);
		Host.Frame();
		Assert.True(Child(player, "Open Mouth").activeSelf && !Child(player, "Closed Mouth").activeSelf);
		// Shrink takes 30% a second off the area above the minimum of 1.
		Load("survival");
		var life = Tagged("Player").GetComponent<lifecycle>();
		life.SetSize(4);
		Host.Frame(60);
		// The 3 of area above the minimum loses 0.5% in each of 60 frames, leaving 3 × 0.995^60 ≈
		// 2.22, so the size is about 3.22.
		Assert.Equal(1 + 3 * Math.Pow(1 - 0.3 / 60, 60), life.GetSize(), 2);
		// The stream at (6, -6) pushes the still enemy at (11, 0) away from it, as hard at 120
		// frames a second as at 60.
		Load("level-2");
		Host.Frame(9);
		var big = GameObject.FindGameObjectsWithTag("Enemy").Last().GetComponent<Rigidbody2D>();
		Assert.True(big.velocity.x > 0 && big.velocity.y > 0);
		// The frame time is set before the reload, so the second run ticks twice as often.
		// Nineteen frames there against nine before cover about the same time, and equal y speeds
		// show the push is scaled by frame time.
		Host.frameTime = 1 / 120f;
		Load("level-2");
		Host.Frame(19);
		var fast = GameObject.FindGameObjectsWithTag("Enemy").Last().GetComponent<Rigidbody2D>();
		Assert.Equal(big.velocity.y, fast.velocity.y, 3);
	}

	[Fact]
	public void SurvivalCaveSpawnsUpToItsMaximumAndStagesRaiseIt () {
		Click("Survival");
		var cave = Tagged("Cave").GetComponent<spawn>();
		// In 70 frames the cave spawns one enemy by itself. Twelve direct spawns then stop at ten
		// enemies.
		Host.Frame(70);
		Assert.Equal(1, Utils.CountTag("Enemy"));
		for (var i = 0; i < 12; i++) {
			cave.SpawnEnemy();
		}
		var enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(10, enemies.Length);
		Assert.All(enemies, enemy => {
			var velocity = enemy.GetComponent<Rigidbody2D>().velocity;
			// Speed components stay within 4 and sizes within 0.5 to 2. The 1e-5 allows for float
			// rounding.
			Assert.InRange(Math.Max(Math.Abs(velocity.x), Math.Abs(velocity.y)), 0, 4);
			Assert.InRange(enemy.GetComponent<lifecycle>().GetSize(), 0.5f - 1e-5f, 2 + 1e-5f);
		});
		// Two enemies of different size show that sizes are drawn, not fixed.
		Assert.NotEqual(enemies[1].GetComponent<lifecycle>().GetSize(), enemies[2].GetComponent<lifecycle>().GetSize());
		// Eating a size of 20 lifts the stage to 2, which raises the cave's median size to 1.2 and
		// its top speed to 5.2.
		Utils.GetLevelManager().JustAte(Tagged("Player"), 20);
		Assert.Equal(2, Utils.GetLevelManager().Stage());
		Assert.Equal(1.2f, cave.medianSize, 4);
		Assert.Equal(5.2f, cave.maxSpeed, 4);
	}

	[Fact]
	public void HudShowsPointsStageAndTime () {
		Click("Play");
		Host.SetAxis("Horizontal", 1);
		FrameUntil(() => Utils.CountTag("Enemy") == 2);
		Host.Frame();
		Assert.Equal("2", TextOf("Points"));
		Assert.Equal("Stage 1", TextOf("Stage"));
		Assert.Equal(Utils.FormatTime(Utils.GetLevelManager().ElapsedTime(), true), TextOf("Time"));
		// The first meal happens within a second, so the time reads 00:00 with tenths from 5 to 9.
		Assert.Matches(@"^00:00\.[5-9]$", TextOf("Time"));
		Utils.GetLevelManager().JustAte(Tagged("Player"), 11);
		Host.Frame();
		// From 2 to 112 is 110, which is 11 × 10 at stage 1. The stage is then 2, since 112 is
		// past 100 points.
		Assert.Equal("112", TextOf("Points"));
		Assert.Equal("Stage 2", TextOf("Stage"));
		// Points scale with the stage.
		Utils.GetLevelManager().JustAte(Tagged("Player"), 1);
		Host.Frame();
		Assert.Equal("132", TextOf("Points"));
	}

	[Fact]
	public void WinningFreezesTimeAndShowsStarsAndTheBestTimeAndStarsOnlyRise () {
		Click("Play");
		Win();
		// Winning sets the time scale to 0, and the time text stays the same over the next ten
		// frames.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("Three Stars") && !Shown("Two Stars") && !Shown("One Star"));
		var best = Progress.GetBestTime("level-1");
		Assert.InRange(best, 0.5f, 5);
		Assert.Equal("Best: " + Utils.FormatTime(best, true), TextOf("Best Time"));
		var time = TextOf("Time");
		Host.Frame(10);
		Assert.Equal(time, TextOf("Time"));
		// A slower round with one star keeps the stored three stars and the best time.
		Click("Repeat");
		Host.SetAxis("Horizontal", 0);
		// With both thresholds at 0, any time earns one star. The 60 idle frames make this round
		// slower than the first.
		Utils.GetWinDetector().threeStarTime = Utils.GetWinDetector().twoStarTime = 0;
		Host.Frame(60);
		Win();
		Assert.True(Shown("One Star"));
		Assert.Equal(3, Progress.GetStars("level-1"));
		Assert.Equal(best, Progress.GetBestTime("level-1"));
		Assert.Equal("Best: " + Utils.FormatTime(best, true), TextOf("Best Time"));
	}

	[Fact]
	public void LosingInSurvivalKeepsTheRecordOnlyWhenBeaten () {
		Click("Survival");
		LoseSurvivalAfterAMeal();
		Assert.Equal(0, Time.timeScale);
		// The first loss stores its 2 points and stage 1 as the record.
		Assert.Equal("2", TextOf("Best Points"));
		Assert.Equal("Stage 1", TextOf("Best Stage"));
		Progress.SetBestPoints("survival", 1000);
		Click("Repeat");
		LoseSurvivalAfterAMeal();
		// The stage shown follows the stored 1000 points rather than this round's 2.
		Assert.Equal("1000", TextOf("Best Points"));
		Assert.Equal("Stage 4", TextOf("Best Stage"));
	}

	[Fact]
	public void AfterTheRoundMenuRepeatAndNextLoadTheirScenes () {
		Click("Play");
		Win();
		Click("Repeat");
		Assert.Equal("level-1", Application.loadedLevelName);
		// Repeat sets the time scale back to 1.
		Assert.Equal(1, Time.timeScale);
		Win();
		Click("Next");
		Assert.Equal("level-2", Application.loadedLevelName);
		Win();
		Click("Next");
		// Next after level-2 leads to the menu.
		Assert.Equal("menu", Application.loadedLevelName);
		Click("Play");
		Utils.GetWinDetector().nextLevel = "survival";
		Win();
		Click("Next");
		Assert.Equal("survival", Application.loadedLevelName);
		// A lost survival round is ended through Menu.
		LoseSurvivalAfterAMeal();
		Click("Menu");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void ShareOpensTheFeedWithTheResult () {
		Click("Play");
		Win();
		Click("Share");
		var url = Host.printed.Last(p => p.StartsWith("OpenURL"));
		Assert.StartsWith("OpenURL http://www.facebook.com/dialog/feed?", url);
		Assert.Contains(" Level 1&caption=", url);
		Assert.Contains("Time: " + Utils.FormatTime(Progress.GetBestTime("level-1"), true) + " | Stars: %e2%98%85%e2%98%85%e2%98%85 ", url);
		Load("survival");
		LoseSurvivalAfterAMeal();
		Click("Share");
		// The survival result goes into the description as points and stage.
		Assert.Contains("&description=2 points | Stage 1 ", Host.printed.Last(p => p.StartsWith("OpenURL")));
	}

	[Fact]
	public void PauseTogglesTimeUntilTheRoundEnds () {
		Click("Play");
		// Escape swaps the pause button canvas for the pause canvas and sets the time scale to 0.
		Escape();
		Assert.True(Shown("Pause Canvas") && !Shown("Pause Button Canvas"));
		Assert.Equal(0, Time.timeScale);
		// Back from the background, a paused game stays frozen and a running one runs.
		Time.timeScale = 1;
		Host.Send("OnApplicationPause", false);
		Host.Frame(2);
		Assert.Equal(0, Time.timeScale);
		Click("Resume");
		Assert.True(!Shown("Pause Canvas") && Shown("Pause Button Canvas"));
		Host.Send("OnApplicationPause", false);
		Host.Frame(2);
		Assert.Equal(1, Time.timeScale);
		Click("Pause");
		Assert.True(Shown("Pause Canvas"));
		Escape();
		Assert.False(Shown("Pause Canvas"));
		// Once the round is won, Escape no longer opens the pause canvas, and time stays frozen.
		Win();
		Escape();
		Assert.False(Shown("Pause Canvas"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void MusicAndSoundTogglesShowTheirCross () {
		// The music starts on the start scene.
		Assert.Equal("Music Player play", Host.printed.Last());
		Click("Settings");
		Assert.False(Shown("Music Cross") || Shown("Sound Cross"));
		Click("Music");
		Assert.Equal("Music Player pause", Host.printed.Last());
		Assert.True(Shown("Music Cross"));
		Click("Music");
		Assert.Equal("Music Player play", Host.printed.Last());
		Assert.False(Shown("Music Cross"));
		Click("Sound");
		Assert.True(Shown("Sound Cross"));
		Assert.False(Settings.GetBoolean("sound"));
	}

	[Fact]
	public void LevelNameShowsOnLevelsAndSurvivalOnly () {
		// The start scene shows an empty level name.
		Assert.Equal("", TextOf("Level Name"));
		Click("Play");
		Assert.Equal("Level 1", TextOf("Level Name"));
		Load("survival");
		Assert.Equal("Survival", TextOf("Level Name"));
		Load("level-overview");
		Assert.Equal("", TextOf("Level Name"));
	}

	[Fact]
	public void InterstitialLoadsAtTheFourthLevelLoadAndShowsAtTheFifth () {
		// Only the level-1 and level-2 loads are counted: three, then a fourth that loads the ad,
		// then a fifth that shows it. That makes the count 5.
		Load("level-overview");
		Load("survival");
		for (var i = 0; i < 3; i++) {
			Load("level-1");
		}
		Assert.DoesNotContain(Host.printed, p => p.StartsWith("Interstitial"));
		Load("level-2");
		Assert.Equal(new[] { "Interstitial ad loaded" }, Host.printed.Where(p => p.StartsWith("Interstitial")));
		Load("level-1");
		Assert.Equal("Interstitial ad shown", Host.printed.Last(p => p.StartsWith("Interstitial")));
		Assert.Equal(5, Progress.GetLevelLoadCount());
	}

	[Fact]
	public void RetryNagShowsAtTheTwentyFifthRepeat () {
		// 26 loads of level-1 are 25 repeats. The nag appears only at the last of them.
		for (var i = 0; i < 25; i++) {
			Load("level-1");
		}
		Assert.False(Shown("Retry Canvas"));
		Load("level-1");
		Assert.True(Shown("Retry Canvas"));
		// The nag freezes time until Fine is clicked.
		Assert.Equal(0, Time.timeScale);
		Click("Help");
		Assert.Equal("OpenURL http://www.wikihow.com/Avoid-Being-Called-a-Noob", Host.printed.Last());
		Click("Fine");
		Assert.False(Shown("Retry Canvas"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CameraWidensToTheMinimumWidthOnNarrowScreensOnly () {
		Click("Play");
		// On the default screen the view is widened to 8.2 units. At 1920 × 1080, size 5 already
		// spans about 8.89 units, so it is left alone.
		Assert.Equal(8.2f, Camera.main.orthographicSize * Screen.width / Screen.height, 4);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.False(Screen.autorotateToPortrait);
		(Screen.width, Screen.height) = (1920, 1080);
		Load("level-1");
		Assert.Equal(5, Camera.main.orthographicSize);
	}

	[Fact]
	public void ProgressAndSettingsAreKeptInPlayerPrefs () {
		Progress.SetStars("level-1", 2);
		Progress.SetBestTime("level-1", 12.5f);
		Progress.SetBestPoints("survival", 40);
		Progress.IncreaseLevelLoadCount();
		Settings.SetBoolean("music", false);
		Assert.Equal((2, 12.5f, 40, 1, false), (Progress.GetStars("level-1"), Progress.GetBestTime("level-1"), Progress.GetBestPoints("survival"), Progress.GetLevelLoadCount(), Settings.GetBoolean("music")));
		Host.Reset();
		// After a reset, the defaults return: 0 stars, a best time of float.MaxValue so that any
		// finished time beats it, 0 points, 0 loads and music on.
		Assert.Equal((0, float.MaxValue, 0, 0, true), (Progress.GetStars("level-1"), Progress.GetBestTime("level-1"), Progress.GetBestPoints("survival"), Progress.GetLevelLoadCount(), Settings.GetBoolean("music")));
	}
}
