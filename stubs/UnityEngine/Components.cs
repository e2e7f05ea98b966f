// Plain stand-in for the Unity engine: cameras, colliders, renderers, animation, particles, lights, audio, physics and GUI.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's cameras, colliders, renderers, animation, particles, audio, GUI and
	/// platform services by storing plain property values and working out playback positions from
	/// Time.time. Nothing is drawn, simulated or heard. Scene queries such as Camera.main and
	/// Physics.Raycast search the components that World.FindAll returns, and camera conversions use
	/// only the transform, the viewport rect and the screen size.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public bool hdr { get; set; }
		/// <summary>
		/// The setter ignores its value, so the aspect always follows pixelWidth and pixelHeight;
		/// in Unity, setting aspect overrides the ratio until ResetAspect is called.
		/// </summary>
		public float aspect { get { return pixelWidth / (float)Mathf.Max(1, pixelHeight); } set { } }
		public Rect pixelRect { get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		/// <summary>
		/// When no enabled camera has the MainCamera tag, this falls back to the first enabled
		/// camera found; Unity returns null in that case.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in World.FindAll(typeof(Camera), false))
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		/// <summary>
		/// Always gives the main camera, whereas Unity gives the camera that is rendering at that
		/// moment.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras
		{
			get
			{
				var l = new List<Camera>();
				foreach (Camera c in World.FindAll(typeof(Camera), false)) if (c.enabled) l.Add(c);
				return l.ToArray();
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

		float HalfHeight(float dist) { return orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float hh = HalfHeight(p.z), hw = hh * aspect;
			var local = new Vector3((p.x * 2f - 1f) * hw, (p.y * 2f - 1f) * hh, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float hh = HalfHeight(local.z), hw = hh * aspect;
			if (hh == 0f) hh = 1f;
			if (hw == 0f) hw = 1f;
			return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / Mathf.Max(1f, r.width), (p.y - r.y) / Mathf.Max(1f, r.height), p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { var r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		public Ray ViewportPointToRay(Vector3 p)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
			var o = transform.position;
			return new Ray(o, ViewportToWorldPoint(new Vector3(p.x, p.y, 1f)) - o);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
		/// <summary>
		/// Empty here, so nothing is drawn; in Unity this renders the camera by hand.
		/// </summary>
		public void Render() { }
		public void ResetAspect() { }
		public void ResetProjectionMatrix() { }
		public Matrix4x4 projectionMatrix { get { return orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); } set { } }
		public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } set { } }
	}

	public class Collider : Component
	{
		bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get; set; }
		/// <summary>
		/// A zero-size box at the transform position, unlike Unity, which gives the world-space box
		/// around the collider's shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// The base always misses, and SphereCollider, CapsuleCollider and MeshCollider do not
		/// override it, so only box colliders can be hit here; Unity tests each collider's real
		/// shape.
		/// </summary>
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// The hit normal is left at zero, and a ray that starts inside the box reports a hit at
		/// its origin; in Unity the normal is filled in and the ray does not hit a collider it
		/// starts inside.
		/// </summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			var inv = Quaternion.Inverse(transform.rotation);
			var ls = transform.lossyScale;
			var o = transform.InverseTransformPoint(ray.origin) - center;
			var d = inv * ray.direction;
			d = new Vector3(ls.x == 0 ? 0 : d.x / ls.x, ls.y == 0 ? 0 : d.y / ls.y, ls.z == 0 ? 0 : d.z / ls.z);
			var h = size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
				tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0f) return false;
			var p = transform.TransformPoint(o + center + d * Mathf.Max(0f, tmin));
			float dist = Vector3.Distance(ray.origin, p);
			if (dist > maxDistance) return false;
			hitInfo = new RaycastHit { point = p, distance = dist, collider = this };
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// No force is applied and nothing is simulated, so neither velocity nor gravity ever moves
		/// the body, unlike Unity.
		/// </summary>
		public void AddForce(Vector3 force) { }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int IgnoreRaycastLayer = 4;
		public const int AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var l = new List<RaycastHit>();
			foreach (Collider c in World.FindAll(typeof(Collider), false))
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out var hit, maxDistance)) l.Add(hit);
			// Hits are sorted nearest first, so Raycast takes element 0 as the closest hit; Unity
			// does not promise any order for RaycastAll.
			l.Sort((a, b) => a.distance.CompareTo(b.distance));
			return l.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layermask) { return RaycastAll(new Ray(origin, direction), maxDistance, layermask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(new Ray(origin, direction), maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray, out _, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out _, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray) { return Raycast(ray, out _, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction)); }
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		/// <summary>
		/// A zero-size box at the transform position; Unity gives the world-space box around the
		/// rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
		/// <summary>
		/// Returns the shared material itself and only creates a new Diffuse material when the slot
		/// is empty or null; Unity copies the shared material on first access.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_materials.Length == 0) m_materials = new[] { new Material(Shader.Find("Diffuse")) };
				else if (m_materials[0] == null) m_materials[0] = new Material(Shader.Find("Diffuse"));
				return m_materials[0];
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { for (int i = 0; i < m_materials.Length; i++) if (m_materials[i] == null) m_materials[i] = new Material(Shader.Find("Diffuse")); return (Material[])m_materials.Clone(); } set { sharedMaterials = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get; set; }
		/// <summary>
		/// Empty here, so the given mesh is left unchanged; Unity writes the current skinned pose
		/// into it.
		/// </summary>
		public void BakeMesh(Mesh mesh) { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
		/// <summary>
		/// Returns the shared mesh itself, creating one only when none is set; Unity copies the
		/// shared mesh on first access.
		/// </summary>
		public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } set { m_mesh = value; } }
	}

	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public int cullingMask { get; set; } = -1;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int m_name, m_path, m_tag;
		internal float m_time, m_length;
		internal bool m_loop;
		public bool IsName(string name) { var h = Animator.StringToHash(name); return h == m_name || h == m_path; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_tag; }
		public int nameHash { get { return m_path; } }
		public int fullPathHash { get { return m_path; } }
		public int shortNameHash { get { return m_name; } }
		public int tagHash { get { return m_tag; } }
		public float normalizedTime { get { return m_time; } }
		public float length { get { return m_length; } }
		public bool loop { get { return m_loop; } }
		public float speed { get { return 1f; } }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
		readonly HashSet<int> m_triggers = new HashSet<int>();
		int m_state;
		float m_stateStart;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public float speed { get; set; } = 1f;
		public Avatar avatar { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public int layerCount { get { return 1; } }
		public bool isInitialized { get { return true; } }
		public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }

		public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (var c in name ?? "") h = (h ^ c) * 16777619; return h; } }

		public void SetFloat(string name, float value) { m_floats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_floats[id] = value; }
		/// <summary>
		/// The damping arguments are ignored and the value is set at once; Unity eases toward it
		/// over time.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { m_floats.TryGetValue(id, out var v); return v; }
		public void SetInteger(string name, int value) { m_ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { m_ints.TryGetValue(id, out var v); return v; }
		public void SetBool(string name, bool value) { m_bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { m_bools.TryGetValue(id, out var v); return v; }
		public void SetTrigger(string name) { m_triggers.Add(StringToHash(name)); }
		public void SetTrigger(int id) { m_triggers.Add(id); }
		public void ResetTrigger(string name) { m_triggers.Remove(StringToHash(name)); }
		public void ResetTrigger(int id) { m_triggers.Remove(id); }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
		/// <summary>
		/// The normalized time is subtracted as seconds, and the layer is ignored.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { m_state = stateNameHash; m_stateStart = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime); }
		/// <summary>
		/// Switches to the state at once without blending, so IsInTransition stays false; Unity
		/// fades over the given duration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
		public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// normalizedTime here is elapsed seconds times speed with a length of 1, not a
			// fraction of a clip: 2.5 seconds after Play at speed 1 it reads 2.5.
			return new AnimatorStateInfo { m_name = m_state, m_path = m_state, m_time = (Time.time - m_stateStart) * speed, m_length = 1f };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
		public bool IsInTransition(int layerIndex) { return false; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : 0f; }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : ""; }
		public void Rebind() { m_floats.Clear(); m_ints.Clear(); m_bools.Clear(); m_triggers.Clear(); m_state = 0; }
		public void Update(float deltaTime) { }
		public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }
	}

	public enum HumanBodyBones { Hips = 0, Head = 10, LeftHand = 17, RightHand = 18, LastBone = 55 }

	public class Avatar : Object
	{
		public bool isValid { get { return true; } }
		public bool isHuman { get { return false; } }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend, Additive }

	public sealed class AnimationState
	{
		internal float m_start;
		internal bool m_playing;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get { return m_playing; } set { m_playing = value; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float time { get { return m_playing ? (Time.time - m_start) * speed : 0f; } set { m_start = Time.time - value / (speed == 0f ? 1f : speed); } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }

		AnimationState State(string name) { foreach (var s in m_states) if (s.name == name) return s; return null; }
		public AnimationState this[string name] { get { return State(name); } }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return m_states.Count; }
		public AnimationClip GetClip(string name) { return State(name)?.clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
		}
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }
		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }
		public bool Play() { return clip != null ? Play(clip.name) : (m_states.Count > 0 && Play(m_states[0].name)); }
		/// <summary>
		/// The play mode is ignored; every overload that plays stops all states, not only those on
		/// the same layer.
		/// </summary>
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			var s = State(animation);
			if (s == null && clip != null && clip.name == animation) { AddClip(clip, animation); s = State(animation); }
			if (s == null) return false;
			foreach (var o in m_states) o.m_playing = false;
			s.m_playing = true;
			s.m_start = Time.time;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fade length is ignored and the clip starts at once without blending.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		/// <summary>
		/// Plays at once instead of waiting for the current clip to finish, as Unity's queued play
		/// does.
		/// </summary>
		public AnimationState PlayQueued(string animation) { Play(animation); return State(animation); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return State(animation); }
		public AnimationState CrossFadeQueued(string animation) { Play(animation); return State(animation); }
		public void Blend(string animation) { }
		public void Blend(string animation, float targetWeight) { }
		public void Stop() { foreach (var s in m_states) s.m_playing = false; }
		public void Stop(string name) { var s = State(name); if (s != null) s.m_playing = false; }
		public void Rewind() { foreach (var s in m_states) s.m_start = Time.time; }
		public void Rewind(string name) { var s = State(name); if (s != null) s.m_start = Time.time; }
		public void Sample() { }
		public bool isPlaying
		{
			get
			{
				foreach (var s in m_states)
					if (s.m_playing && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever || s.time < s.length)) return true;
				return false;
			}
		}
		public bool IsPlaying(string name)
		{
			var s = State(name);
			return s != null && s.m_playing && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever || s.time < s.length);
		}
	}

	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	public enum ParticleSystemSimulationSpace { Local, World }

	public sealed class ParticleSystem : Component
	{
		bool m_playing, m_paused;
		float m_t, m_since;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		/// <summary>
		/// No particles exist here: the count is 1 while the system is alive and 0 otherwise, and
		/// Emit and Clear do nothing.
		/// </summary>
		public int particleCount { get { return IsAlive() ? 1 : 0; } }
		public float time
		{
			get { return !m_playing ? 0f : m_t + (m_paused ? 0f : (Time.time - m_since) * playbackSpeed); }
			set { m_t = value; m_since = Time.time; }
		}
		public bool isPlaying { get { return m_playing && !m_paused && (loop || time < duration + startDelay + startLifetime); } }
		public bool isPaused { get { return m_playing && m_paused; } }
		public bool isStopped { get { return !isPlaying && !isPaused; } }
		public bool IsAlive() { return m_playing && (loop || time < duration + startDelay + startLifetime); }
		public bool IsAlive(bool withChildren) { return IsAlive(); }
		void Each(bool withChildren, Action<ParticleSystem> a)
		{
			if (!withChildren) { a(this); return; }
			foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => { if (!p.m_playing) p.m_t = 0f; else if (!p.m_paused) return; else p.m_t = p.time; p.m_playing = true; p.m_paused = false; p.m_since = Time.time; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => { p.m_playing = false; p.m_paused = false; p.m_t = 0f; }); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { Each(withChildren, p => { if (p.m_playing && !p.m_paused) { p.m_t = p.time; p.m_paused = true; } }); }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			Each(withChildren, p =>
			{
				float cur = restart ? 0f : p.time;
				p.m_playing = true;
				p.m_paused = true;
				p.m_t = cur + t;
			});
		}
		public void Emit(int count) { }
	}

	public sealed class ParticleSystemRenderer : Renderer { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioSource : Behaviour
	{
		bool m_playing;
		float m_start;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public AudioRolloffMode rolloffMode { get; set; }
		public float time { get { return m_playing ? Time.time - m_start : 0f; } set { m_start = Time.time - value; } }
		public bool isPlaying { get { return m_playing && (loop || clip == null || Time.time - m_start < clip.length); } }
		public void Play() { m_playing = true; m_start = Time.time; }
		/// <summary>
		/// Both delayed plays ignore the delay and start at once.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		/// <summary>
		/// One-shot and point playback do nothing here and do not change isPlaying, unlike Unity,
		/// which plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_playing = false; }
		/// <summary>
		/// Pause keeps no position, so after UnPause the time also counts the paused span; Unity
		/// resumes from where it paused.
		/// </summary>
		public void Pause() { m_playing = false; }
		public void UnPause() { m_playing = true; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }
		public GUIContent() { text = ""; }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public static GUIContent none { get { return new GUIContent(""); } }
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; normal.textColor = other.normal.textColor; } }
		public string name { get; set; } = "";
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; } = true;
		public bool stretchWidth { get; set; }
		public bool stretchHeight { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public RectOffset margin { get; set; } = new RectOffset();
		public RectOffset padding { get; set; } = new RectOffset();
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public sealed class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		/// <summary>
		/// No GUI is drawn or read here: buttons always return false, and text fields and toggles
		/// hand back their input.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static string TextField(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}

	public static class Handheld
	{
		public static bool use32BitDisplayBuffer { get; set; } = true;
		public static void Vibrate() { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
		public static bool PlayFullScreenMovie(string path) { return false; }
	}

	public static class Caching
	{
		public static bool enabled { get; set; } = true;
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
		public static int GetQualityLevel() { return 0; }
		public static void SetQualityLevel(int index) { }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
		public static string[] names { get { return new[] { "Default" }; } }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : typeof(T) == typeof(AndroidJavaClass) ? (T)(object)new AndroidJavaClass("") : default(T); }
		public void Call(string methodName, params object[] args) { }
		/// <summary>
		/// No Java method is called: the result is a new empty AndroidJavaObject or
		/// AndroidJavaClass when T is one of those, otherwise default(T).
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(); }
		public T Get<T>(string fieldName) { return Blank<T>(); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return Blank<T>(); }
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
