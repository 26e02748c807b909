// Plays the engine's part: builds the level, runs the frame loop, and turns typed commands into touches,
// button presses and the messages that the game's other parts send. One command a line; see README.md.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// LoadLevel runs the builder registered under the level's name. Without this entry the
		// scene would load empty.
		Application.levels["Level"] = BuildLevel;
		Application.LoadLevel("Level");
		Show();
		string line;
		while((line = Console.ReadLine()) != null)
		{
			// Repeated spaces give no empty words. A blank line gives an empty array, which Do
			// ignores and Show reports.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				Do(w);
			}
			catch(Exception e)
			{
				// A missing word, a bad number or an unknown button throws. The error is printed
				// and the loop reads the next line.
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
			Show();
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same in every locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Do(string[] w)
	{
		// With no active LevelManager, for example after loading a level that has no builder,
		// every command that sends to it throws NullReferenceException.
		GameObject level = GameObject.Find("LevelManager");
		if(w.Length == 0)
		{
		}
		else if(w[0] == "wait")
		{
			// For example, "wait 1" rounds 1 / 0.02 to 50 frames.
			Time.Run(Number(w[1]));
		}
		else if(w[0] == "press" || w[0] == "release")
		{
			// This only sets the finger. The button raises its events on its next Update, so a
			// wait must follow.
			GameObject.Find(w[1]).GetComponent<EasyButton>().fingerOn = w[0] == "press";
		}
		else if(w[0] == "touch")
		{
			level.SendMessage("On_TouchStart", new Gesture { position = new Vector2(Number(w[1]), Number(w[2])) });
		}
		else if(w[0] == "joystick" && w[2] == "end")
		{
			level.SendMessage("On_JoystickMoveEnd", new MovingJoystick { joystickName = w[1] });
		}
		else if(w[0] == "joystick")
		{
			level.SendMessage("On_JoystickMove", new MovingJoystick { joystickName = w[1], joystickAxis = new Vector2(Number(w[2]), Number(w[3])) });
		}
		else
		{
			// Any other word is sent as a message with no argument. A name with no receiver is
			// only logged.
			level.SendMessage(w[0]);
		}
	}

	// One line of what the screen shows.
	static void Show()
	{
		string s = Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s " + Application.loadedLevelName;
		GameObject level = GameObject.Find("LevelManager");
		if(level != null)
		{
			LevelManager lm = level.GetComponent<LevelManager>();
			s += " | info '" + lm.txt_info.Text + "' score '" + lm.txt_score.Text + "' speed '" + lm.txt_speed.Text + "'"
				+ " | game menu " + (lm.menu_game.activeSelf ? "shown" : "hidden") + ", end menu " + (lm.menu_end.activeSelf ? "shown" : "hidden")
				+ " '" + lm.txt_fin_score.Text + "' '" + lm.txt_fin_best.Text + "' '" + lm.txt_fin_good_game.Text + "'"
				+ " | view " + Camera.main.GetComponent<IRDSCarCamera>().view;
			// Nitro and controls are shown only once the level has a car.
			if(lm.car != null)
			{
				s += " | nitro " + (lm.input.activateNitro ? "on" : "off") + ", controls " + lm.car.GetComponent<IRDSPlayerControls>().mobileControlSelected;
			}
		}
		Console.WriteLine(s);
	}

	/// <summary>
	/// Each part gets its own named GameObject, so GameObject.Find can reach it by that name.
	/// </summary>
	static T Part<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	static GameObject Prefab(string name, string tag)
	{
		GameObject prefab = new GameObject(name);
		prefab.tag = tag;
		// Inactive, so scene searches and the frame loop skip it until Instantiate makes an active
		// copy.
		prefab.SetActive(false);
		prefab.AddComponent<Rigidbody>();
		return prefab;
	}

	static Car NewCar(int atk, int def, int nitro, int level)
	{
		GameObject prefab = Prefab("car" + atk, "Player");
		prefab.AddComponent<IRDSCarControllInput>();
		prefab.AddComponent<IRDSDrivetrain>();
		prefab.AddComponent<IRDSPlayerControls>();
		return new Car { iam = prefab, atk = atk, def = def, nitro = nitro, level = level };
	}

	// What the level's scene holds, with a blank placeholder for every piece of art.
	public static void BuildLevel()
	{
		// GameManager is added first, so its Awake has read saved progress before any later part's
		// Awake runs.
		Part<GameManager>("GameManager").car = new Car[] { NewCar(2, 7, 1, 3), NewCar(8, 0, 8, 0) };
		Part<IRDSLevelLoadVariables>("LevelLoad");
		// The MainCamera tag is what lets Camera.main, in the next line, find this camera.
		Part<Camera>("Main Camera").gameObject.tag = "MainCamera";
		Camera.main.gameObject.AddComponent<IRDSCarCamera>();
		new GameObject("MobileControls");
		for(int i = 0; i < 2; i++)
		{
			GameObject pit = new GameObject("pit" + i);
			pit.tag = "PitEntrance";
			pit.transform.position = new Vector3(i * 10, 0, 0);
		}
		for(int i = 0; i < 3; i++)
		{
			PoseCar spawn = Part<PoseCar>("spawn" + i);
			spawn.gameObject.tag = "STR";
			// The spawns are at (0,2,100), (5,2,200) and (10,2,300).
			spawn.transform.position = new Vector3(i * 5, 2, 100 + i * 100);
			spawn.bot = Prefab("bot", "Bot");
		}
		foreach(string button in new[] { "boost", "up", "down", "left", "right" })
		{
			Part<EasyButton>(button).buttonName = button;
		}
		LevelManager lm = Part<LevelManager>("LevelManager");
		lm.txt_info = Part<EasyFontTextMesh>("info");
		lm.txt_score = Part<EasyFontTextMesh>("score");
		lm.txt_speed = Part<EasyFontTextMesh>("speed");
		lm.txt_fin_score = Part<EasyFontTextMesh>("end score");
		lm.txt_fin_best = Part<EasyFontTextMesh>("end best");
		lm.txt_fin_good_game = Part<EasyFontTextMesh>("end good game");
		lm.menu_game = new GameObject("menu_game");
		// menu_end and menu_fin are one object, and it starts hidden.
		lm.menu_end = lm.menu_fin = new GameObject("menu_end");
		lm.menu_end.SetActive(false);
		lm.Particule = Part<ParticleSystem>("boost particles");
		lm.son = Part<AudioSource>("boost sound");
		lm.pardolar = Part<ParticleSystem>("dollars");
		lm.ImpactSound = Part<AudioSource>("impact");
		lm.TheCamera = new[] { "Behind", "Hood", "Top" };
		lm.targetspawn = new[] { new GameObject("target0"), new GameObject("target1") };
	}
}
