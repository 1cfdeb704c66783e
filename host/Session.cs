// The console host: does the engine's part for the game's scripts. It builds the three scenes,
// starts the loading screen and runs the player's commands, one a line, until input ends or the
// game quits. Screen lines go to the given writer; the scripts' own print goes to standard error.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Session
{
	const float step = 1f / 60;
	readonly TextWriter screen;

	public static void Main()
	{
		var session = new Session(Console.Out);
		string line;
		while (!session.quit && (line = Console.ReadLine()) != null)
			session.Do(line);
	}

	// A new start of the game: what it saved stays, as on the phone.
	public Session(TextWriter screen)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SceneManager.screen = this.screen = screen;
		Time.timeScale = 1;
		AudioListener.pause = Application.quit = StartApp.StartAppWrapper.adLoaded = false;
		Input.acceleration = default;
		Scenes.Register();
		SceneManager.LoadScene(0);
	}

	public bool quit => Application.quit;

	public void Do(params string[] commands)
	{
		foreach (var command in commands)
		{
			var words = command.Trim().Split(' ', 2);
			var argument = words.Length > 1 ? words[1].Trim() : "";
			SceneManager.StartNew();
			try
			{
				switch (words[0])
				{
					case "": break;
					case "wait": Wait(float.Parse(argument)); break;
					case "tap": Tap(argument); break;
					case "key" when argument == "escape": Escape(); break;
					case "tilt": Input.acceleration = new Vector3(float.Parse(argument), 0, 0); break;
					case "wheel": Wheel(argument); break;
					case "touch": Contact(argument, true); break;
					case "part": Contact(argument, false); break;
					case "show": Show(); break;
					default: screen.WriteLine("unknown command: " + command); break;
				}
			}
			catch (FormatException)
			{
				screen.WriteLine("not a number: " + argument);
			}
		}
	}

	void Wait(float seconds)
	{
		for (int frames = Mathf.RoundToInt(seconds * 60); frames > 0 && !quit; frames--)
			SceneManager.RunFrame(step);
	}

	// Presses the button wired to METHOD: that public method of OBJECT's script when named, else of
	// the loaded scene's script that has it, the scene's manager first.
	void Tap(string button)
	{
		int dot = button.LastIndexOf('.');
		string objectName = dot < 0 ? null : button.Substring(0, dot), method = button.Substring(dot + 1);
		var (script, handler) = SceneManager.objects
			.Where(o => o.activeInHierarchy && (objectName == null || o.name == objectName))
			.SelectMany(o => o.GetComponents<MonoBehaviour>())
			.Select(b => (b, m: b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)))
			.Where(p => p.m != null && p.m.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly)
			.OrderBy(p => !p.b.GetType().Name.ToLower().Contains("manager"))
			.FirstOrDefault();
		if (handler == null)
			screen.WriteLine("no button " + button);
		else
			handler.Invoke(script, null);
	}

	// The back key: down for one frame, up the next.
	void Escape()
	{
		Input.pressed.Add(KeyCode.Escape);
		Wait(step);
		Input.pressed.Clear();
		Input.released.Add(KeyCode.Escape);
		Wait(step);
		Input.released.Clear();
	}

	// A finger presses the top of the wheel and drags round it by the angle, counter-clockwise
	// positive, in steps of at most 10 degrees; "release" lifts it.
	void Wheel(string argument)
	{
		var wheel = SceneManager.objects.Select(o => o.GetComponent<mainSreering>()).FirstOrDefault(w => w != null && w.isActiveAndEnabled);
		if (wheel == null)
		{
			screen.WriteLine("no wheel on the screen");
			return;
		}
		PointerEventData Finger(float degrees) => new PointerEventData
		{
			position = new Vector2(wheel.transform.position.x + 100 * MathF.Cos(degrees * Mathf.Deg2Rad), wheel.transform.position.y + 100 * MathF.Sin(degrees * Mathf.Deg2Rad))
		};
		if (argument == "release")
		{
			wheel.OnPointerUp(Finger(90));
			return;
		}
		float angle = float.Parse(argument);
		int steps = (int)MathF.Ceiling(MathF.Abs(angle) / 10);
		wheel.OnPointerDown(Finger(90));
		for (int i = 1; i <= steps; i++)
			wheel.OnDrag(Finger(90 + angle * i / steps));
	}

	// A physics contact between two active objects begins or ends, sent to both.
	void Contact(string argument, bool begins)
	{
		var names = argument.Split(' ');
		var a = GameObject.Find(names[0]);
		var b = names.Length == 2 ? GameObject.Find(names[1]) : null;
		Collider colliderA = a?.GetComponent<Collider>(), colliderB = b?.GetComponent<Collider>();
		if (colliderA == null || colliderB == null)
			screen.WriteLine("no contact between " + argument);
		else if (colliderA.isTrigger || colliderB.isTrigger)
		{
			a.SendMessage(begins ? "OnTriggerEnter" : "OnTriggerExit", colliderB);
			b.SendMessage(begins ? "OnTriggerEnter" : "OnTriggerExit", colliderA);
		}
		else if (begins)
		{
			a.SendMessage("OnCollisionEnter", new Collision(b));
			b.SendMessage("OnCollisionEnter", new Collision(a));
		}
	}

	void Show()
	{
		screen.WriteLine($"scene {Application.loadedLevel} ({Scenes.names[Application.loadedLevel]})");
		foreach (var gameObject in SceneManager.objects.Where(o => o.transform.parent == null))
			Show(gameObject, "  ");
		screen.WriteLine("saved: " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + " " + p.Value)));
	}

	// The object and its children; where it shows, its text, slider value, position and rotation.
	void Show(GameObject gameObject, string indent)
	{
		var line = indent + gameObject.name;
		var transform = gameObject.transform;
		if (!gameObject.activeSelf)
			line += " (hidden)";
		else if (gameObject.activeInHierarchy)
		{
			if (gameObject.GetComponent<Text>() is Text text)
				line += $" \"{text.text}\"";
			if (gameObject.GetComponent<Slider>() is Slider slider)
				line += $" value {slider.value:0.###}";
			if (transform.position.magnitude > 0)
				line += " at " + transform.position;
			if (transform.eulerAngles.magnitude > 0.01f)
				line += " turned " + transform.eulerAngles;
		}
		screen.WriteLine(line);
		foreach (Transform child in transform)
			Show(child.gameObject, indent + "  ");
	}
}
