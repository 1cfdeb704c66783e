// Stand-in for the Unity engine's object model (UnityEngine): objects, components, behaviours,
// coroutines, time, input, saved settings, audio and contacts, with only the members that the
// game's scripts and the console host call. Own code written from those calls; no engine code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var copies = new Dictionary<Object, Object>();
			var copy = source.Copy(null, copies);
			copy.name = source.name + "(Clone)";
			// Every field is carried over, private and non-serialized ones included, whereas
			// Unity's Instantiate copies only serialized fields.
			foreach (var component in copies.Values.OfType<MonoBehaviour>())
				for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(component, Remap(field.GetValue(component), copies));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)copies[original];
		}

		// A reference to the original's own objects points at the copy's; arrays are copied.
		static object Remap(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object o && copies.TryGetValue(o, out var copy))
				return copy;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var remapped = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++)
					remapped.SetValue(Remap(array.GetValue(i), copies), i);
				return remapped;
			}
			return value;
		}

		internal Object Clone() => (Object)MemberwiseClone();

		// The object goes at the end of the frame; asking twice is harmless.
		public static void Destroy(Object obj)
		{
			// Only a GameObject is ever removed; destroying a component does nothing in this stub,
			// whereas Unity removes that component.
			if (obj is GameObject gameObject)
				SceneManager.destroyed.Add(gameObject);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(type);
			SceneManager.objects.Add(this);
		}

		GameObject() { }

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject { name = name, tag = tag, active = active };
			copies[this] = copy;
			foreach (var component in components)
			{
				var clone = (Component)component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				copies[component] = clone;
			}
			copy.transform = (Transform)copies[transform];
			copy.transform.children = new List<Transform>();
			copy.transform.Attach(parent);
			SceneManager.objects.Add(copy);
			foreach (var child in transform.children)
				child.gameObject.Copy(copy.transform, copies);
			return copy;
		}

		public Component AddComponent(Type type)
		{
			// No Awake is called here, unlike Unity, which calls Awake when a component is added
			// to an active object.
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Changing the flag calls no OnEnable or OnDisable, which Unity does.
		/// </summary>
		public void SetActive(bool value) => active = value;

		// An active object of the loaded scene by name.
		public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		// Calls the method of that name on each of the object's behaviours, as the engine sends its messages.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				behaviour.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool started;

		internal void Call(string methodName, object value = null)
		{
			var key = (GetType(), methodName);
			if (!methods.TryGetValue(key, out var method))
				methods[key] = method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		public static void print(object message) => Console.Error.WriteLine(message);

		// Runs up to the first yield now; the frame resumes it after that.
		public void StartCoroutine(IEnumerator routine) => SceneManager.Resume(new SceneManager.Routine { owner = this, steps = routine });
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class AsyncOperation { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Escape }

	// The host sets the keys pressed and released in a frame, and the phone's tilt.
	public static class Input
	{
		public static Vector3 acceleration;
		public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetKeyUp(KeyCode key) => released.Contains(key);
	}

	// Kept in memory for as long as the program runs.
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();
		public static int GetInt(string key) => saved.TryGetValue(key, out var value) ? value : 0;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static bool HasKey(string key) => saved.ContainsKey(key);
		public static void DeleteAll() => saved.Clear();
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool quit;

		// The scene is replaced at the end of the frame.
		public static void LoadLevel(int index) => SceneManager.requested = index;

		public static void Quit()
		{
			quit = true;
			SceneManager.screen.WriteLine("the game quits");
		}

		public static void OpenURL(string url) => SceneManager.screen.WriteLine("opens " + url);
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static bool pause;
	}

	// Plays nothing: what plays shows as a screen line, unless muted or paused.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float pitch = 1, volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			PlayOneShot(clip);
		}

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip sound)
		{
			if (!mute && !AudioListener.pause)
				SceneManager.screen.WriteLine("sound: " + sound?.name);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject { get; }
		public Collision(GameObject other) => gameObject = other;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
