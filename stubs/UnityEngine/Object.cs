// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with Instantiate, Destroy, Find, SendMessage, Invoke and coroutines. The player loop
// that calls Awake, Start and Update lives in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		int instanceId = nextId++;
		internal bool destroyed;
		internal bool isAsset;
		string objectName = "";

		public string name { get { return objectName; } set { objectName = value ?? ""; } }
		public int GetInstanceID() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal virtual void OnClonedFrom(Object source) { instanceId = nextId++; destroyed = false; isAsset = false; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }
		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity); }

		/// <summary>
		/// GameObjects are never found here, since only components are searched:
		/// FindObjectsOfType&lt;GameObject&gt;() gives an empty array, while Unity returns every
		/// active GameObject.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => c).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public new string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T[] GetComponentsInParent<T>() { return owner.GetComponentsInParent<T>(false); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy && awoken) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
		internal bool awoken, started;
		internal override void OnClonedFrom(Object source) { base.OnClonedFrom(source); awoken = false; started = false; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object waitingOn;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform cachedTransform;
		bool active = true;
		string tagName = "Untagged";
		public int layer;
		internal bool keptOnLoad, pendingDestroy;
		internal int order;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new System.Type[0]) { }
		public GameObject(string name, params System.Type[] types)
		{
			this.name = name;
			Engine.Register(this);
			cachedTransform = (Transform)AddNew(typeof(Transform));
			foreach (System.Type t in types) AddComponent(t);
		}

		public Transform transform { get { return cachedTransform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws a UnityException when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (cachedTransform.parent == null || cachedTransform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			if (was && !now) Engine.Deactivate(this);
		}

		Component AddNew(System.Type type)
		{
			Component c = (Component)System.Activator.CreateInstance(type, true);
			c.owner = this;
			c.isAsset = isAsset;
			if (type == typeof(RectTransform) && cachedTransform != null && !(cachedTransform is RectTransform))
			{
				Transform old = cachedTransform;
				((Transform)c).CopyFrom(old);
				components[components.IndexOf(old)] = c;
				cachedTransform = (Transform)c;
				return c;
			}
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type) && cachedTransform != null)
			{
				if (type == typeof(RectTransform) && !(cachedTransform is RectTransform)) return AddNew(type);
				return cachedTransform;
			}
			Component c = AddNew(type);
			Engine.ComponentAdded(c);
			return c;
		}

		internal IEnumerable<Component> Live() { return components.Where(c => c); }
		public T GetComponent<T>() { foreach (Component c in Live()) if (c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(string type) { return Live().FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!g || (!includeInactive && !g.activeInHierarchy)) return;
			list.AddRange(g.Live().OfType<T>());
			foreach (Transform child in g.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.Live().OfType<T>());
			return list.ToArray();
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.LiveObjects())
			{
				if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == path[i]; }
				if (ok) return g;
			}
			return null;
		}
		/// <summary>
		/// An undefined tag simply matches nothing here and gives an empty array, whereas Unity
		/// throws a UnityException for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public void SendMessage(string methodName) { Send(methodName, null, false); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options == SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options == SendMessageOptions.RequireReceiver); }

		internal void Send(string methodName, object value, bool hasValue, bool require = true)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, hasValue ? 1 : 0) ?? Engine.FindMethod(mb.GetType(), methodName, hasValue ? 0 : 1);
				if (m == null) continue;
				received = true;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				Engine.Invoke(mb, m, args);
			}
			if (!received && require) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[System.AttributeUsage(System.AttributeTargets.Field)] public sealed class SerializeField : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.Class)] public sealed class ExecuteInEditMode : System.Attribute { }
	/// <summary>
	/// The item name is dropped in this stub; Unity's attribute keeps it as the label of the
	/// context-menu entry.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Method)] public sealed class ContextMenu : System.Attribute { public ContextMenu(string itemName) { } }
}
