// Plain stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }

	public class Object
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other)
		{
			var o = other as Object;
			if (other != null && o == null) return false;
			return this == o;
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		internal Object CloneAsset()
		{
			var c = (Object)MemberwiseClone();
			c.m_id = ++s_nextId;
			return c;
		}

		public static void Destroy(Object obj) { World.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { World.Destroy(obj, t); }
		public static void DestroyObject(Object obj) { World.Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { World.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub and the object goes straight to
		/// World.DestroyNow, unlike Unity, which refuses to destroy an asset unless that flag is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { World.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object or its component marks the whole root hierarchy as kept in this stub,
			// unlike Unity, which warns and keeps nothing when the target is not a root object or
			// a component on one.
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original) { return World.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Clone(original, null, false, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return World.Clone(original, parent, false, position, rotation); }
		public static Object Instantiate(Object original, Transform parent) { return World.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return World.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)World.Clone(original, null, false, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)World.Clone(original, parent, false, position, rotation); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)World.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)World.Clone(original, parent, worldPositionStays, null, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in World.FindAll(type, false)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (var o in World.FindAll(typeof(T), false)) l.Add((T)o);
			return l.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			// Like Unity, the array is of the type asked for, so `as T[]` works.
			var l = new List<Object>(World.FindAll(type, false));
			var a = (Object[])Array.CreateInstance(type, l.Count);
			l.CopyTo(a);
			return a;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_comps = new List<Component>();
		internal Transform m_tr;
		internal bool m_active = true, m_asset, m_placeholder, m_keep;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_tr = new Transform();
			m_tr.m_go = this;
			m_comps.Add(m_tr);
			World.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return m_tr; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		/// <summary>
		/// Any int is stored in this stub, unlike Unity, which only accepts layers 0 to 31 and logs
		/// an error for other values.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is accepted here and null turns into "Untagged", unlike Unity, which reports
		/// an error when the tag is not defined in the tag manager.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		/// <summary>
		/// An undefined tag just compares unequal in this stub, unlike Unity, which logs an error
		/// for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return m_tag == tag; }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return !m_destroyed && ActiveChain; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool ActiveChain { get { return m_active && (m_tr.m_parent == null || m_tr.m_parent.m_go.ActiveChain); } }
		internal bool IsAsset { get { return m_tr.root.m_go.m_asset; } }
		internal bool Live { get { return !m_destroyed && ActiveChain && !IsAsset; } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = Live;
			m_active = value;
			World.Refresh(this, was);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (var t in new List<Transform>(m_tr.m_children)) t.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return World.Add(this, type, true); }
		public Component AddComponent(string className) { var t = World.FindType(className, typeof(Component)); return t == null ? null : AddComponent(t); }

		internal Component Raw(Type type)
		{
			foreach (var c in m_comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		internal Component Auto(Type type)
		{
			var c = Raw(type);
			// On placeholder objects a missing concrete component is created on demand, so
			// GetComponent and the lookups that fall back to Auto never return null there, unlike
			// Unity, whose GetComponent never adds a component.
			if (c == null && m_placeholder && !m_destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform) && !World.IsScene(type))
			{
				c = AddComponent(type);
				// Blank content has carried it since loading, so it woke then, even if its part is off since.
				if (c is MonoBehaviour mb && !mb.m_awoken && !mb.m_destroyed && !IsAsset) { mb.m_awoken = true; World.Call(mb, "Awake"); }
			}
			return c;
		}
		public T GetComponent<T>() { return (T)(object)Auto(typeof(T)); }
		public Component GetComponent(Type type) { return Auto(type); }
		public Component GetComponent(string type)
		{
			foreach (var c in m_comps) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_comps) if (c is T t) l.Add(t); return l.ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (var c in m_comps) if (type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }

		internal void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in m_comps) if (type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; }
			foreach (var ch in m_tr.m_children.ToArray())
			{
				ch.m_go.Collect(type, includeInactive, into, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>();
			Collect(type, includeInactive, l, true);
			if (l.Count == 0 && m_placeholder) return Auto(type);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<Component>();
			Collect(typeof(T), includeInactive, l, false);
			var r = new T[l.Count];
			for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i];
			return r;
		}
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { var l = new List<Component>(); Collect(type, includeInactive, l, false); return l.ToArray(); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T), false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
		public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }
		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (var t = m_tr; t != null; t = t.m_parent)
			{
				if (!includeInactive && !t.m_go.activeInHierarchy) continue;
				var c = t.m_go.Raw(type);
				if (c != null) return c;
			}
			return m_placeholder ? Auto(type) : null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var l = new List<T>();
			for (var t = m_tr; t != null; t = t.m_parent)
				if (includeInactive || t.m_go.activeInHierarchy) l.AddRange(t.m_go.GetComponents<T>());
			return l.ToArray();
		}

		public void SendMessage(string methodName) { World.Send(this, methodName, null, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value) { World.Send(this, methodName, value, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, SendMessageOptions options) { World.Send(this, methodName, null, options, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { World.Send(this, methodName, value, options, 0); }
		public void BroadcastMessage(string methodName) { World.Send(this, methodName, null, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, object parameter) { World.Send(this, methodName, parameter, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { World.Send(this, methodName, null, options, 1); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { World.Send(this, methodName, parameter, options, 1); }
		public void SendMessageUpwards(string methodName) { World.Send(this, methodName, null, SendMessageOptions.RequireReceiver, 2); }
		public void SendMessageUpwards(string methodName, object value) { World.Send(this, methodName, value, SendMessageOptions.RequireReceiver, 2); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { World.Send(this, methodName, null, options, 2); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { World.Send(this, methodName, value, options, 2); }

		public static GameObject Find(string name) { return World.FindGameObject(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// An undefined tag gives null here, and in FindGameObjectsWithTag an empty array, unlike
		/// Unity, which throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var g in World.LiveObjects()) if (g.m_tag == tag) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (var g in World.LiveObjects()) if (g.m_tag == tag) l.Add(g);
			return l.ToArray();
		}
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var g = new GameObject(type.ToString());
			g.AddComponent<MeshFilter>();
			g.AddComponent<MeshRenderer>();
			// Every primitive gets a BoxCollider and an empty MeshFilter in this stub, unlike
			// Unity, which assigns the shape's mesh and uses a SphereCollider, a CapsuleCollider
			// or a MeshCollider where the shape calls for one.
			g.AddComponent<BoxCollider>();
			return g;
		}
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Component : Object
	{
		internal GameObject m_go;
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go == null ? null : m_go.m_tr; } }
		public override string name { get { return m_go == null ? base.name : m_go.name; } set { if (m_go != null) m_go.name = value; else base.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public bool CompareTag(string tag) { return m_go.CompareTag(tag); }
		public Renderer renderer { get { return m_go.GetComponent<Renderer>(); } }
		public Camera camera { get { return m_go.GetComponent<Camera>(); } }
		public Light light { get { return m_go.GetComponent<Light>(); } }
		public Animation animation { get { return m_go.GetComponent<Animation>(); } }
		public Collider collider { get { return m_go.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return m_go.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return m_go.GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return m_go.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public Component GetComponent(string type) { return m_go.GetComponent(type); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { m_go.GetComponents(results); }
		public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return m_go.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_go.GetComponentsInChildren(includeInactive, results); }
		public void GetComponentsInChildren<T>(List<T> results) { m_go.GetComponentsInChildren(results); }
		public Component[] GetComponentsInChildren(Type type) { return m_go.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
		public T GetComponentInParent<T>(bool includeInactive) { return m_go.GetComponentInParent<T>(includeInactive); }
		public Component GetComponentInParent(Type type) { return m_go.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>() { return m_go.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return m_go.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_go.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { m_go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_go.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; World.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_go != null && m_go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var r = World.CallByName(this, methodName, value, true, out bool found) as IEnumerator;
			if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return r == null ? null : Coroutines.Start(this, r, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_root == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_method == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Invokes.Cancel(this, null); }
		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
		public bool IsInvoking() { return Invokes.Has(this, null); }
		public bool IsInvoking(string methodName) { return Invokes.Has(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_lp = Vector3.zero, m_ls = Vector3.one;
		internal Quaternion m_lr = Quaternion.identity;

		internal Transform() { }

		public bool hasChanged { get; set; }
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index)
		{
			// Blank scene content holds the child the code asks for by index, itself blank.
			while (m_go.m_placeholder && index >= m_children.Count) World.Child(m_go, "Child" + m_children.Count);
			// An index out of range on a normal object throws the List indexer's
			// ArgumentOutOfRangeException here, unlike Unity, which throws a UnityException for a
			// child out of bounds.
			return m_children[index];
		}
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_parent)) return;
			for (var t = p; t != null; t = t.m_parent)
				if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make a transform its own descendant"); return; }
			bool was = m_go.Live;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				m_ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			hasChanged = true;
			World.Refresh(m_go, was);
		}
		public void DetachChildren() { foreach (var c in m_children.ToArray()) c.SetParent(null); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { if (m_parent != null) SetSiblingIndex(m_parent.m_children.Count - 1); }
		/// <summary>
		/// Root transforms always report 0 in this stub, unlike Unity, which gives their index
		/// among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// Root transforms are not reordered in this stub, and SetAsLastSibling does nothing
			// for them either, unlike Unity, which moves a root object among the scene's roots.
			if (m_parent == null) return;
			var l = m_parent.m_children;
			l.Remove(this);
			l.Insert(Mathf.Clamp(index, 0, l.Count), this);
		}
		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.m_parent) if (ReferenceEquals(t, p)) return true;
			return false;
		}
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.m_children) if (c.m_go.name == part) { next = c; break; }
				// Blank scene content holds the named child the code looks for, itself blank.
				if (next == null && t.m_go.m_placeholder) next = World.Child(t.m_go, part).m_tr;
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 localPosition { get { return m_lp; } set { m_lp = value; hasChanged = true; } }
		public Quaternion localRotation { get { return m_lr; } set { m_lr = value; hasChanged = true; } }
		public Vector3 localScale { get { return m_ls; } set { m_ls = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return m_lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_lp : m_parent.TransformPoint(m_lp); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_lr : m_parent.rotation * m_lr; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_ls : Vector3.Scale(m_parent.lossyScale, m_ls); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Matrix4x4 localToWorldMatrix { get { var m = Matrix4x4.TRS(m_lp, m_lr, m_ls); return m_parent == null ? m : m_parent.localToWorldMatrix * m; } }
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var r = m_lr * Vector3.Scale(m_ls, p) + m_lp;
			return m_parent == null ? r : m_parent.TransformPoint(r);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(m_lr) * (p - m_lp);
			return new Vector3(Div(p.x, m_ls.x), Div(p.y, m_ls.y), Div(p.z, m_ls.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 t, Transform relativeTo) { position += relativeTo == null ? t : relativeTo.TransformDirection(t); }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space relativeTo)
		{
			var q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) localRotation = m_lr * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = m_lr * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
