// Stand-in for the Unity player's side: what a real player does and the scripts never call. Scenes,
// the frame loop (Start, physics, Update, invokes, coroutines, LateUpdate, OnGUI, end of frame, destroys,
// level loads), the messages sent by name, and the device's settings (platform, screen, data path, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float at, repeat;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float due;
			public int frame;
		}

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static int pendingLevel = -1;
		internal static AsyncOperation loading;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<MonoBehaviour> waking;
		static int frame;

		/// <summary>What OnGUI drew in the last frame.</summary>
		public static readonly List<(Rect rect, Texture texture)> GuiDraws = new List<(Rect, Texture)>();
		public static float deltaTime = 1 / 60f;

		/// <summary>The active objects of the scene.</summary>
		public static IEnumerable<GameObject> Objects => Live();

		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		public static void Start(string scene) => Load(IndexOf(scene), true);
		public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
		public static void SetDataPath(string path) => Application.dataPath = path;
		public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
		public static void SetTouches(params Touch[] touches) => Input.touches = touches;
		public static void SetAcceleration(Vector3 acceleration) => Input.acceleration = acceleration;
		public static void RegisterResource(string path, GameObject prefab) => resources[path] = MarkPrefab(prefab);

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Holds a key down; GetKeyDown sees it in the next frame only.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && Input.held.Add(key))
				Input.down.Add(key);
			else if (!down)
				Input.held.Remove(key);
		}

		/// <summary>Keeps an object and its children out of the scene, as a prefab asset.</summary>
		public static GameObject MarkPrefab(GameObject prefab)
		{
			prefab.prefab = true;
			foreach (Transform child in prefab.transform.children)
				MarkPrefab(child.gameObject);
			return prefab;
		}

		public static void Run(float seconds)
		{
			for (float end = Time.time + seconds - deltaTime / 2; Time.time < end;)
				Step();
		}

		public static void Step()
		{
			frame++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Scripts())
				if (!m.started && Running(m))
				{
					m.started = true;
					Call(m, "Start", null, out _);
				}
			// Physics runs once per frame with that frame's deltaTime, before Update; unlike
			// Unity, there is no fixed timestep and no FixedUpdate message.
			Physics();
			Broadcast("Update");
			invokes.RemoveAll(i => i.owner.destroyed);
			foreach (Invocation i in invokes.ToArray())
				if (i.at <= Time.time && invokes.Contains(i))
				{
					i.at += i.repeat;
					if (i.repeat < 0)
						invokes.Remove(i);
					Call(i.owner, i.name, null, out _);
				}
			// Blocks the frame until every WWW request in flight has finished, so no request stays
			// in flight past the next frame's wait; in Unity a request can take many frames.
			WWW.WaitAll();
			Resume(false);
			Broadcast("LateUpdate");
			GuiDraws.Clear();
			Broadcast("OnGUI");
			Resume(true);
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time && destroys.Remove(d))
					Kill(d.obj);
			// A LoadLevelAsync finishes on its third frame (progress 0.3, 0.6, then 0.9 reaches
			// the threshold) whatever the scene, where in Unity the time depends on the actual
			// loading.
			if (loading != null && (loading.progress += 0.3f) >= 0.9f)
			{
				pendingLevel = loading.level;
				loading.progress = 1;
				loading.isDone = true;
				loading = null;
			}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				Load(level, false);
			}
			Input.down.Clear();
		}

		public static void Reset()
		{
			foreach (GameObject g in all.ToArray())
				Kill(g);
			all.Clear();
			invokes.Clear();
			destroys.Clear();
			resources.Clear();
			routines.Clear();
			scenes.Clear();
			touching.Clear();
			GuiDraws.Clear();
			pendingLevel = -1;
			loading = null;
			frame = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Input.axes.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.logMessageReceived = null;
			SetScreen(1280, 720);
			Social.Active = new Social.Local();
			PlayerPrefs.Forget();
		}

		internal static int IndexOf(string scene) => scenes.FindIndex(s => s.name == scene);

		static void Load(int index, bool first)
		{
			foreach (GameObject g in all.ToArray())
				if (!g.keep && g.transform.parent == null)
					Kill(g);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			waking = new List<MonoBehaviour>();
			scenes[index].build();
			List<MonoBehaviour> built = waking;
			waking = null;
			built.ForEach(Wake);
			if (!first)
				Broadcast("OnLevelWasLoaded", index, false);
		}

		internal static void Kill(Object o)
		{
			o.destroyed = true;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray())
					Kill(child.gameObject);
				g.components.ForEach(c => c.destroyed = true);
				g.transform.SetParent(null, false);
				all.Remove(g);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
		}

		internal static IEnumerable<GameObject> Live() => all.ToArray().Where(g => !g.destroyed && !g.prefab && g.activeInHierarchy);
		static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		static bool Running(MonoBehaviour m) => m.enabled && !m.destroyed && !m.gameObject.prefab && m.gameObject.activeInHierarchy;

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour m)
				if (waking != null)
					waking.Add(m);
				else
					Wake(m);
		}

		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken && !m.destroyed && !m.gameObject.prefab && m.gameObject.activeInHierarchy)
			{
				m.awoken = true;
				Call(m, "Awake", null, out _);
			}
		}

		internal static void WakeTree(GameObject g)
		{
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
				Wake(m);
			foreach (Transform child in g.transform.children.ToArray())
				WakeTree(child.gameObject);
		}

		/// <summary>Sends the message to each running script; by default to those that have started only.</summary>
		static void Broadcast(string message, object value = null, bool startedOnly = true)
		{
			foreach (MonoBehaviour m in Scripts())
				if (Running(m) && (m.started || !startedOnly))
					Call(m, message, value, out _);
		}

		internal static bool Send(GameObject g, string message, object value)
		{
			bool found = false;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
				found |= !m.destroyed && Call(m, message, value, out _);
			return found;
		}

		/// <summary>Calls the method of that name (public or not, on the class or a base) with no parameter or
		/// one; false when there is none. An exception is logged and the caller goes on, as in Unity.</summary>
		internal static bool Call(MonoBehaviour target, string name, object value, out object result)
		{
			result = null;
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = method;
			}
			if (method == null)
				return false;
			try
			{
				result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (Exception e)
			{
				LogException(e is TargetInvocationException ? e.InnerException : e);
			}
			return true;
		}

		static void LogException(Exception e) => Debug.Write(e.GetType().Name + ": " + e.Message, LogType.Error, e.StackTrace);

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
		}

		static void Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
				{
					routines.Remove(r);
					return;
				}
			}
			catch (Exception e)
			{
				routines.Remove(r);
				LogException(e);
				return;
			}
			r.frame = frame;
			if (r.body.Current is WaitForSeconds w)
				r.due = Time.time + w.seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
				if (r.owner.destroyed)
					routines.Remove(r);
				else if (Due(r, endOfFrame))
					Advance(r);
		}

		/// <summary>WaitForEndOfFrame resumes at the end of the frame; the rest from the next frame on, once
		/// the time has come or the request or load is done.</summary>
		static bool Due(Routine r, bool endOfFrame)
		{
			object wait = r.body.Current;
			if (endOfFrame || wait is WaitForEndOfFrame)
				return endOfFrame && wait is WaitForEndOfFrame;
			if (r.frame == frame)
				return false;
			return wait is WaitForSeconds ? r.due <= Time.time : wait is WWW www ? www.isDone : !(wait is AsyncOperation a) || a.isDone;
		}

		/// <summary>Moves the bodies by their velocity and sends OnTriggerEnter/Exit when a body's position
		/// enters or leaves a trigger's box.</summary>
		static void Physics()
		{
			foreach (Rigidbody b in Live().Select(g => g.rigidbody).Where(b => b != null && !b.isKinematic))
				b.transform.position += b.velocity * Time.deltaTime;
			List<Collider> colliders = Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider body in colliders.Where(c => !c.isTrigger && c.gameObject.rigidbody != null))
				{
					Vector3 d = body.transform.position - trigger.transform.position;
					// A body counts as inside when its transform's position lies within the
					// trigger's axis-aligned, unrotated box; Unity tests the overlap of both
					// colliders' shapes, so here a large body touches a trigger only once its
					// centre is inside.
					bool inside = Math.Abs(d.x) <= trigger.size.x / 2 && Math.Abs(d.y) <= trigger.size.y / 2 && Math.Abs(d.z) <= trigger.size.z / 2;
					string message = inside && touching.Add((trigger, body)) ? "OnTriggerEnter" : !inside && touching.Remove((trigger, body)) ? "OnTriggerExit" : null;
					if (message != null)
					{
						Send(trigger.gameObject, message, body);
						Send(body.gameObject, message, trigger);
					}
				}
		}
	}
}
