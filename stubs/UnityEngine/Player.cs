// Stands in for the Unity engine: the player loop, scenes and prefabs, and the calls that the host
// program uses to run it (register scenes and prefabs, load a scene, step a frame, feed the device).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<KeyValuePair<int, AsyncOperation>> sceneLoads = new List<KeyValuePair<int, AsyncOperation>>();
		internal static bool buildingAsset;
		static int deferAwake;

		/// <summary>Where the game's Debug lines and opened URLs go; the console unless the host says otherwise.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>The file that holds PlayerPrefs.</summary>
		public static string PrefsPath = "playerprefs.txt";
		/// <summary>The folder that stands in for the remote servers: https://host/path is read from WebRoot/host/path.</summary>
		public static string WebRoot = "stubs/web";

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }
		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; }

		/// <summary>Drops every object, registration and engine state, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear(); components.Clear(); destroyQueue.Clear(); coroutines.Clear(); pendingAwake.Clear();
			scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear(); sceneLoads.Clear();
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
			Random.rng = new System.Random(0);
			RenderSettings.fog = false;
		}

		/// <summary>The player closes: like Unity's, it writes PlayerPrefs to disk.</summary>
		public static void Quit() { PlayerPrefs.Save(); }

		/// <summary>Loads scene n at once, dropping the objects of the scene before.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			BuildScene(index);
		}
		static void BuildScene(int index)
		{
			DeferAwake();
			try { scenes[index](); }
			finally { FlushAwake(); }
		}

		internal static GameObject LoadPrefab(string name)
		{
			GameObject prefab;
			if (!prefabs.TryGetValue(name, out prefab))
			{
				Func<GameObject> build;
				if (!prefabBuilders.TryGetValue(name, out build)) return null;
				buildingAsset = true;
				try { prefab = build(); }
				finally { buildingAsset = false; }
				prefabs[name] = prefab;
			}
			return prefab;
		}

		internal static AsyncOperation QueueScene(int index)
		{
			AsyncOperation op = new AsyncOperation();
			sceneLoads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
			return op;
		}

		// ---- the device ----
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetMouse(Vector3 screenPosition, bool down) { Input.SetMouse(screenPosition, down); }
		public static void SetAcceleration(Vector3 acceleration) { Input.SetAcceleration(acceleration); }
		public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }

		// ---- the frame ----
		public static void Frame()
		{
			Time.BeginFrame();
			RunStarts();
			if (Time.timeScale > 0)
			{
				// Exactly one FixedUpdate and one physics step of the full fixedDeltaTime run each
				// frame while timeScale is above zero. Below a timeScale of one, physics therefore
				// advances more than Time.deltaTime. Unity runs as many fixed steps as the elapsed
				// scaled time calls for.
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			RunStarts();
			CallAll("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.Waiting && !c.Step()) coroutines.Remove(c);
			CallAll("LateUpdate");
			foreach (Component c in components.ToArray())
			{
				Camera cam = c as Camera;
				if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
				{
					// Both messages go out back to back with nothing drawn between them. Unity
					// renders the camera's view between OnPreRender and OnPostRender.
					Send(cam.gameObject, "OnPreRender", null);
					Send(cam.gameObject, "OnPostRender", null);
				}
			}
			// Queued destroys happen here, after the camera messages. Unity completes them after
			// the Update loop but before rendering.
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			foreach (var load in sceneLoads.ToArray())
			{
				sceneLoads.Remove(load);
				if (load.Value == null) LoadScene(load.Key);
				else { BuildScene(load.Key); load.Value.isDone = true; }
			}
			Input.EndFrame();
		}

		/// <summary>Application.LoadLevel: the scene is swapped at the end of the frame.</summary>
		internal static void QueueLoad(int index) { sceneLoads.Add(new KeyValuePair<int, AsyncOperation>(index, null)); }

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.started && b.awoken && Live(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && Live(b)) Call(b, message, null);
			}
		}

		// ---- awake ----
		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset) return;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			if (deferAwake > 0) pendingAwake.Add(b);
			else if (b.gameObject.activeInHierarchy) Awake(b);
		}
		static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake", null);
		}
		internal static void AwakeHierarchy(GameObject g)
		{
			if (g.isAsset || !g.activeInHierarchy || deferAwake > 0) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour) Awake((MonoBehaviour)c);
			foreach (Transform t in g.transform) AwakeHierarchy(t.gameObject);
		}
		internal static void DeferAwake() { deferAwake++; }
		internal static void FlushAwake()
		{
			if (--deferAwake > 0) return;
			MonoBehaviour[] pending = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in pending)
				if (b.gameObject.activeInHierarchy) Awake(b);
		}

		// ---- destroy ----
		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform) DestroyNow(t.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
				return;
			}
			Component comp = (Component)o;
			MonoBehaviour b = comp as MonoBehaviour;
			if (b != null && b.awoken) Call(b, "OnDestroy", null);
			comp.destroyed = true;
			components.Remove(comp);
		}

		// ---- messages ----
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= args && (found == null || m.GetParameters().Length > found.GetParameters().Length))
						found = m;
			methodCache[key] = found;
			return found;
		}
		static bool Call(MonoBehaviour b, string message, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), message, arg == null ? 0 : 1);
			if (m == null) return false;
			if (m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
			{
				Debug.LogError("Failed to call function " + message + " of class " + b.GetType().Name + ": wrong argument type");
				return true;
			}
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			return true;
		}
		internal static bool Send(GameObject g, string message, object arg)
		{
			if (!g.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && b.enabled) any |= Call(b, message, arg);
			}
			return any;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		internal static int frameCount;
		internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; frameCount = 0; }
		// One frame is one fixed step of game time, scaled by timeScale.
		internal static void BeginFrame()
		{
			frameCount++;
			deltaTime = fixedDeltaTime * timeScale;
			time += deltaTime;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(int index) { Player.QueueLoad(index); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Player.QueueScene(index); }
		/// <summary>
		/// Only writes the URL to Player.Log; Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Player.Log("OpenURL: " + url); }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only prefabs registered with RegisterPrefab load here, each built on first use.
			// Unity loads any asset type from a Resources folder.
			GameObject prefab = Player.LoadPrefab(path);
			return prefab != null && systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
		}
		/// <summary>
		/// Frees nothing and is done at once, while Unity unloads unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Player.Log("Warning: " + message); }
		public static void LogError(object message) { Player.Log("Error: " + message); }
	}

	/// <summary>Whole-number preferences kept in the file Player.PrefsPath names, one "key=value" a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		internal static void Reload() { values = null; }
		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(Player.PrefsPath))
						foreach (string line in File.ReadAllLines(Player.PrefsPath))
						{
							int eq = line.LastIndexOf('=');
							int v;
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) values[line.Substring(0, eq)] = v;
						}
				}
				return values;
			}
		}
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(Player.PrefsPath, lines);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, where Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
	public static class iPhoneSettings
	{
		public static bool screenCanDarken = true;
	}
	public static class RenderSettings
	{
		public static bool fog;
	}
}
