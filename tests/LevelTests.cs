using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the stand-in engine's static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the level, then the rules that they rest on. Each test loads the example's level.
public class LevelTests
{
	LevelManager lm;
	/// <summary>
	/// One static instance shared by every test, which is why tests that check it reset
	/// interstitialLoaded first.
	/// </summary>
	AndroidAdMobController ads = SA_Singleton<AndroidAdMobController>.instance;

	public LevelTests()
	{
		Application.levels["Level"] = Program.BuildLevel;
		Application.LoadLevel("Level");
		lm = LevelManager.me;
	}

	/// <summary>
	/// Reaches every script on the LevelManager's object, with the value as the message's one
	/// argument.
	/// </summary>
	void Send(string message, object value = null) => lm.gameObject.SendMessage(message, value);

	void Spawn()
	{
		Send("new_ready");
		// Runs one second, which is 50 frames, before the test looks at the car.
		Time.Run(1);
	}

	void Finger(bool on, params string[] buttons)
	{
		foreach(string b in buttons)
		{
			GameObject.Find(b).GetComponent<EasyButton>().fingerOn = on;
		}
		// One frame. The buttons are added to the scene before LevelManager, so their Update, and
		// the events it raises, comes ahead of LevelManager's Update in that frame.
		Time.Run(0.02f);
	}

	/// <summary>
	/// Only x varies. The tests treat 100, 400 and 700 as the left, middle and right of the
	/// 800-wide screen.
	/// </summary>
	void Touch(float x) => Send("On_TouchStart", new Gesture { position = new Vector2(x, 100) });

	void Joystick(string message, string name, float x) => Send(message, new MovingJoystick { joystickName = name, joystickAxis = new Vector2(x, 1) });

	[Fact]
	public void StartAndCountdown()
	{
		ads.interstitialLoaded = false;
		// The first frame runs Start on every script before any Update.
		Time.Run(0.02f);
		Assert.Same(GameObject.Find("LevelManager").GetComponent<LevelManager>(), LevelManager.me);
		Assert.True(ads.interstitialLoaded);
		Assert.False(lm.targetspawn[1].activeSelf);
		Assert.Equal("Loading", lm.txt_info.Text);
		Time.Run(1);
		Assert.Equal("GO GO GO", lm.txt_info.Text);
		Time.Run(1);
		Assert.Equal("", lm.txt_info.Text);
		// After two more seconds the count has gone from 60 to 58, one per second.
		Assert.Equal(60, lm.time);
		Time.Run(2);
		Assert.Equal(58, lm.time);
	}

	[Fact]
	public void EndScoresSavesAndArmsTouches()
	{
		GameManager gm = GameManager.me;
		(gm.inlevel, gm.lvl[3], gm.money) = (3, 0, 1000);
		Time.Run(58);
		int time = lm.time;
		Assert.True(lm.menu_game.activeSelf);
		Time.Run(0.02f);
		Assert.False(lm.menu_game.activeSelf);
		// The score must be the time read just before, multiplied by a whole number from 70 to
		// 129. For example, a time of 2 allows 140, 142, and so on up to 258.
		Assert.InRange(lm.score, time * 70, time * 129);
		Assert.Equal(0, lm.score % time);
		Assert.False(lm.menu_end.activeSelf);
		Time.Run(1);
		Assert.True(lm.menu_end.activeSelf);
		Assert.Equal("Score: " + lm.score, lm.txt_fin_score.Text);
		Assert.Equal("Best: " + lm.score, lm.txt_fin_best.Text);
		// The money of 1000 gains the score, and the level index goes from 3 to 4.
		Assert.Equal((1000 + lm.score, 4), (gm.money, gm.inlevel));
		Assert.Equal(1000 + lm.score, PlayerPrefs.GetInt("money"));
		Assert.True(ads.interstitialLoaded);
		Time.Run(1);
		// The stub clears interstitialLoaded when it shows the ad, so false here means the ad was
		// shown.
		Assert.False(ads.interstitialLoaded);
		Assert.False(lm.menu_active);
		Time.Run(1);
		Assert.True(lm.menu_active);
	}

	[Fact]
	public void TouchOnTheLeftLoadsTheMenu()
	{
		lm.menu_active = true;
		Touch(100);
		Assert.Equal("Loading", lm.txt_fin_good_game.Text);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ButtonsSetFlagsAndBoostEffects()
	{
		string[] all = { "boost", "up", "down", "left", "right" };
		Finger(true, all);
		Assert.Equal((true, true, true, true, true), (lm.boost, lm.up, lm.down, lm.left, lm.right));
		Assert.Equal((250f, 1f), (lm.Particule.emissionRate, lm.son.volume));
		Finger(false, all);
		Assert.Equal((false, false, false, false, false), (lm.boost, lm.up, lm.down, lm.left, lm.right));
		Assert.Equal((0f, 0f), (lm.Particule.emissionRate, lm.son.volume));
		// Deactivating sends OnDisable to the level's scripts. The buttons still raise their
		// static events, and the test expects those events no longer to set the flags.
		lm.gameObject.SetActive(false);
		Finger(true, "up");
		Assert.False(lm.up);
	}

	[Fact]
	public void HeldButtonsDriveTheCar()
	{
		Spawn();
		Finger(true, "up", "down", "left", "right");
		Assert.Equal((1f, 1f, 1f), (lm.input.throttle, lm.input.brake, lm.input.steer));
		Finger(false, "right");
		// With left still held after right is released, steer turns to -1.
		Assert.Equal(-1f, lm.input.steer);
	}

	[Fact]
	public void HudShowsScoreAndSpeed()
	{
		Spawn();
		lm.score = 300;
		lm.car.rigidbody.velocity = new Vector3(0, 0, 10);
		Time.Run(0.02f);
		// 10 m/s is about 22.4 mph, which the HUD shows as 22mph.
		Assert.Equal(("300", "22mph"), (lm.txt_score.Text, lm.txt_speed.Text));
	}

	[Fact]
	public void JoysticksFollowTheStick()
	{
		Joystick("On_JoystickMove", "Move", 0.5f);
		Joystick("On_JoystickMove", "Look", -1);
		Assert.Equal((0.5f, -1f), (lm.move_player.x, lm.move_cam.x));
		Joystick("On_JoystickMoveEnd", "Move", 0);
		// Ending the Move stick clears move_player and leaves move_cam as it was.
		Assert.Equal((0f, -1f), (lm.move_player.y, lm.move_cam.x));
		Joystick("On_JoystickMoveEnd", "Look", 0);
		Assert.Equal(new Vector2(0, 0), lm.move_cam);
	}

	[Fact]
	public void CarAndBotsSpawn()
	{
		// This picks the second Car of BuildLevel, with atk 8, whose ratio the test expects to be
		// 2.2, against 3.6 for the first car.
		GameManager.me.incar = 1;
		GameObject.Find("LevelLoad").GetComponent<IRDSLevelLoadVariables>().controlAsigments.throttleAxis = "Vertical";
		Spawn();
		IRDSCarCamera cam = Camera.main.GetComponent<IRDSCarCamera>();
		Assert.Same(GameObject.Find("car"), lm.car);
		// These are the x positions of the two pits.
		Assert.Contains(lm.car.transform.position.x, new[] { 0f, 10f });
		Assert.True(lm.input.startEngine);
		Assert.Equal(new[] { lm.input }, cam.cars);
		Assert.Equal(("Behind", lm.input), (cam.view, cam.target));
		IRDSPlayerControls controls = lm.car.GetComponent<IRDSPlayerControls>();
		Assert.Equal(("Vertical", 0), (controls.throttleAxis, controls.mobileControlSelected));
		Assert.Null(GameObject.Find("MobileControls"));
		Assert.Equal(2.2f, lm.car.GetComponent<IRDSDrivetrain>().finalDriveRatio);
		Assert.True(lm.ready);
		GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
		// There are five bots over three spawns, so some spawn holds more than one bot.
		Assert.Equal(5, bots.Length);
		Assert.All(bots, b => Assert.Contains(b.transform.position.z, new[] { 100f, 200f, 300f }));
		Send("instancecar");
		Assert.Equal("MobileControls", lm.MobileControls.name);
	}

	[Fact]
	public void UpgradesSetTheCar()
	{
		Spawn();
		IRDSDrivetrain d = lm.car.GetComponent<IRDSDrivetrain>();
		Assert.Equal((3.6f, 0.2f, 1f, 58f), (d.finalDriveRatio, d.engineStartingTime, d.nitroBoostDurability, lm.input.topSpeedLimit));
	}

	[Fact]
	public void BoostZoneSelectsControlSetThree()
	{
		Spawn();
		GameManager.me.money = 4321;
		Send("enter_in_boost");
		Assert.Equal(3, GameObject.Find("LevelLoad").GetComponent<IRDSLevelLoadVariables>().controlAsigments.mobileControlSelected);
		Assert.Equal(3, lm.car.GetComponent<IRDSPlayerControls>().mobileControlSelected);
		Assert.Null(GameObject.Find("MobileControls"));
		// The hidden controls are kept, though a lookup by name no longer finds them.
		Assert.Equal("MobileControls", lm.MobileControls.name);
		Assert.Equal(4321, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void ObstacleScoresAndStartsNitro()
	{
		Spawn();
		Send("obstacle");
		Assert.Equal((100, true, 10), (lm.score, lm.ImpactSound.isPlaying, lm.pardolar.particleCount));
		Assert.Equal((true, true), (lm.input.activateNitro, lm.levelirds.overrideNitroInputPlayer));
		Time.Run(3.1f);
		Assert.Equal((false, false), (lm.input.activateNitro, lm.levelirds.overrideNitroInputPlayer));
	}

	[Fact]
	public void EndPanelDismissed()
	{
		Spawn();
		lm.menu_fin.SetActive(true);
		lm.input.startEngine = false;
		lm.score = 500;
		Send("btfin");
		Assert.Equal((false, true, true, 0), (lm.menu_fin.activeSelf, lm.pardolar.isPlaying, lm.input.startEngine, lm.score));
		Assert.Null(GameObject.Find("MobileControls"));
	}

	[Fact]
	public void RestartPutsTheCarAboveTheNearestWaypoint()
	{
		Spawn();
		lm.car.transform.position = new Vector3(4, 0, 190);
		lm.car.rigidbody.velocity = lm.car.rigidbody.angularVelocity = new Vector3(1, 2, 3);
		Send("Restart");
		// The nearest spawn to (4, 0, 190) is (5, 2, 200). The car takes its x and z and a y of 1.
		Assert.Equal(new Vector3(5, 1, 200), lm.car.transform.position);
		Assert.Equal((Vector3.zero, Vector3.zero), (lm.car.rigidbody.velocity, lm.car.rigidbody.angularVelocity));
	}

	[Fact]
	public void ChangeCamShowsTheNextView()
	{
		Spawn();
		Send("ChangeCam");
		Assert.Equal("Hood", Camera.main.GetComponent<IRDSCarCamera>().view);
	}

	[Fact]
	public void ProgressIsReadBackOnLoad()
	{
		GameManager gm = GameManager.me;
		(gm.money, gm.inlevel, gm.lvl[5]) = (777, 5, 42);
		gm.saveProgress();
		Application.LoadLevel("Level");
		Assert.NotSame(gm, GameManager.me);
		Assert.Equal((777, 5, 42), (GameManager.me.money, GameManager.me.inlevel, GameManager.me.lvl[5]));
	}

	// The rules the jobs rest on.

	[Fact]
	public void UpgradeTablesAtTheirEndsAndOutsideKeepTheCarsValues()
	{
		Spawn();
		Car c = GameManager.me.car[0];
		IRDSDrivetrain d = lm.car.GetComponent<IRDSDrivetrain>();
		(c.atk, c.def, c.nitro, c.level) = (0, 0, 8, 1);
		Send("ready_to_boost");
		// Each message applies the Car's values again. The third call, with atk and nitro at 9,
		// leaves the ratio and durability as the second call set them.
		Assert.Equal((4f, 0.3f, 8f, 59f), (d.finalDriveRatio, d.engineStartingTime, d.nitroBoostDurability, lm.input.topSpeedLimit));
		(c.atk, c.nitro, c.level) = (8, 0, 0);
		Send("ready_to_boost");
		Assert.Equal((2.2f, 0.4f, 8f, 58f), (d.finalDriveRatio, d.engineStartingTime, d.nitroBoostDurability, lm.input.topSpeedLimit));
		(c.atk, c.nitro, c.level) = (9, 9, 9);
		Send("ready_to_boost");
		Assert.Equal((2.2f, 0.4f, 8f, 77f), (d.finalDriveRatio, d.engineStartingTime, d.nitroBoostDurability, lm.input.topSpeedLimit));
	}

	[Fact]
	public void BestIsKeptOnlyWhenHigherAndTheLevelIndexStopsAt90()
	{
		GameManager gm = GameManager.me;
		(gm.inlevel, gm.lvl[90]) = (90, 100000);
		// Started by name, so it runs at once up to its first yield.
		lm.StartCoroutine("finish");
		Time.Run(1);
		Assert.Equal(("Best: 100000", 100000, 90), (lm.txt_fin_best.Text, gm.lvl[90], gm.inlevel));
	}

	[Fact]
	public void TouchBeforeArmingOrAtTheMiddleDoesNothingAndTheRightReloads()
	{
		Touch(100);
		lm.menu_active = true;
		Touch(400);
		// A touch before touches are armed does nothing, and neither does a touch in the middle,
		// so the text stays at its default of null.
		Assert.Equal(("Level", lm, null), (Application.loadedLevelName, LevelManager.me, lm.txt_fin_good_game.Text));
		Touch(700);
		Assert.Equal(("Level", "Loading"), (Application.loadedLevelName, lm.txt_fin_good_game.Text));
		Assert.NotSame(lm, LevelManager.me);
	}

	[Fact]
	public void SecondObstacleRestartsTheNitroWindow()
	{
		Spawn();
		Send("obstacle");
		Time.Run(2);
		Send("obstacle");
		// Four seconds after the first obstacle, nitro is still on. It ends about 3 seconds after
		// the second obstacle, so the window restarts.
		Time.Run(2);
		Assert.True(lm.input.activateNitro);
		Time.Run(1.1f);
		Assert.False(lm.input.activateNitro);
	}

	[Fact]
	public void ChangeCamWrapsToTheFirstView()
	{
		Spawn();
		// With three views, index 2 is the last one, so the next view is index 0.
		lm.incam = 2;
		Send("ChangeCam");
		Assert.Equal((0, "Behind"), (lm.incam, Camera.main.GetComponent<IRDSCarCamera>().view));
	}

	[Fact]
	public void RestartWithNothingBelowLeavesTheCar()
	{
		Spawn();
		foreach(GameObject o in GameObject.FindGameObjectsWithTag("STR"))
		{
			// Moves every spawn to y = -1, below the ground at y = 0.
			o.transform.position = new Vector3(0, -1, 0);
		}
		Vector3 at = lm.car.transform.position;
		lm.car.rigidbody.velocity = Vector3.up;
		Send("Restart");
		Assert.Equal((at, Vector3.up), (lm.car.transform.position, lm.car.rigidbody.velocity));
	}

	[Fact]
	public void InstancecarReplacesTheCarInItsPlace()
	{
		Spawn();
		GameObject old = lm.car;
		old.transform.position = new Vector3(7, 0, 9);
		Send("instancecar");
		Assert.NotSame(old, lm.car);
		Assert.Same(lm.car, GameObject.Find("car"));
		Assert.Equal(new Vector3(7, 0, 9), lm.car.transform.position);
		Assert.Equal(new[] { lm.input }, Camera.main.GetComponent<IRDSCarCamera>().cars);
	}
}
