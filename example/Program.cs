// The start: plays the engine's part. It builds the game's scene in code, as the scene file would hold it
// (the art is blank), then reads commands: "frames N" steps N frames, "click OBJECT METHOD" presses a button.
using System;
using AppodealAds.Unity.Api;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scene in code and plays the engine's part. Every command line goes through Run, and
/// the tests use the same route.
/// </summary>
public static class Program
{
	/// <summary>
	/// Build acts only for this name, and it also becomes GameController.nameScene.
	/// </summary>
	public const string Scene = "Game";

	/// <summary>
	/// A static constructor runs once, so Build is subscribed a single time however often Load is
	/// called, and each reload builds exactly one scene.
	/// </summary>
	static Program()
	{
		SceneManager.sceneLoaded += Build;
	}

	public static void Main()
	{
		Load();
		// Stops at the end of input, where ReadLine gives null. Each command is followed by one
		// summary line of the screen.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Run(line);
			Console.WriteLine(Screen());
		}
	}

	public static void Load() => SceneManager.LoadScene(Scene);

	public static void Run(string line)
	{
		// "frames 3" steps three frames. "frames x" fails to parse and "frames 1 2" has three
		// words, so both fall through to "unknown command". "frames -1" parses but steps nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words[0] == "frames" && int.TryParse(words[1], out int frames))
			for (int i = 0; i < frames; i++) Engine.Step();
		else if (words.Length == 3 && words[0] == "click")
		{
			GameObject target = GameObject.Find(words[1]);
			// Find sees only active objects, so a hidden panel cannot be clicked. SendMessage
			// tries the method on every MonoBehaviour of the object and logs when none has it.
			if (target) target.SendMessage(words[2]);
			else Console.WriteLine("no object " + words[1] + " on the screen");
		}
		else Console.WriteLine("unknown command: " + line);
	}

	static string Screen()
	{
		// After GoToMainMenu the GameController is gone, so this prints a placeholder instead of
		// failing on null.
		GameObject found = GameObject.Find("GameController");
		if (!found) return "(no game scene)";
		GameController game = found.GetComponent<GameController>();
		// coinsText is read through the class, not the instance, because it is a static field of
		// GameController.
		string screen = game.scoreText.text + " | " + GameController.coinsText.text
			+ " | player " + game.player.position.y.ToString("0.0") + " camera " + game.camera.position.y.ToString("0.0");
		// Only the active panels are named, so the line shows which overlays are open.
		foreach (GameObject panel in new[] { game.tutor_panel, game.PanelRestart, game.PanelGameOver, game.panel_with_sound_bt, game.text_ads_error })
			if (panel.activeSelf) screen += " | " + panel.name;
		if (game.PanelRestart.activeSelf)
			screen += " " + game.CurCoolDown.ToString("0.0") + " s" + (game.contiune_bt_text.gameObject.activeSelf ? ", continues " + game.contiune_bt_text.text : "");
		if (game.PanelGameOver.activeSelf)
			screen += " coins " + game.scoreP_text_coins.text + ", jellies " + game.scoreP_text_meduz.text + ", height " + game.scoreP_text_height.text;
		// 8 is the BANNER flag of the Appodeal stub, which keeps it in shown until the banner is
		// hidden.
		if ((Appodeal.shown & 8) != 0) screen += " | banner ad";
		return screen;
	}

	static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	/// <summary>
	/// An inactive object is skipped by Find, and the engine gives it no Awake, Start or Update, so
	/// the hidden coins and platforms stay still.
	/// </summary>
	static GameObject Hidden(string name)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, string text)
	{
		Text label = Add<Text>(name);
		label.text = text;
		return label;
	}

	static GameObject Platform(string name, string tag)
	{
		GameObject platform = Hidden(name);
		platform.tag = tag;
		platform.AddComponent<PolygonCollider2D>();
		return platform;
	}

	/// <summary>
	/// LoadScene calls this after destroying every object and before Engine.Awaken, so each
	/// component added here gets Awake and Start during the load itself.
	/// </summary>
	static void Build(string scene)
	{
		if (scene != Scene) return;
		Camera cam = Add<Camera>("Main Camera");
		cam.gameObject.tag = "MainCamera";
		// 0.5625 is 9/16, a portrait screen. With an orthographic size of 10 the view reaches 10
		// below the camera's centre, so at camera y 0 the player dies below y -10.
		cam.aspect = 0.5625f;
		cam.orthographicSize = 10;

		var player = new GameObject("Player");
		// Starts at height 3, above the first platform marker at (0, 0), so the first fall lands
		// on it.
		player.transform.position = new Vector3(0, 3, 0);
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.fall = new AudioClip { name = "fall" };
		// Animator.Start hands these behaviours to OnStateEnter, standing in for the default state
		// of an animator controller.
		player.AddComponent<Animator>().behaviours = new StateMachineBehaviour[] { new Attach_Animation { animationName = "jump", speed = 1.5f, playTime = 0, fadeItTime = 0.2f } };
		player.AddComponent<UnityArmatureComponent>();
		cam.gameObject.AddComponent<CameraController>().player = player.transform;

		SoundController sound = Add<SoundController>("SoundController");
		sound._AudioSource_for_Musick = sound.gameObject.AddComponent<AudioSource>();
		sound._AudioSource_for_Sound = sound.gameObject.AddComponent<AudioSource>();

		GameController game = Add<GameController>("GameController");
		game.nameScene = Scene;
		game.player = player.transform;
		game.camera = cam.transform;
		game._PC = pc;
		game.scoreText = Label("score_text", "0 m");
		Label("coins_text", "Coins: 0");
		game.tutor_panel = Hidden("tutorial_panel");
		game.PanelRestart = Hidden("restart_panel");
		game.PanelGameOver = Hidden("game_over_panel");
		game.panel_with_sound_bt = Hidden("pause_panel");
		game.text_ads_error = Hidden("ads_error_text");
		game.bgBtRestartFillAmount = Add<Image>("restart_timer");
		game.contiune_bt = Add<Image>("continue_bt");
		game.contiune_bt_text = Add<Text>("continue_text");
		game.contiune_bt_text.gameObject.SetActive(false);
		game.for_bt_Without_text = new Sprite { name = "bt_without_text" };
		game.scoreP_text_coins = Add<Text>("game_over_coins");
		game.scoreP_text_meduz = Add<Text>("game_over_jellies");
		game.scoreP_text_height = Add<Text>("game_over_height");

		// The order matters: indexes 0 to 3 go to coinSimple, coinSimpleX2, coinSimpleX4 and
		// coinSimpleX6 below.
		string[] coinNames = { "coin", "coin_x2", "coin_x4", "coin_x6" };
		var coins = new GameObject[4];
		for (int i = 0; i < coins.Length; i++)
		{
			coins[i] = Hidden(coinNames[i]);
			coins[i].tag = "Coin";
			// As a trigger, a coin reaches PlayerController.OnTriggerEnter2D and not the bounce in
			// OnCollisionEnter2D.
			coins[i].AddComponent<BoxCollider2D>().isTrigger = true;
			coins[i].AddComponent<CoinController>().speed = 0.01f;
			coins[i].AddComponent<Rotate>();
		}
		// The tags pick PlayerController's reaction: "Platform" bounces 10, "platformX2" bounces
		// 20, and "PlatformFall" also schedules the fall. The vertical and horizontal platforms
		// share "Platform".
		GameObject simple = Platform("platform", "Platform");
		GameObject x2 = Platform("platform_x2", "platformX2");
		GameObject horizontal = Platform("platform_horizontal", "Platform");
		GameObject vertical = Platform("platform_vertical", "Platform");
		GameObject falling = Platform("platform_fall", "PlatformFall");
		// Kinematic, so Engine.Step applies no gravity to the falling platform until something
		// else changes that.
		falling.AddComponent<Rigidbody2D>().isKinematic = true;
		Falling_Platform fall = falling.AddComponent<Falling_Platform>();
		fall.timeToFall = 0.5f;
		fall.canReturn = true;
		fall.timeToReturn = 3;

		// Markers for a column that the player climbs: platforms 4 apart, then an X2 jump over a gap to a
		// falling platform at the top; the horizontal platform stands beside the column, off the player's path.
		var level = new GameObject("Level");
		// Each row reads "x y kind". For example, "3 28 horizontal" puts a marker at (3, 28) whose
		// ForGenerationJelly has only isHorizontalPlatform set.
		string[] rows = { "0 0 simple", "0 4 simple", "0 8 vertical", "0 10 coin", "0 12 simple", "0 16 X2", "0 22 coin", "3 28 horizontal", "0 30 falling" };
		for (int i = 0; i < rows.Length; i++)
		{
			string[] row = rows[i].Split(' ');
			var marker = new GameObject("marker" + i);
			marker.transform.position = new Vector3(float.Parse(row[0]), float.Parse(row[1]), 0);
			marker.transform.SetParent(level.transform);
			// A coin marker gets a CreateCoin with the four coin objects and skips the platform
			// setup.
			if (row[2] == "coin")
			{
				CreateCoin create = marker.AddComponent<CreateCoin>();
				create.coinSimple = coins[0];
				create.coinSimpleX2 = coins[1];
				create.coinSimpleX4 = coins[2];
				create.coinSimpleX6 = coins[3];
				continue;
			}
			marker.AddComponent<SpriteRenderer>();
			ForGenerationJelly jelly = marker.AddComponent<ForGenerationJelly>();
			jelly.platform = new[] { simple };
			jelly.X2JumpForcePlatform = x2;
			jelly.FallingPlatform = falling;
			jelly.HorizontalPlatform = horizontal;
			jelly.VerticalPlatform = vertical;
			jelly.isSimplePlatform = row[2] == "simple";
			jelly.isX2JumpForce = row[2] == "X2";
			jelly.isFallingPlatform = row[2] == "falling";
			jelly.isHorizontalPlatform = row[2] == "horizontal";
			jelly.isVerticalPlatform = row[2] == "vertical";
		}

		var click = new AudioClip { name = "click" };
		// Builds two buttons: music_bt with isMusickBT true and sound_bt with false. Both share
		// one click clip and an on/off sprite pair.
		foreach (bool music in new[] { true, false })
		{
			playSound button = Add<playSound>(music ? "music_bt" : "sound_bt");
			button.isMusickBT = music;
			button._AudioClip = click;
			button.allStateBt = new[] { new Sprite { name = "on" }, new Sprite { name = "off" } };
			button._selfImage = button.gameObject.AddComponent<Image>();
		}

		// Reporter subscribes to Application.logMessageReceived in its Awake, so it catches the
		// game's log from the first frame on.
		GameObject log = new GameObject("Reporter");
		log.AddComponent<Reporter>();
		log.AddComponent<ReporterGUI>();
	}
}
