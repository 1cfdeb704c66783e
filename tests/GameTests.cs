// One test for each thing the game does for a player, then the rules that they rest on. Each
// starts the game through the host with nothing saved and plays it as a player's session would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Gathers every line the session writes, such as ad requests, sounds, scene loads and opened
	/// links. A second Session in the same test gets this same writer, so counts made by Lines keep
	/// adding up across both.
	/// </summary>
	readonly StringWriter screen = new StringWriter();
	Session session;

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with PlayerPrefs emptied
	/// before the Session exists. Tests that need a saved value set it after this and before their
	/// first command, which is when the asserts show it being read.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		// Discards anything written to standard error so it stays out of the test output.
		Console.SetError(TextWriter.Null);
		session = new Session(screen);
	}

	/// <summary>
	/// First throws if no object has the name, so a misspelled name fails the test instead of
	/// giving null; with repeated names the earliest in SceneManager.objects wins.
	/// </summary>
	static GameObject Object(string name) => SceneManager.objects.First(o => o.name == name);
	/// <summary>
	/// Checks activeInHierarchy, while the lock and flare checks read activeSelf directly.
	/// </summary>
	static bool Shown(string name) => Object(name).activeInHierarchy;
	static string Text(string name) => Object(name).GetComponent<Text>().text;
	static CarAI Truck => Object("truck").GetComponent<CarAI>();
	/// <summary>
	/// Instantiated copies are found by name suffix, e.g. "coin" matches every object named
	/// "coin(Clone)".
	/// </summary>
	static List<GameObject> Clones(string prefab) => SceneManager.objects.Where(o => o.name == prefab + "(Clone)").ToList();
	/// <summary>
	/// The tag is matched exactly as spelled, "trafic".
	/// </summary>
	static List<GameObject> Traffic() => SceneManager.objects.Where(o => o.tag == "trafic").ToList();
	/// <summary>
	/// Splits on '\n' and trims trailing whitespace, so "\r\n" endings still match; a line counts
	/// only when it equals the argument exactly, not when it merely contains it.
	/// </summary>
	int Lines(string line) => screen.ToString().Split('\n').Count(l => l.TrimEnd() == line);

	// From the start, through the menu, to the game scene paused on the control choice.
	void ToGame(int level = 1) => session.Do("wait 3.1", "tap play", "tap level_" + level, "tap play_level", "wait 3.1");

	/// <summary>
	/// Tapping touchbtnClick picks wheel steering; the control test shows the run then starts at
	/// speed 0.5 with tiltControl false.
	/// </summary>
	void Drive(int level = 1)
	{
		ToGame(level);
		session.Do("tap touchbtnClick");
	}

	/// <summary>
	/// Times are traced from the start: at 1.5 s the bar reads 50%, by 2.9 s the splash was
	/// requested once while scene 0 still shows, and by 3.1 s scene 1 is loaded with still one
	/// request.
	/// </summary>
	[Fact]
	public void LoadingBarFillsAsksForTheSplashOnceAndOpensTheMenu()
	{
		session.Do("wait 1.5");
		Assert.Equal("50%", Text("percent"));
		Assert.Equal(0, Lines("ad: StartApp splash"));
		session.Do("wait 1.4");
		Assert.Equal(1, Lines("ad: StartApp splash"));
		Assert.Equal(0, Application.loadedLevel);
		session.Do("wait 0.2");
		Assert.Equal(1, Lines("ad: StartApp splash"));
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// The first back press only shows the exit ad; quitting needs a second press.
	/// </summary>
	[Fact]
	public void BackKeyOnTheLoadingScreenShowsTheExitAdThenQuits()
	{
		session.Do("key escape");
		Assert.Equal(1, Lines("ad: StartApp exit ad"));
		Assert.False(session.quit);
		session.Do("key escape");
		Assert.True(session.quit);
	}

	/// <summary>
	/// Enumerable.Range(2, 9) yields 2 through 10, so every lock from level 2 up must be showing on
	/// a first start.
	/// </summary>
	[Fact]
	public void FirstMenuStartSavesTheStartingValues()
	{
		session.Do("wait 3.1");
		Assert.Equal(1, PlayerPrefs.GetInt("un_lock"));
		Assert.Equal(100, PlayerPrefs.GetInt("totalScore"));
		Assert.Equal("100", Text("total score"));
		Assert.All(Enumerable.Range(2, 9), n => Assert.True(Object("lock " + n).activeSelf));
		Assert.Equal(1, Lines("sound: menu music"));
		Assert.Equal(1, Lines("ad: all hidden but the banner"));
	}

	/// <summary>
	/// With un_lock 4 saved, locks 2 to 4 are hidden and 5 to 10 stay shown.
	/// </summary>
	[Fact]
	public void MenuLocksHideUpToTheSavedUnlock()
	{
		PlayerPrefs.SetInt("un_lock", 4);
		session.Do("wait 3.1");
		Assert.All(Enumerable.Range(2, 9), n => Assert.Equal(n > 4, Object("lock " + n).activeSelf));
	}

	/// <summary>
	/// Muting music only touches the menu's AudioSource, while sound off pauses AudioListener and
	/// saves game_sount as 2 (1 for on). The new Session keeps PlayerPrefs, so it plays a restart
	/// that must bring the sound-off state back.
	/// </summary>
	[Fact]
	public void MusicMutesAndSoundOffIsKeptForTheNextStart()
	{
		session.Do("wait 3.1", "tap music_ON");
		var music = Object("Menu manager").GetComponent<AudioSource>();
		Assert.True(music.mute);
		Assert.True(Shown("music off button"));
		Assert.False(Shown("music on button"));
		session.Do("tap music_Off");
		Assert.False(music.mute);
		Assert.True(Shown("music on button"));
		session.Do("tap game_soundOF");
		Assert.True(AudioListener.pause);
		Assert.Equal(2, PlayerPrefs.GetInt("game_sount"));
		session = new Session(screen);
		session.Do("wait 3.1");
		Assert.True(AudioListener.pause);
		Assert.True(Shown("sound off button"));
		session.Do("tap game_soundOn");
		Assert.False(AudioListener.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("game_sount"));
		Assert.True(Shown("sound on button"));
	}

	/// <summary>
	/// Back opens the dialog, back again closes it and shows the menu buttons; no_quit closes it
	/// too and only quit ends the session.
	/// </summary>
	[Fact]
	public void BackKeyOnTheMenuTogglesTheQuitDialog()
	{
		session.Do("wait 3.1", "key escape");
		Assert.True(Shown("quit dialog"));
		session.Do("key escape");
		Assert.False(Shown("quit dialog"));
		Assert.True(Shown("menu buttons"));
		session.Do("key escape", "tap no_quit");
		Assert.False(Shown("quit dialog"));
		session.Do("tap quit");
		Assert.True(session.quit);
	}

	[Fact]
	public void MoreGamesAndRateUsOpenTheStore()
	{
		// Each store link must be opened exactly once.
		session.Do("wait 3.1", "tap more", "tap rateUS");
		Assert.Equal(1, Lines("opens https://play.google.com/store/apps/developer?id=Example+Game+Studio"));
		Assert.Equal(1, Lines("opens https://play.google.com/store/apps/details?id=com.example.truckgame"));
	}

	/// <summary>
	/// Walks the panels back and forth, then checks the load timing: the native ad within 0.2 s of
	/// play_level, the interstitial by 1.3 s, and scene 2 by 3.1 s.
	/// </summary>
	[Fact]
	public void ChoosingALevelLoadsTheGameAfterTheAds()
	{
		session.Do("wait 3.1", "tap play");
		Assert.True(Shown("stage panel"));
		session.Do("tap back_stage");
		Assert.True(Shown("main panel"));
		Assert.False(Shown("stage panel"));
		session.Do("tap play", "tap click_stage_1");
		Assert.True(Shown("play panel"));
		session.Do("tap back", "tap level_3");
		Assert.False(Shown("play panel"));
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
		Assert.True(Shown("truck panel"));
		session.Do("tap newTRuck_back");
		Assert.True(Shown("stage panel"));
		Assert.False(Shown("truck panel"));
		session.Do("tap level_3", "tap play_level", "wait 0.2");
		Assert.True(Shown("loading panel"));
		Assert.Equal(1, Lines("ad: AdMob native"));
		Assert.Equal(0, Lines("ad: AdMob interstitial"));
		session.Do("wait 1.1");
		Assert.Equal(1, Lines("ad: AdMob interstitial"));
		session.Do("wait 1.8");
		Assert.Equal(2, Application.loadedLevel);
	}

	/// <summary>
	/// Saved truck 2 and chosen level 2 pick the matching body, wheel and level object; the
	/// distance bar for level 2 ends at 5000, and time stands still until a control is chosen.
	/// </summary>
	[Fact]
	public void GameStartsPausedWithTheLevelAndTruck()
	{
		PlayerPrefs.SetInt("truckSelected", 2);
		ToGame(2);
		Assert.True(Shown("level 2"));
		Assert.False(Shown("level 1"));
		Assert.Equal(5000, Object("distance").GetComponent<Slider>().maxValue);
		Assert.True(Shown("truck body 2"));
		Assert.True(Shown("steering wheel 2"));
		Assert.True(Shown("control choice"));
		Assert.Equal(0, Time.timeScale);
	}

	/// <summary>
	/// Covers both choices; the second half uses a fresh Session, with its own new start, for the
	/// wheel path, then switches tilt on and back off during the run.
	/// </summary>
	[Fact]
	public void ControlChoiceStartsTheRunInTiltOrWheelMode()
	{
		ToGame();
		session.Do("tap tildbtnClick", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Truck.tiltControl);
		Assert.False(Shown("control choice"));
		Assert.True(Shown("gameplay panel"));
		Assert.False(Object("wheel").GetComponent<mainSreering>().enabled);
		session = new Session(screen);
		Drive();
		Assert.Equal(0.5f, Truck.speed);
		Assert.False(Truck.tiltControl);
		Assert.True(Shown("accelerator 2"));
		session.Do("tap tiltControl");
		Assert.True(Truck.tiltControl);
		Assert.True(Shown("steering button"));
		session.Do("tap steringControl", "wait 0.1");
		Assert.False(Truck.tiltControl);
		Assert.True(Shown("tilt button"));
		Assert.True(Object("wheel").GetComponent<mainSreering>().enabled);
	}

	/// <summary>
	/// Traced speeds: 5 s on the accelerator reads 100, 5 s coasting drops to 90, and 1 s of brake
	/// to 50, with the engine pitch raised above 1 while fast.
	/// </summary>
	[Fact]
	public void AcceleratorCoastingAndBrakeSetTheSpeed()
	{
		Drive();
		session.Do("tap acclerator_dwn", "wait 5");
		Assert.Equal("100", Text("speedometer"));
		Assert.True(Object("Game manager").GetComponent<AudioSource>().pitch > 1);
		Assert.InRange(Object("distance").GetComponent<Slider>().value, 180, 195);
		session.Do("tap acclerator_up", "wait 5");
		Assert.Equal("90", Text("speedometer"));
		session.Do("tap Break_dwn", "wait 1");
		Assert.Equal("50", Text("speedometer"));
		Assert.Equal(1, Lines("sound: brake"));
	}

	/// <summary>
	/// Holding the wheel at 30 degrees for 1 s moves the truck to x between -8 and -7.5; after
	/// release, tilt 0.5 for 1 s adds 15 to x and leans the body 4 degrees.
	/// </summary>
	[Fact]
	public void WheelAndTiltSteerTheTruck()
	{
		Drive();
		var truck = Object("truck").transform;
		var wheel = Object("wheel").transform;
		session.Do("wheel 30", "wait 1");
		Assert.Equal(30, wheel.eulerAngles.z, 0.01);
		Assert.InRange(truck.position.x, -8, -7.5);
		session.Do("wheel release", "wait 1");
		Assert.Equal(0, wheel.rotation.z);
		float x = truck.position.x;
		session.Do("tap tiltControl", "tilt 0.5", "wait 1");
		Assert.Equal(x + 15, truck.position.x, 0.01);
		Assert.Equal(4, Object("body").transform.localEulerAngles.z, 0.01);
	}

	/// <summary>
	/// At the start every car sits at z 220 in lane -4, 0 or 4 and the single bomb at 215; the bomb
	/// turns, and it is gone by 7.9 s.
	/// </summary>
	[Fact]
	public void TrafficCoinsAndBombsComeAheadOfTheTruck()
	{
		Drive();
		Assert.All(Traffic(), car =>
		{
			Assert.Contains(car.transform.position.x, new[] { -4f, 0f, 4f });
			Assert.Equal(220, car.transform.position.z);
		});
		Assert.Equal(215, Clones("bomb").Single().transform.position.z);
		session.Do("tap acclerator_dwn", "wait 4.4");
		Assert.Equal(3, Clones("coin").Count);
		Assert.NotEqual(0, Clones("bomb").Single().transform.eulerAngles.y);
		session.Do("wait 3.5");
		Assert.Empty(Clones("bomb"));
	}

	/// <summary>
	/// Level 10 has no finish, so the run lasts; touching a car to the left lane sensor blocks it,
	/// and parting frees it.
	/// </summary>
	[Fact]
	public void ALaneHoldingTrafficGetsNoneUntilItLeaves()
	{
		Drive(10);
		session.Do("tap acclerator_dwn", "wait 8", "touch left " + Traffic()[0].name);
		int InLeftLane() => Traffic().Count(car => car.transform.position.x == -4);
		int left = InLeftLane(), all = Traffic().Count;
		session.Do("wait 10");
		Assert.Equal(left, InLeftLane());
		// One car each sec (0.5 here) at most, though the blocked lane's tries fail in between.
		Assert.InRange(Traffic().Count, all + 6, all + 21);
		session.Do("part left " + Traffic()[0].name, "wait 15");
		Assert.True(InLeftLane() > left);
	}

	/// <summary>
	/// Each row is level, seconds on the accelerator, and expected gap between spawns; e.g. at the
	/// same speed level 3 spawns 1 s sooner than level 1 (2 against 3).
	/// </summary>
	[Theory]
	[InlineData(1, 0, 3)]
	[InlineData(2, 3, 2.5)]
	[InlineData(1, 8, 1)]
	[InlineData(3, 0, 2)]
	[InlineData(3, 3, 1.5)]
	[InlineData(3, 8, 0.5)]
	public void TrafficPaceFollowsSpeedAndLevel(int level, float accelerating, double seconds)
	{
		Drive(level);
		session.Do("tap acclerator_dwn", "wait " + accelerating, "tap acclerator_up");
		var spawnFrames = new List<int>();
		// Steps about one 60 Hz frame at a time and records frames where the traffic count grew,
		// stopping after three spawns or 600 frames (about 10 s).
		for (int frame = 1, count = Traffic().Count; spawnFrames.Count < 3 && frame < 600; frame++)
		{
			session.Do("wait 0.0167");
			if (Traffic().Count > count)
				spawnFrames.Add(frame);
			count = Traffic().Count;
		}
		// The first spawn is measured from an arbitrary point in the cycle, so only the gap
		// between the second and third counts; frames over 60 give seconds, within 0.04 (about two
		// frames). With fewer than three spawns the index throws and the test fails.
		Assert.Equal(seconds, (spawnFrames[2] - spawnFrames[1]) / 60.0, 0.04);
	}

	/// <summary>
	/// The finish line appears between 27 and 28 s near z 3990 to 3996, the unlock and clapping
	/// follow within a second, and the complete panel only about 4 s later.
	/// </summary>
	[Fact]
	public void PassingTheDistanceFinishesTheLevel()
	{
		Drive();
		session.Do("tap acclerator_dwn", "wait 27");
		Assert.Empty(Clones("finish line"));
		session.Do("wait 1");
		Assert.InRange(Clones("finish line").Single().transform.position.z, 3990, 3996);
		Assert.Equal(1, PlayerPrefs.GetInt("un_lock"));
		session.Do("wait 1");
		Assert.Equal(1, Lines("sound: clapping"));
		Assert.Equal(2, PlayerPrefs.GetInt("un_lock"));
		Assert.False(Shown("complete panel"));
		session.Do("wait 4");
		Assert.True(Shown("complete panel"));
	}

	/// <summary>
	/// With 3 already unlocked, finishing level 1 leaves un_lock at 3.
	/// </summary>
	[Fact]
	public void FinishingAnUnlockedLevelUnlocksNoMore()
	{
		PlayerPrefs.SetInt("un_lock", 3);
		Drive();
		session.Do("tap acclerator_dwn", "wait 30");
		Assert.Equal(1, Lines("sound: clapping"));
		Assert.Equal(3, PlayerPrefs.GetInt("un_lock"));
	}

	[Fact]
	public void LevelTenHasNoFinish()
	{
		Drive(10);
		session.Do("tap acclerator_dwn", "wait 40");
		Assert.Empty(Clones("finish line"));
		Assert.Equal(0, Lines("sound: clapping"));
		Assert.Equal(1, PlayerPrefs.GetInt("un_lock"));
	}

	/// <summary>
	/// At speed after 2 s a hit plays the crash, shows broken glass and hides the controls; the
	/// truck still slides over 5 units in the next second, the camera rolls to 90 degrees, and the
	/// failed panel waits about 3 s.
	/// </summary>
	[Fact]
	public void FastHitOnTrafficCrashes()
	{
		Drive();
		session.Do("tap acclerator_dwn", "wait 2", "touch truck " + Traffic()[0].name);
		Assert.Equal(1, Lines("sound: crash"));
		Assert.True(Shown("broken glass"));
		Assert.False(Shown("gameplay panel"));
		float z = Object("truck").transform.position.z;
		session.Do("wait 1");
		Assert.True(Object("truck").transform.position.z > z + 5);
		Assert.Equal(90, Object("camera").transform.eulerAngles.z, 0.01);
		Assert.False(Shown("failed panel"));
		session.Do("wait 2.1");
		Assert.True(Shown("failed panel"));
	}

	/// <summary>
	/// At the starting speed of 0.5 the same touch neither crashes nor ends the run.
	/// </summary>
	[Fact]
	public void SlowBumpDoesNotEndTheRun()
	{
		Drive();
		session.Do("touch truck " + Traffic()[0].name, "wait 3.1");
		Assert.Equal(0, Lines("sound: crash"));
		Assert.False(Shown("failed panel"));
		Assert.True(Shown("gameplay panel"));
	}

	/// <summary>
	/// The bomb scores 1, which is also added to the saved total of 100, giving 101.
	/// </summary>
	[Fact]
	public void BombExplodesScoresAndEndsTheRun()
	{
		Drive();
		session.Do("wait 0.1", "touch truck bomb(Clone)");
		Assert.True(Shown("fire"));
		Assert.False(Shown("bombe"));
		Assert.Equal(1, Lines("sound: explosion"));
		Assert.Equal("1", Text("score"));
		Assert.Equal(101, PlayerPrefs.GetInt("totalScore"));
		session.Do("wait 3.1");
		Assert.True(Shown("failed panel"));
	}

	/// <summary>
	/// While paused 1 s passes without moving the truck; resume must keep the exact position and
	/// speed, and back toggles the same pause.
	/// </summary>
	[Fact]
	public void PauseStopsTimeAndResumeKeepsTheSpeed()
	{
		Drive();
		session.Do("tap acclerator_dwn", "wait 1", "tap acclerator_up");
		float speed = Truck.speed, z = Object("truck").transform.position.z;
		session.Do("tap pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("pause panel"));
		session.Do("wait 1", "tap Resume");
		Assert.Equal(z, Object("truck").transform.position.z);
		Assert.Equal(speed, Truck.speed);
		Assert.False(Shown("pause panel"));
		session.Do("key escape");
		Assert.True(Shown("pause panel"));
		session.Do("key escape");
		Assert.False(Shown("pause panel"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(speed, Truck.speed, 0.01);
	}

	/// <summary>
	/// Scene 2 loads are counted twice: once from ToGame and once from the restart.
	/// </summary>
	[Fact]
	public void RestartLoadsTheSameLevelAfterAnAd()
	{
		Drive(4);
		session.Do("tap pause", "tap Restart", "wait 4");
		Assert.Equal(1, Lines("ad: Unity ads"));
		Assert.Equal(2, Lines("scene 2 loads"));
		Assert.True(Shown("level 4"));
		Assert.True(Shown("control choice"));
	}

	/// <summary>
	/// Finishing level 2 raises un_lock to 3, and next returns to the menu with level 3 chosen, its
	/// lock hidden and the stage strip moved to x -754.
	/// </summary>
	[Fact]
	public void NextLevelOpensTheStagesMovedToIt()
	{
		PlayerPrefs.SetInt("un_lock", 2);
		Drive(2);
		session.Do("tap acclerator_dwn", "wait 36", "tap next_btn", "wait 4");
		Assert.Equal(1, Lines("ad: Unity ads"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
		Assert.True(Shown("stage panel"));
		Assert.Equal(-754, Object("stages").transform.position.x);
		Assert.False(Object("lock 3").activeSelf);
	}

	[Fact]
	public void MenuButtonGoesBackToTheMenu()
	{
		Drive();
		session.Do("tap pause", "tap menue", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Shown("main panel"));
	}

	/// <summary>
	/// Flare 2 shows first, flare 3 after 2.6 s and flare 1 after 5.1 s, with only one shown at a
	/// time.
	/// </summary>
	[Fact]
	public void FlaresTakeTurnsAsTheHolderSpins()
	{
		Drive();
		var holder = Object("flare holder").transform;
		// Transform is only the non-generic IEnumerable over its children list, so Cast is needed;
		// children come in the order they were attached.
		string[] ShownFlares() => holder.Cast<Transform>().Where(f => f.gameObject.activeSelf).Select(f => f.gameObject.name).ToArray();
		var turned = holder.eulerAngles;
		Assert.Equal(new[] { "flare 2" }, ShownFlares());
		session.Do("wait 2.6");
		Assert.Equal(new[] { "flare 3" }, ShownFlares());
		Assert.NotEqual(turned, holder.eulerAngles);
		session.Do("wait 2.5");
		Assert.Equal(new[] { "flare 1" }, ShownFlares());
	}

	/// <summary>
	/// Rotating (0, 0, 1) by the camera's rotation gives its forward axis, which must point at the
	/// showroom truck within 0.001 after moving about 3 units in a second.
	/// </summary>
	[Fact]
	public void MenuCameraMovesAndKeepsFacingItsTarget()
	{
		session.Do("wait 3.1");
		var camera = Object("menu camera").transform;
		var start = camera.position;
		session.Do("wait 1");
		Assert.InRange(Vector3.Distance(start, camera.position), 2.8, 3.1);
		var toTarget = (Object("showroom truck").transform.position - camera.position).normalized;
		Assert.True(Vector3.Distance(toTarget, camera.rotation * new Vector3(0, 0, 1)) < 0.001);
	}
}
