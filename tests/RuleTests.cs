/*
 * Checks single game rules by calling them directly on components added to new objects, without
 * loading any scene. The constructor resets the host so that every fact starts from empty static
 * state.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests {
	public RuleTests () {
		Host.Reset();
	}

	[Fact]
	public void StageRisesWithTheSquareRootOfPoints () {
		var levelManager = new GameObject("Level Manager").AddComponent<LevelManager>();
		Assert.Equal(1, levelManager.StageFromPoints(0));
		// Stage 1 ends at 100 points and stage 2 at 400, the squares of 10 and 20.
		Assert.Equal(1, levelManager.StageFromPoints(100));
		Assert.Equal(2, levelManager.StageFromPoints(101));
		Assert.Equal(3, levelManager.StageFromPoints(401));
	}

	[Fact]
	public void StarsGoToFasterTimes () {
		var winDetector = new GameObject("Win Detector").AddComponent<WinDetector>();
		winDetector.threeStarTime = 20;
		winDetector.twoStarTime = 30;
		Assert.Equal(3, winDetector.GetStars(19.9f));
		// A time equal to a threshold already falls into the lower star count.
		Assert.Equal(2, winDetector.GetStars(20));
		Assert.Equal(2, winDetector.GetStars(29.9f));
		Assert.Equal(1, winDetector.GetStars(30));
	}

	[Fact]
	public void TimeIsFormattedWithHoursOnlyWhenNonzero () {
		Assert.Equal("01:05.5", Utils.FormatTime(65.5f, true));
		Assert.Equal("01:05", Utils.FormatTime(65.5f, false));
		// 3605 seconds is 1 hour, 0 minutes and 5 seconds. Tenths appear only when the second
		// argument is true.
		Assert.Equal("1:00:05", Utils.FormatTime(3605, false));
	}

	[Fact]
	public void RotationTurnsTheShortWayRoundAcrossZero () {
		var transform = new GameObject("Creature").transform;
		transform.eulerAngles = new Vector3(0, 0, 350);
		// Up and a little left is about 5 degrees: half way from 350 the short way is about 357.5.
		Utils.RotateTo(-0.0875f, 1, 0.5f, transform);
		Assert.InRange(transform.eulerAngles.z, 357, 358);
	}

	[Fact]
	public void SettingsReadOnUntilSetAndTellTheirListeners () {
		var calls = 0;
		Settings.OnSettingsChange(() => calls++);
		// A setting that was never set reads as true. Setting it calls each registered listener
		// once.
		Assert.True(Settings.GetBoolean("unset-setting"));
		Settings.SetBoolean("unset-setting", false);
		Assert.False(Settings.GetBoolean("unset-setting"));
		Assert.Equal(1, calls);
	}
}
