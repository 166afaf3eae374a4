// Stand-in for the Unity engine API: the frame loop, messages, scenes, Time, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's handle on the engine: scenes, frames, prefabs, native messages and the prefs file.
	/// </summary>
	public static class EngineLoop
	{
		public const float FrameTime = 1 / 30f;

		internal const double Eps = 1e-4;

		internal static readonly List<GameObject> objects = new List<GameObject>();

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static string pendingScene;

		internal static bool building;

		private static readonly List<GameObject> prefabs = new List<GameObject>();

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		private static readonly List<string[]> messages = new List<string[]>();

		private static readonly List<Object> destroyQueue = new List<Object>();

		private static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();

		private static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		private static string prefsFile;

		public static IEnumerable<GameObject> SceneObjects
		{
			get { return objects.ToArray(); }
		}

		public static string PrefsFile
		{
			get { return prefsFile; }
			set
			{
				prefsFile = value;
				PlayerPrefs.Load(value);
			}
		}

		public static IEnumerable<KeyValuePair<string, object>> SavedPrefs
		{
			get { return new SortedDictionary<string, object>(PlayerPrefs.data, StringComparer.Ordinal); }
		}

		public static void RegisterScene(string name, Action builder)
		{
			scenes[name] = builder;
		}

		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentT == null && !go.dontDestroy)
				{
					DestroyNow(go);
				}
			}
			Time.levelStart = Time.now;
			building = true;
			try
			{
				builder();
			}
			finally
			{
				building = false;
			}
			Behaviours(objects.ToArray()).ForEach(Sync);
		}

		public static void Step()
		{
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
			string[][] queued = messages.ToArray();
			messages.Clear();
			foreach (string[] m in queued)
			{
				GameObject target = GameObject.Find(m[0]);
				if (target == null)
				{
					Debug.LogError("UnitySendMessage: no active GameObject named " + m[0] + " for " + m[1]);
				}
				else
				{
					target.SendMessage(m[1], m[2]);
				}
			}
			// Each Step moves game time forward by a fixed 1/30 second times timeScale, and
			// realtime by a fixed 1/30 second. Unity instead advances both by the measured length
			// of the frame.
			Time.frames++;
			Time.now += FrameTime * Time.timeScale;
			Time.realtime += FrameTime;
			List<MonoBehaviour> list = Behaviours(objects.ToArray());
			foreach (MonoBehaviour b in list)
			{
				if (!b.destroyed && b.enabledSent && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			// Only Start and Update are sent each frame here. Unity also sends LateUpdate,
			// FixedUpdate and other per-frame messages, which this loop never calls.
			foreach (MonoBehaviour b in list)
			{
				if (!b.destroyed && b.enabledSent && b.started)
				{
					Send(b, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
				{
					c.Stop();
				}
				else if (c.Due())
				{
					c.Advance();
				}
			}
			foreach (KeyValuePair<Object, double> d in delayed.ToArray())
			{
				if (Time.now + Eps >= d.Value)
				{
					delayed.Remove(d);
					DestroyNow(d.Key);
				}
			}
			while (destroyQueue.Count > 0)
			{
				Object[] doomed = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in doomed)
				{
					DestroyNow(o);
				}
			}
		}

		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - Eps);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static void Reset()
		{
			foreach (List<GameObject> list in new[] { objects, prefabs })
			{
				foreach (GameObject go in list)
				{
					go.destroyed = true;
					foreach (Component c in go.components)
					{
						c.destroyed = true;
					}
				}
				list.Clear();
			}
			foreach (Coroutine c in coroutines)
			{
				c.done = true;
			}
			coroutines.Clear();
			scenes.Clear();
			messages.Clear();
			destroyQueue.Clear();
			delayed.Clear();
			pendingScene = null;
			building = false;
			Time.now = Time.realtime = Time.levelStart = 0;
			Time.frames = 0;
			Time.timeScale = 1f;
			PlayerPrefs.data.Clear();
			prefsFile = null;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Resources.cache.Clear();
			Random.InitState(0);
		}

		public static void MakePrefab(GameObject go)
		{
			Transform t = go.transform;
			if (t.parentT != null)
			{
				t.localPosition = t.position;
				t.parentT.children.Remove(t);
				t.parentT = null;
			}
			List<GameObject> tree = new List<GameObject>();
			go.Collect(tree, true);
			foreach (GameObject g in tree)
			{
				g.prefab = true;
				objects.Remove(g);
				prefabs.Add(g);
			}
		}

		public static void UnitySendMessage(string objectName, string method, string message)
		{
			messages.Add(new[] { objectName, method, message });
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			if (t > 0f)
			{
				delayed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
			}
			else
			{
				destroyQueue.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.dying || obj is Transform)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			if (obj is GameObject)
			{
				((GameObject)obj).Collect(tree, true);
			}
			List<MonoBehaviour> list = obj is MonoBehaviour ? new List<MonoBehaviour> { (MonoBehaviour)obj } : Behaviours(tree);
			obj.dying = true;
			tree.ForEach(g => g.dying = true);
			foreach (MonoBehaviour b in list)
			{
				if (b.enabledSent)
				{
					b.enabledSent = false;
					Send(b, "OnDisable");
				}
			}
			foreach (MonoBehaviour b in list)
			{
				if (b.awoken)
				{
					Send(b, "OnDestroy");
				}
				b.StopAllCoroutines();
			}
			foreach (GameObject g in tree)
			{
				g.components.ForEach(c => c.destroyed = true);
				g.destroyed = true;
				objects.Remove(g);
			}
			obj.destroyed = true;
			if (obj is Component)
			{
				((Component)obj).go.components.Remove((Component)obj);
			}
			else if (obj is GameObject && ((GameObject)obj).transform.parentT != null)
			{
				((GameObject)obj).transform.parentT.children.Remove(((GameObject)obj).transform);
			}
		}

		private static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> gos)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in gos)
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
					{
						list.Add((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		internal static void SyncTree(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			root.Collect(tree, true);
			Behaviours(tree).ForEach(Sync);
		}

		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed || b.dying)
			{
				return;
			}
			if (!b.gameObject.activeInHierarchy)
			{
				b.StopAllCoroutines();
			}
			if (building || b.gameObject.prefab)
			{
				return;
			}
			if (!b.awoken && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			bool on = !b.destroyed && !b.dying && b.m_enabled && b.gameObject.activeInHierarchy;
			if (on != b.enabledSent)
			{
				b.enabledSent = on;
				Send(b, on ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = Pick(b.GetType(), message, false, null);
			if (m != null && m.GetParameters().Length == 0)
			{
				Call(b, m, null);
			}
		}

		internal static bool Deliver(MonoBehaviour b, string method, object value)
		{
			MethodInfo m = Pick(b.GetType(), method, value != null, null);
			if (m == null)
			{
				return false;
			}
			try
			{
				Call(b, m, Args(m, value));
			}
			catch (Exception e)
			{
				Report(e);
			}
			return true;
		}

		private static void Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null)
				{
					b.StartCoroutine(routine);
				}
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			Debug.LogError(e.ToString());
		}

		internal static MethodInfo Pick(Type type, string name, bool withValue, Type returns)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				methods[type] = byName;
			}
			List<MethodInfo> list;
			if (!byName.TryGetValue(name, out list))
			{
				list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						{
							list.Add(m);
						}
					}
				}
				byName[name] = list;
			}
			MethodInfo fallback = null;
			foreach (MethodInfo m in list)
			{
				if (returns != null && !returns.IsAssignableFrom(m.ReturnType))
				{
					continue;
				}
				if ((m.GetParameters().Length == 1) == withValue)
				{
					return m;
				}
				fallback = fallback ?? m;
			}
			return fallback;
		}

		internal static object[] Args(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			return ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
		}

		/// <summary>
		/// Turns a message argument into the receiver's parameter type. A string can become an
		/// enum, a GameObject found by name, or a component on that object, and other values go
		/// through ChangeType. Unity's SendMessage does no such conversion.
		/// </summary>
		private static object Convert(object value, Type type)
		{
			if (value == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type.IsEnum)
			{
				return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
			}
			if (value is string && type == typeof(GameObject))
			{
				return GameObject.Find((string)value);
			}
			if (value is string && typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = GameObject.Find((string)value);
				return go != null ? go.GetComponent(type) : null;
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	public static class Time
	{
		internal static double now;

		internal static double realtime;

		internal static double levelStart;

		internal static int frames;

		public static float timeScale { get; set; } = 1f;

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime
		{
			// Always the fixed frame length times timeScale, unlike Unity, where it is the
			// measured duration of the last frame.
			get { return EngineLoop.FrameTime * timeScale; }
		}

		public static float unscaledDeltaTime
		{
			get { return EngineLoop.FrameTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(now - levelStart); }
		}

		public static float realtimeSinceStartup
		{
			// Advances only through EngineLoop.Step by the fixed frame length, while Unity reads
			// the real clock.
			get { return (float)realtime; }
		}

		public static int frameCount
		{
			get { return frames; }
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		public static void OpenURL(string url)
		{
			// Only logs the URL, whereas Unity hands it to the system to open.
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			// Only saves PlayerPrefs and returns, leaving the program running, whereas Unity
			// closes the player.
			PlayerPrefs.Save();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// These write to standard output, with a text prefix for warnings and errors, not to
			// Unity's console or log file.
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineLoop.pendingScene = sceneName;
		}
	}
}
