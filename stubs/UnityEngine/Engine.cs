// Stand-in for the Unity engine's player loop and scene manager: Awake/OnEnable when a component
// comes alive, Start before the first Update, Update each frame, Invoke timers, coroutines, delayed
// Destroy and scene loads at the end of the frame. `Host` is the hook for the program that plays the
// engine's part (not Unity API): it registers scene builders and prefabs and runs frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Registers the builder of a scene; it creates the scene's objects and wires their fields.</summary>
		public static void RegisterScene(string name, System.Action build) { Engine.scenes[name] = build; }
		/// <summary>Registers the builder of a prefab that Resources.Load gives under that path.</summary>
		public static void RegisterPrefab(string path, System.Func<GameObject> build) { Engine.prefabBuilders[path] = build; Engine.prefabs.Remove(path); }
		/// <summary>Destroys everything and loads the scene at once, as a fresh start of the player does.</summary>
		public static void StartScene(string name) { Engine.LoadNow(name, true); }
		public static void Frame() { Engine.Frame(); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
		public static bool quitRequested { get { return Engine.quit; } }
		/// <summary>The first live object of that name, active or not.</summary>
		public static GameObject FindAny(string name) { return Engine.LiveObjects().FirstOrDefault(g => g.name == name); }
		/// <summary>Destroys every object (as quitting does) and clears timers, input and time; tests call it between runs.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Engine.LiveObjects()) if (g && g.transform.parent == null) Engine.DestroyNow(g);
			Engine.objects.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear(); Engine.delayed.Clear(); Engine.asyncOps.Clear();
			Engine.prefabs.Clear(); Engine.pendingScene = null; Engine.quit = false;
			Engine.activeScene = new Scene(""); SceneManager.ResetEvents(); Input.Reset();
			Time.timeScale = 1f; Time.time = 0f;
		}
	}

	static class Engine
	{
		internal static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		internal static Dictionary<string, System.Func<GameObject>> prefabBuilders = new Dictionary<string, System.Func<GameObject>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Scene activeScene = new Scene("");
		internal static string pendingScene;
		internal static bool quit;
		static int building, prefabMode, counter;
		static List<Behaviour> pendingAwake = new List<Behaviour>();

		class Timer { public MonoBehaviour owner; public string method; public float left; }
		internal static List<object> invokes = new List<object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
		internal static List<AsyncOperation> asyncOps = new List<AsyncOperation>();

		internal static void Register(GameObject g)
		{
			g.order = counter++;
			if (prefabMode > 0) { g.isAsset = true; return; }
			objects.Add(g);
		}
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g && !g.pendingDestroy).ToList(); }
		internal static int RootIndex(Transform t) { return objects.Where(g => g && g.transform.parent == null).ToList().IndexOf(t.gameObject); }

		internal static GameObject LoadPrefab(string path)
		{
			GameObject p;
			if (prefabs.TryGetValue(path, out p) && p) return p;
			System.Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			prefabMode++;
			try { p = build(); } finally { prefabMode--; }
			foreach (Transform t in p.GetComponentsInChildren<Transform>(true)) { t.gameObject.isAsset = true; objects.Remove(t.gameObject); }
			prefabs[path] = p;
			return p;
		}

		// ---- life cycle ----
		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
			if (building > 0) { pendingAwake.Add(b); return; }
			Awake(b);
		}
		static void Awake(Behaviour b)
		{
			if (b.awoken || !b) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && b) Call(b, "OnEnable");
		}
		internal static void Activate(GameObject g)
		{
			if (g.isAsset) return;
			foreach (Behaviour b in g.GetComponentsInChildren<Behaviour>(false))
			{
				if (building > 0) { pendingAwake.Add(b); continue; }
				if (!b.awoken) Awake(b); else if (b.enabled) Call(b, "OnEnable");
			}
		}
		internal static void Deactivate(GameObject g)
		{
			foreach (Behaviour b in g.GetComponentsInChildren<Behaviour>(true))
				if (b.awoken && b.enabled) Call(b, "OnDisable");
		}

		internal static void Frame()
		{
			Input.MouseEvents();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Call(b, "Update");
			StepInvokes();
			StepCoroutines();
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
			EndOfFrame();
			Time.time += Time.deltaTime;
			Input.EndFrame();
		}
		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b).ToList();
		}

		static void EndOfFrame()
		{
			float dt = Time.deltaTime;
			for (int i = 0; i < delayed.Count; i++) delayed[i] = new KeyValuePair<Object, float>(delayed[i].Key, delayed[i].Value - dt);
			foreach (KeyValuePair<Object, float> d in delayed.Where(d => d.Value <= 0f).ToList()) { delayed.Remove(d); DestroyNow(d.Key); }
			foreach (AsyncOperation op in asyncOps.ToList())
			{
				if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
				if (!op.allowSceneActivation) continue;
				asyncOps.Remove(op);
				pendingScene = op.scene;
				op.progress = 1f; op.isDone = true;
			}
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s, false); }
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			GameObject g = obj as GameObject;
			if (g && t <= 0f) foreach (Transform c in g.GetComponentsInChildren<Transform>(true)) c.gameObject.pendingDestroy = true;
			if (t <= 0f && !(obj is GameObject) && obj is Component) { delayed.Add(new KeyValuePair<Object, float>(obj, 0f)); return; }
			delayed.Add(new KeyValuePair<Object, float>(obj, t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject g = obj as GameObject;
			if (g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool wasActive = g.activeInHierarchy;
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b && b.awoken && wasActive) { if (b.enabled) Call(b, "OnDisable"); Call(b, "OnDestroy"); }
					c.destroyed = true;
				}
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
				return;
			}
			Component comp = obj as Component;
			if (comp)
			{
				Behaviour b = comp as Behaviour;
				if (b && b.awoken && comp.gameObject.activeInHierarchy) { if (b.enabled) Call(b, "OnDisable"); Call(b, "OnDestroy"); }
				comp.gameObject.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		internal static void LoadNow(string name, bool fresh)
		{
			Scene old = activeScene;
			foreach (GameObject g in objects.ToList()) if (g && g.transform.parent == null && (fresh || !g.keptOnLoad)) DestroyNow(g);
			objects.RemoveAll(g => !g);
			coroutines.RemoveAll(c => !c.owner);
			invokes.RemoveAll(t => !((Timer)t).owner);
			if (old.name != "") SceneManager.RaiseUnloaded(old);
			activeScene = new Scene(name);
			building++;
			try { scenes[name](); }
			finally { building--; }
			List<Behaviour> awake = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (Behaviour b in awake) if (b && b.gameObject.activeInHierarchy) Awake(b);
		}

		// ---- reflection calls ----
		internal static MethodInfo FindMethod(System.Type t, string name, int parameters)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) return m;
			return null;
		}
		internal static void Call(Behaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m == null) return;
			object r = Invoke(b, m, null);
			if (r is IEnumerator && name == "Start") StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
		}
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// ---- Invoke timers ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time) { invokes.Add(new Timer { owner = owner, method = method, left = time }); }
		static void StepInvokes()
		{
			foreach (Timer t in invokes.Cast<Timer>().ToList())
			{
				if (!invokes.Contains(t)) continue;
				if (!t.owner) { invokes.Remove(t); continue; }
				t.left -= Time.deltaTime;
				if (t.left > 0f) continue;
				invokes.Remove(t);
				MethodInfo m = FindMethod(t.owner.GetType(), t.method, 0);
				if (m != null) Invoke(t.owner, m, null);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && Waited(c)) Step(c);
			coroutines.RemoveAll(c => c.done);
		}
		static bool Waited(Coroutine c)
		{
			object w = c.waitingOn;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value, including Unity's WaitForSeconds, resumes the coroutine on
			// the next frame. Unity would wait the given time.
			return true;
		}
		static void Step(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (System.Exception e) { Debug.LogException(e); more = false; }
			if (!more) { c.done = true; return; }
			object cur = c.routine.Current;
			if (cur is IEnumerator) cur = StartCoroutine(c.owner, (IEnumerator)cur);
			c.waitingOn = cur;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				Dictionary<object, object> m0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				m0[original] = copy;
				CopyFields(original, copy, m0);
				copy.OnClonedFrom(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Vector3 wpos = src.transform.position, wscale = src.transform.lossyScale; Quaternion wrot = src.transform.rotation;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> tree = src.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
			foreach (GameObject g in tree)
			{
				map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
				foreach (Component c in g.components) map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
			}
			List<KeyValuePair<object, object>> shells = map.ToList();
			foreach (KeyValuePair<object, object> kv in shells) CopyFields(kv.Key, kv.Value, map);
			foreach (KeyValuePair<object, object> kv in shells) ((Object)kv.Value).OnClonedFrom((Object)kv.Key);
			foreach (GameObject g in tree) { GameObject n = (GameObject)map[g]; n.keptOnLoad = false; n.pendingDestroy = false; Register(n); }
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			rt.parentT = null;
			if (parent != null) { rt.parentT = parent; parent.children.Add(rt); }
			if (place) { rt.position = pos; rt.rotation = rot; }
			else if (parent == null) { rt.position = wpos; rt.rotation = wrot; rt.localScale = wscale; }
			if (root.activeInHierarchy && prefabMode == 0) Activate(root);
			Component asComponent = original as Component;
			return asComponent != null ? (Object)map[asComponent] : root;
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (System.Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Object && !map.ContainsKey(v)) return v;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			System.Type t = v.GetType();
			if (t.IsValueType || v is System.Delegate) return v;
			if (t.IsArray)
			{
				System.Array a = (System.Array)v;
				if (a.Rank != 1) return a.Clone();
				System.Array na = System.Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)System.Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			string asm = t.Assembly.GetName().Name;
			if (t.IsSerializable && !asm.StartsWith("System") && asm != "mscorlib" && asm != "System.Private.CoreLib")
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		/// <summary>
		/// Unlike Unity, where Time.time is read-only, this is a plain field. Engine.Frame advances
		/// it by deltaTime after each frame, and Host.Reset sets it back to zero.
		/// </summary>
		public static float time;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		/// <summary>
		/// This is fixed at 1/60 s, so every frame lasts the same game time. Unity measures the
		/// real time between frames instead.
		/// </summary>
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, string text)
		{
			System.Console.WriteLine(text);
			Application.RaiseLog(text, type);
		}
		public static void Log(object message) { Write(LogType.Log, message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write(LogType.Error, message == null ? "Null" : message.ToString()); }
		public static void LogException(System.Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	public static class Application
	{
		static string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-persistent");
		/// <summary>
		/// Unlike Unity's read-only property, this one can be set. By default it points to a
		/// "unity-persistent" folder in the system temp directory.
		/// </summary>
		public static string persistentDataPath { get { return persistent; } set { persistent = value; } }
		/// <summary>
		/// Unity gives the player's data folder or the project's Assets folder. This stub gives the
		/// directory of the running program.
		/// </summary>
		public static string dataPath { get { return System.AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>
		/// Setting this has no effect in this stub. Frames run only when Host.Frame or Host.Frames
		/// is called.
		/// </summary>
		public static int targetFrameRate = -1;
		/// <summary>
		/// Unlike Unity, which closes the player, this only raises a flag that the host reads
		/// through Host.quitRequested. Frames keep running if the host calls them.
		/// </summary>
		public static void Quit() { Engine.quit = true; }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Listeners always get an empty stack trace. Unity passes the stack trace of the logged
		/// message.
		/// </summary>
		internal static void RaiseLog(string text, LogType type) { if (logMessageReceived != null) logMessageReceived(text, "", type); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1920 by 1080. Unity reports the actual size of the window or
		/// display.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static int sleepTimeout;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public class AsyncOperation
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name { get { return sceneName; } }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
		internal static void ResetEvents() { sceneUnloaded = null; }
		internal static void RaiseUnloaded(Scene s) { if (sceneUnloaded != null) sceneUnloaded(s); }
		public static Scene GetActiveScene() { return Engine.activeScene; }
		static bool Known(string name)
		{
			if (Engine.scenes.ContainsKey(name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
			return false;
		}
		public static void LoadScene(string name) { if (Known(name)) Engine.pendingScene = name; }
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		/// <summary>
		/// The mode is ignored, so an Additive load still behaves as a Single one: objects not kept
		/// on load are destroyed. The load finishes within two end-of-frame passes, not in the
		/// background as in Unity.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			if (!Known(name)) return null;
			AsyncOperation op = new AsyncOperation { scene = name };
			Engine.asyncOps.Add(op);
			return op;
		}
	}
}
