// Stand-in for the Unity engine's player loop, which can't run on this machine: it holds the loaded
// scene's objects, runs the frames that the host asks for (Awake, Start, Update, Invoke, coroutines,
// LateUpdate, then box-collider contacts), loads the scenes that the host builds at the end of a
// frame, and keeps PlayerPrefs in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60;
		// The host's scene builders, by the name that the scripts load.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly Dictionary<string, object> Prefs = new Dictionary<string, object>();
		// The keys held down in this frame.
		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static string SceneName { get; private set; }
		public static bool Quit;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public float due;
		}

		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float time;
		static string sceneToLoad;
		static bool building;

		internal static void LoadAtEndOfFrame(string name) => sceneToLoad = name;

		// Loads a scene now: the old scene's objects go, then the host builds the new one and its
		// active scripts get Awake, then Start.
		public static void Load(string name)
		{
			if (!Scenes.TryGetValue(name, out Action build))
			{
				Console.WriteLine("Error: scene '" + name + "' couldn't be loaded: no scene of that name");
				return;
			}
			Console.WriteLine("Scene loaded: " + name);
			Objects.Clear();
			routines.Clear();
			contacts.Clear();
			SceneName = name;
			building = true;
			build();
			building = false;
			foreach (var obj in Objects.ToArray())
				Awaken(obj);
			Begin(Scripts());
		}

		public static void Run(float seconds)
		{
			for (int frames = (int)MathF.Round(seconds / FrameTime); frames > 0 && !Quit; frames--)
				Frame();
		}

		// The input (a click, say) comes after Start and before Update.
		public static void Frame(Action input = null)
		{
			var scripts = Scripts();
			Begin(scripts);
			input?.Invoke();
			foreach (var script in scripts)
				if (Runs(script))
					Call(script, "Update");
			time += Time.deltaTime;
			foreach (var routine in routines.ToArray())
			{
				if (!routines.Contains(routine) || routine.due > time)
					continue;
				if (routine.owner != null && !routine.owner.gameObject.activeInHierarchy)
					routines.Remove(routine);
				else
					Step(routine);
			}
			foreach (var script in scripts)
				if (Runs(script))
					Call(script, "LateUpdate");
			Touch();
			if (sceneToLoad != null)
			{
				string name = sceneToLoad;
				sceneToLoad = null;
				Load(name);
			}
		}

		static MonoBehaviour[] Scripts() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

		// Start runs once, before an enabled script's first Update: a new scene's as it loads, since
		// nothing comes between the load and its first frame.
		static void Begin(MonoBehaviour[] scripts)
		{
			foreach (var script in scripts)
				if (Runs(script) && !script.started)
				{
					script.started = true;
					Call(script, "Start");
				}
		}

		static bool Runs(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

		internal static void Awaken(GameObject obj)
		{
			if (building || !obj.activeInHierarchy)
				return;
			foreach (var script in obj.components.OfType<MonoBehaviour>().ToArray())
				if (!script.awoken)
				{
					script.awoken = true;
					Call(script, "Awake");
				}
			foreach (var child in obj.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo method))
				methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method;
		}

		// Calls a script's method by name, as the engine does with its messages; an exception is
		// printed and the frame goes on.
		internal static bool Call(MonoBehaviour script, string name, params object[] args)
		{
			MethodInfo method = Method(script.GetType(), name);
			if (method == null || method.GetParameters().Length != args.Length)
				return false;
			try
			{
				method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Error in " + script.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		internal static void Start(MonoBehaviour owner, IEnumerator body, string name)
		{
			var routine = new Routine { owner = owner, body = body, name = name };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			if (!routine.body.MoveNext())
				routines.Remove(routine);
			else
				routine.due = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		internal static void Stop(Predicate<Routine> match) => routines.RemoveAll(match);

		internal static void After(MonoBehaviour owner, float seconds, Action action)
		{
			IEnumerator Delay()
			{
				yield return new WaitForSeconds(seconds);
				action();
			}
			Start(owner, Delay(), null);
		}

		internal static void Remove(GameObject obj)
		{
			obj.destroyed = true;
			obj.transform.parent?.children.Remove(obj.transform);
			foreach (var child in obj.transform.children.ToArray())
				Remove(child.gameObject);
			Objects.Remove(obj);
		}

		internal static BoxCollider[] Boxes() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).ToArray();

		// The world-aligned box around a collider.
		internal static (Vector3, Vector3) Bounds(BoxCollider box)
		{
			var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = -min;
			for (int corner = 0; corner < 8; corner++)
			{
				var offset = new Vector3(corner % 2 - 0.5f, corner / 2 % 2 - 0.5f, corner / 4 - 0.5f);
				Vector3 p = box.transform.TransformPoint(box.center + Vector3.Scale(offset, box.size));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return (min, max);
		}

		// Box colliders that begin to overlap send OnTriggerEnter, where either is a trigger, or
		// OnCollisionEnter to every script on both objects. Colliders under one Rigidbody don't touch.
		static void Touch()
		{
			var boxes = Boxes();
			var bounds = boxes.Select(Bounds).ToArray();
			var bodies = boxes.Select(Body).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if (bodies[i] != null && bodies[i] == bodies[j] || !Overlap(bounds[i], bounds[j]))
						continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
						continue;
					Send(a, b);
					Send(b, a);
				}
			contacts = now;
		}

		static Rigidbody Body(Collider collider)
		{
			for (Transform t = collider.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>() is Rigidbody body)
					return body;
			return null;
		}

		static bool Overlap((Vector3, Vector3) a, (Vector3, Vector3) b)
		{
			var (minA, maxA) = a;
			var (minB, maxB) = b;
			for (int i = 0; i < 3; i++)
				if (minA[i] > maxB[i] || minB[i] > maxA[i])
					return false;
			return true;
		}

		static void Send(Collider self, Collider other)
		{
			foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
				if (self.isTrigger || other.isTrigger)
					Call(script, "OnTriggerEnter", other);
				else
					Call(script, "OnCollisionEnter", new Collision { collider = other });
		}
	}
}
