// Builds the game's three scenes as its scene files would hold them: the objects, their starting
// active state, and the scripts' fields wired as in the inspector. Art and sound are placeholders:
// empty objects, and clips that are only names.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Each builder runs right after SceneManager.LoadScene has emptied the object list, so a scene
/// starts with only what its builder makes; Register must run before the first LoadScene.
/// </summary>
static class Scenes
{
	/// <summary>
	/// These are indexed by scene number, in the same order as the builders in Register; the host
	/// prints names[Application.loadedLevel], so the two must stay in step.
	/// </summary>
	public static readonly string[] names = { "loading", "menu", "game" };

	public static void Register()
	{
		// LoadScene looks the builder up by index, so loading an index not registered here throws
		// KeyNotFoundException.
		SceneManager.builders[0] = Loading;
		SceneManager.builders[1] = Menu;
		SceneManager.builders[2] = Game;
	}

	/// <summary>
	/// The active flag applies to this object only; an inactive object hides its whole subtree
	/// through activeInHierarchy, even where the children themselves are active.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.parent = parent?.transform;
		gameObject.transform.position = new Vector3(x, y, z);
		gameObject.SetActive(active);
		return gameObject;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Slider Bar(string name, GameObject parent) => Make(name, parent).AddComponent<Slider>();

	/// <summary>
	/// The clip holds no sound data; only its name reaches the screen when an AudioSource plays it.
	/// </summary>
	static AudioClip Clip(string name) => new AudioClip { name = name };

	static void Speaker(GameObject gameObject, string clip) => gameObject.AddComponent<AudioSource>().clip = Clip(clip);

	// Objects named NAME followed by first, first + 1 and so on.
	static GameObject[] Row(string name, GameObject parent, int first, int count, bool active)
	{
		// The number is added with no separator, so any space belongs in NAME: Row("lock ", p, 2,
		// 9, true) makes "lock 2" to "lock 10", and Row("car", null, 1, 5, true) makes "car1" to
		// "car5".
		var row = new GameObject[count];
		for (int i = 0; i < count; i++)
			row[i] = Make(name + (first + i), parent, active);
		return row;
	}

	// Sets the script's fields PREFIXfirst, PREFIX(first + 1) and so on to the objects.
	static void Numbered(object script, string prefix, GameObject[] objects, int first)
	{
		// GetField with no binding flags finds only public fields, so a missing or non-public
		// field gives null and SetValue throws NullReferenceException. With first 2 and nine
		// objects this sets load_2 from objects[0] up to load_10 from objects[8].
		for (int i = 0; i < objects.Length; i++)
			script.GetType().GetField(prefix + (first + i)).SetValue(script, objects[i]);
	}

	static void Loading()
	{
		var loading = Make("loading screen").AddComponent<LoadingBar>();
		loading.loadingTime = 3;
		loading.loadingBar = Bar("loading bar", loading.gameObject);
		loading.percent = Label("percent", loading.gameObject);
		Make("back key").AddComponent<StartAppBackPlugin>();
	}

	static void Menu()
	{
		// The main panel, its on buttons, the menu buttons, the background, the showroom truck and
		// the camera start visible; every other object hung off the manager starts hidden.
		var manager = Make("Menu manager");
		var menu = manager.AddComponent<ManMenueManager>();
		// The source and game_sound get two separate AudioClip objects that share the name "menu
		// music".
		Speaker(manager, "menu music");
		menu.game_sound = Clip("menu music");
		menu.button_sound = Clip("button");
		menu.man_panal = Make("main panel", manager);
		menu.ScoreText = Label("total score", menu.man_panal);
		menu.btn_musicON = Make("music on button", menu.man_panal);
		menu.btn_musicOFF = Make("music off button", menu.man_panal, false);
		menu.btn_soundON = Make("sound on button", menu.man_panal);
		menu.btn_soundOFF = Make("sound off button", menu.man_panal, false);
		menu.panal_menur_btn = Make("menu buttons", menu.man_panal);
		menu.btn_quit = Make("quit dialog", manager, false);
		menu.stage_panal = Make("stage panel", manager, false);
		menu.panalStages = Make("stages", menu.stage_panal);
		// Locks exist for stages 2 to 10 only, so stage 1 has none; they start active but sit
		// inside the hidden stage panel.
		Numbered(menu, "load_", Row("lock ", menu.panalStages, 2, 9, true), 2);
		menu.play_panal = Make("play panel", manager, false);
		menu.bg = Make("background", manager);
		menu.bacck_truck = Make("truck panel", manager, false);
		menu.txt_loading = Make("loading panel", manager, false);
		menu.loadingBar = Bar("loading bar", menu.txt_loading);
		menu.loadingTime = 3;
		var showroomTruck = Make("showroom truck");
		Make("menu camera", null, true, 0, 2, -10).AddComponent<cameraRoutarion>().target = showroomTruck.transform;
	}

	static void Game()
	{
		var manager = Make("Game manager");
		var game = manager.AddComponent<Gamemanager>();
		Speaker(manager, "engine");
		game.button_sound = Clip("button");
		game.crashSound = Clip("crash");
		// Only the control choice and the loading panel start visible here; the gameplay, pause,
		// failed and complete panels, the levels, bodies and wheels start hidden.
		game.controPanal = Make("control choice", manager);
		game.gamPlay_panal = Make("gameplay panel", manager, false);
		game.ScoreText = Label("score", game.gamPlay_panal, "0");
		game.tiltBtn = Make("tilt button", game.gamPlay_panal);
		game.steeringBtn = Make("steering button", game.gamPlay_panal, false);
		game.acclator1 = Make("accelerator 1", game.gamPlay_panal);
		game.acclator2 = Make("accelerator 2", game.gamPlay_panal);
		game.break1 = Make("brake 1", game.gamPlay_panal);
		game.break2 = Make("brake 2", game.gamPlay_panal);
		game.panal_pause = Make("pause panel", manager, false);
		game.Panal_levelfaild = Make("failed panel", manager, false);
		game.panal_compleate = Make("complete panel", manager, false);
		game.loading_img = Make("loading panel", manager);
		game.loadingBar = Bar("loading bar", game.loading_img);
		game.loadingTime = 3;
		Numbered(game, "level_", Row("level ", Make("levels", manager), 1, 10, false), 1);
		game.truckBody = Row("truck body ", manager, 1, 6, false);
		game.trucksterring = Row("steering wheel ", manager, 1, 6, false);

		var truck = Make("truck");
		truck.tag = "Player";
		// This is a plain collider, not a trigger, so a host contact with another plain collider
		// sends OnCollisionEnter to both, while one with a lane trigger sends trigger messages
		// instead.
		truck.AddComponent<Collider>();
		var car = truck.AddComponent<CarAI>();
		Speaker(truck, "brake");
		car.clapingSound = Clip("clapping");
		// This is built with the GameObject constructor rather than Make so that its transform is
		// a RectTransform; the parent is then set by hand.
		car.car_body = new GameObject("body", typeof(RectTransform));
		car.car_body.transform.parent = truck.transform;
		car.acclaration_12 = Label("speedometer", truck, "0");
		car.distance_slider = Bar("distance", truck);
		car.target = new Transform[3];
		var lanes = new target_collision[3];
		for (int i = 0; i < 3; i++)
		{
			// x = 4 * i - 4 puts the lanes at -4, 0 and 4, all at z 200; target[i] lines up with
			// left_1, center_1 and right_1.
			var lane = Make(new[] { "left", "center", "right" }[i], truck, true, 4 * i - 4, 0, 200);
			lane.AddComponent<Collider>().isTrigger = true;
			lanes[i] = lane.AddComponent<target_collision>();
			car.target[i] = lane.transform;
		}
		(car.left_1, car.center_1, car.right_1) = (lanes[0], lanes[1], lanes[2]);
		car.manCamere = Make("camera", truck, true, 0, 3, -6);
		car.fireEfect = Make("fire effect", truck, false);
		car.brokenGlass = game.broken_glass = Make("broken glass", truck, false);
		var flares = Make("flare holder", truck);
		flares.AddComponent<RotateFlareHolder>();
		car.falres = Row("flare ", flares, 1, 3, true);
		// This is the same array, not a copy, so the car and the manager share the six steering
		// wheels.
		car.steering = game.trucksterring;
		car.mainstering = Make("wheel", truck, true, 0, -5, 0);
		car.mainstering.AddComponent<mainSreering>();

		// The tag and collider are added after the cars leave the scene list; they stay on the
		// objects, so copies made by Instantiate carry them.
		car.trafic = Array.ConvertAll(Row("car", null, 1, 5, true), Prefab);
		foreach (var trafic in car.trafic)
		{
			trafic.gameObject.tag = "trafic";
			trafic.gameObject.AddComponent<Collider>();
		}
		car.coin = new[] { Prefab(Make("coin")) };
		var bomb = Make("bomb");
		// The children are made before Prefab is called, so MakePrefab takes fire and bombe out of
		// the scene along with the bomb.
		bomb.AddComponent<Collider>().isTrigger = true;
		Speaker(bomb, "explosion");
		var bombScript = bomb.AddComponent<bomb>();
		bombScript.fire = Make("fire", bomb, false);
		bombScript.bombe = Make("bombe", bomb);
		car.Bomb = Prefab(bomb);
		car.finishLine = Prefab(Make("finish line"));
	}

	/// <summary>
	/// Once out of SceneManager.objects, the prefab gets no Start or Update and GameObject.Find
	/// cannot reach it, yet it stays whole as the source that Instantiate copies.
	/// </summary>
	static Transform Prefab(GameObject gameObject)
	{
		SceneManager.MakePrefab(gameObject);
		return gameObject.transform;
	}
}
