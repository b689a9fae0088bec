// Stand-in for the Unity engine's player loop, scene loading and coroutines (Application, Time,
// WaitForEndOfFrame, WaitForSeconds), plus Engine: the scene list and frame step that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// The scene loaders that the start registers; Application.LoadLevel builds through them.
		/// </summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		internal static string levelName;
		internal static string pendingLevel;
		internal static double time;
		static int frameCount;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
		}

		/// <summary>
		/// One frame: physics, Start where due, Update, coroutines, the end of the frame, then a pending
		/// scene load.
		/// </summary>
		public static void Frame()
		{
			time += Time.deltaTime;
			frameCount++;
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb != null && go.activeInHierarchy)
					go.transform.position += rb.velocity * Time.deltaTime;
				behaviours.AddRange(go.GetComponents<Behaviour>());
			}
			foreach (Behaviour b in behaviours)
			{
				if (b.on && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (Behaviour b in behaviours)
			{
				if (b.on && b.started)
					Send(b, "Update");
			}
			foreach (Routine r in routines.ToArray())
			{
				object wait = r.body.Current;
				if (wait is WaitForSeconds ? time >= r.until : !(wait is WaitForEndOfFrame) && frameCount > r.frame)
					Step(r);
			}
			foreach (Routine r in routines.ToArray())
			{
				if (r.body.Current is WaitForEndOfFrame)
					Step(r);
			}
			if (pendingLevel != null)
				Load();
		}

		static void Load()
		{
			foreach (GameObject go in objects)
			{
				foreach (Behaviour b in go.GetComponents<Behaviour>())
				{
					if (b.on)
						Send(b, "OnDisable");
					b.on = false;
				}
			}
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					if (c is Behaviour)
						Send((Behaviour)c, "OnDestroy");
					c.destroyed = true;
				}
				go.destroyed = true;
			}
			objects.Clear();
			routines.Clear();
			levelName = pendingLevel;
			pendingLevel = null;
			loading = true;
			scenes[levelName]();
			loading = false;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
					Refresh(go);
			}
		}

		/// <summary>
		/// Applies the activity of the object and its children to their components.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Behaviour b in go.GetComponents<Behaviour>())
				b.Check();
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		/// <summary>
		/// Calls a message method by name, private ones included. As in the engine, an exception is
		/// printed and the frame goes on.
		/// </summary>
		internal static void Send(Behaviour b, string message)
		{
			Type type = b.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; t != typeof(MonoBehaviour) && t != null && method == null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, message)] = method;
			}
			if (method == null)
				return;
			try
			{
				if (method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine)
					StartCoroutine((MonoBehaviour)b, routine);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			routines.RemoveAll(r => r.owner == owner);
		}

		static void Step(Routine r)
		{
			if (!routines.Contains(r))
				return;
			bool more = false;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			r.frame = frameCount;
			if (r.body.Current is WaitForSeconds wait)
				r.until = time + wait.seconds;
		}
	}

	public static class Application
	{
		static string dataPath;

		/// <summary>
		/// Takes effect at the end of the frame, as in the engine.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static string loadedLevelName
		{
			get { return Engine.levelName; }
		}

		public static string persistentDataPath
		{
			get { return dataPath ??= Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName; }
		}

		/// <summary>
		/// Prints the URL; nothing is opened.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step: frames run without waiting for the clock.
		/// </summary>
		public static float deltaTime
		{
			get { return 1f / 30; }
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
