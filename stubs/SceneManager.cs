// Stand-in for Unity's scene loading and frame loop (UnityEngine.SceneManagement). The host
// registers a builder for each scene index, loads the first scene and runs the frames; what the
// player would see or hear goes to the screen writer. Own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		public static TextWriter screen = Console.Out;
		// The loaded scene's objects, children included, in the order they were made.
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
		internal static int? requested;
		static readonly List<Routine> routines = new List<Routine>();
		static double clock;
		static int frame;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double resumeAt;
			public int frame;
		}

		public static void LoadScene(int index)
		{
			objects.Clear();
			routines.Clear();
			destroyed.Clear();
			requested = null;
			Application.loadedLevel = index;
			screen.WriteLine("scene " + index + " loads");
			builders[index]();
		}

		// Takes an object and its children out of the scene, to be copied by Instantiate.
		public static void MakePrefab(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform)
				MakePrefab(child.gameObject);
		}

		// One frame of the given unscaled length.
		public static void RunFrame(float step)
		{
			frame++;
			Time.deltaTime = step * Time.timeScale;
			clock += Time.deltaTime;
			StartNew();
			foreach (var behaviour in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
				if (behaviour.started && behaviour.isActiveAndEnabled && !destroyed.Contains(behaviour.gameObject))
					behaviour.Call("Update");
			foreach (var routine in routines.ToList())
				if (routine.frame < frame && clock >= routine.resumeAt - 1e-5)
				{
					routines.Remove(routine);
					Resume(routine);
				}
			foreach (var gameObject in destroyed)
				Remove(gameObject);
			destroyed.Clear();
			if (requested is int index)
				LoadScene(index);
		}

		// Start for each active, enabled behaviour that has not started: before its first Update, and
		// before the host hands it the player's input.
		public static void StartNew()
		{
			foreach (var behaviour in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => !b.started).ToList())
				if (behaviour.isActiveAndEnabled)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
		}

		static void Remove(GameObject gameObject)
		{
			objects.Remove(gameObject);
			routines.RemoveAll(r => r.owner.gameObject == gameObject);
			foreach (Transform child in gameObject.transform)
				Remove(child.gameObject);
		}

		internal static void Resume(Routine routine)
		{
			if (!routine.steps.MoveNext())
				return;
			routine.frame = frame;
			routine.resumeAt = clock + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(routine);
		}
	}
}
