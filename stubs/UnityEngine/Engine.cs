// Stand-in for the Unity engine's own part, the player loop, which cannot be had here: it loads
// scenes through the host's builder and runs the scripts as Unity does, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wakeAt;
		}

		/// <summary>Game time that one frame advances.</summary>
		public const float deltaTime = 0.02f;

		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysHeldBefore = new HashSet<KeyCode>();
		public static bool quit;

		internal static float time;
		internal static string pendingLevel;
		internal static AsyncOperation loading;

		static Action<string> sceneBuilder;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Starts a fresh player whose scenes the builder makes, by name.</summary>
		public static void Boot(Action<string> builder)
		{
			sceneBuilder = builder;
			objects.Clear();
			routines.Clear();
			keysHeld.Clear();
			keysHeldBefore.Clear();
			pendingLevel = null;
			loading = null;
			quit = false;
		}

		/// <summary>True while a scene is loading, a script has yet to start or a coroutine runs.</summary>
		public static bool busy
		{
			get { return pendingLevel != null || loading != null || routines.Count > 0 || Behaviours().Any(b => !b.started); }
		}

		/// <summary>
		/// One frame: Awake and Start where due, then Update, FixedUpdate, the coroutines' next
		/// steps and OnGUI on active objects; a level asked for loads after the frame.
		/// </summary>
		public static void Frame()
		{
			time += deltaTime;
			if (loading != null)
			{
				loading.progress = Math.Min(1f, loading.progress + 0.25f);
				if (loading.isDone)
				{
					pendingLevel = loading.level;
					loading = null;
				}
			}

			foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours())
				Send(b, "Update");
			foreach (MonoBehaviour b in Behaviours())
				Send(b, "FixedUpdate");

			// A coroutine ends with its object's deactivation or destruction, as in Unity.
			routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
			foreach (Routine r in routines.ToArray())
			{
				if (r.wakeAt <= time)
					Step(r);
			}

			foreach (MonoBehaviour b in Behaviours())
				Send(b, "OnGUI");
			keysHeldBefore.Clear();
			keysHeldBefore.UnionWith(keysHeld);

			if (pendingLevel != null)
				LoadPending();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext())
				{
					routines.Remove(r);
					return;
				}
			}
			catch (Exception e)
			{
				routines.Remove(r);
				Debug.LogException(e);
				return;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.wakeAt = wait == null ? 0f : time + wait.seconds;
		}

		static void LoadPending()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject o in objects.ToArray())
			{
				if (o.transform.root.gameObject.kept)
					continue;
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
				objects.Remove(o);
			}
			routines.RemoveAll(r => !r.owner);
			Application.loadedLevelName = level;
			sceneBuilder(level);
		}

		static MonoBehaviour[] Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		/// <summary>Calls the script's method of that name, private or not, as Unity does.</summary>
		static void Send(MonoBehaviour b, string message)
		{
			if (!b || !b.gameObject.activeInHierarchy)
				return;
			MethodInfo method;
			if (!messages.TryGetValue((b.GetType(), message), out method))
			{
				method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				messages[(b.GetType(), message)] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
