// Plain stand-in for the Unity engine: resources, asset bundles and blank art assets (textures, clips, shaders...).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly MethodInfo s_load1 = Array.Find(typeof(Resources).GetMethods(), m => m.Name == "Load" && !m.IsGenericMethodDefinition && m.GetParameters().Length == 1);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Object Load(string path) { return Load(path, CallerCast(new StackFrame(1, false)) ?? typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Where Unity returns null for a path with no asset, this stub makes a blank object named
		/// after the file. It keeps that object per type and path and makes a new one once it is
		/// destroyed. It gives null only for a type it cannot construct.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			var t = systemTypeInstance ?? typeof(GameObject);
			if (t == typeof(Object)) t = typeof(GameObject);
			string key = t.FullName + ":" + path;
			if (s_cache.TryGetValue(key, out var hit) && hit) return hit;
			var o = Placeholder(path, t);
			s_cache[key] = o;
			return o;
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(GameObject)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { m_asset = Load(path, type), m_done = true }; }
		/// <summary>
		/// These are always empty here, unlike Unity, which returns every asset found under the
		/// path.
		/// </summary>
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static Object[] LoadAll(string path, Type systemTypeInstance) { return new Object[0]; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static Object LoadAssetAtPath(string assetPath, Type type) { return Load(assetPath, type); }
		public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return (T)Load(assetPath, typeof(T)); }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var l = new List<Object>();
			foreach (var g in World.All.ToArray())
			{
				if (g.m_destroyed) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				foreach (var c in g.m_comps) if (type.IsInstanceOfType(c)) l.Add(c);
			}
			var a = (Object[])Array.CreateInstance(type, l.Count);
			l.CopyTo(a);
			return a;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o); }

		internal static Object Placeholder(string path, Type t)
		{
			string name = Path.GetFileNameWithoutExtension(path ?? "");
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				var g = new GameObject(name) { m_asset = true, m_placeholder = true };
				// A prefab named after a behaviour of the game carries it, as a scene object does.
				var main = World.FindType(name, typeof(MonoBehaviour));
				if (main != null) g.AddComponent(main);
				if (t == typeof(GameObject)) return g;
				return g.GetComponent(t);
			}
			if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
			if (t == typeof(TextAsset)) return new TextAsset("") { name = name };
			if (t.IsAbstract || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			var o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		internal static Type CallerCast(StackFrame frame, MethodInfo target = null)
		{
			try
			{
				var m = frame.GetMethod();
				var il = m?.GetMethodBody()?.GetILAsByteArray();
				if (il == null) return null;
				int offset = frame.GetILOffset();
				var calls = new List<int>();
				for (int i = 0; i + 5 <= il.Length; i++)
				{
					if (il[i] != 0x28 && il[i] != 0x6F) continue;
					int tok = BitConverter.ToInt32(il, i + 1);
					try { if (m.Module.ResolveMethod(tok) == (target ?? s_load1)) calls.Add(i); } catch { }
				}
				if (calls.Count == 0) return null;
				int at = calls[calls.Count - 1];
				foreach (var c in calls) if (offset >= 0 && c >= offset) { at = c; break; }
				int n = at + 5;
				if (n + 5 <= il.Length && (il[n] == 0x75 || il[n] == 0x74))
				{
					var t = m.Module.ResolveType(BitConverter.ToInt32(il, n + 1), m.DeclaringType?.GetGenericArguments(), m.IsGenericMethod ? m.GetGenericArguments() : null);
					if (typeof(Object).IsAssignableFrom(t)) return t;
				}
			}
			catch { }
			return null;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
		public Object[] allAssets { get { return m_asset == null ? new Object[0] : new[] { m_asset }; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_bundle;
		public AssetBundle assetBundle { get { return m_bundle; } }
	}

	public sealed class AssetBundle : Object
	{
		readonly byte[] m_data;
		readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();
		internal AssetBundle(byte[] data, string source) { m_data = data ?? new byte[0]; name = Path.GetFileName(source ?? ""); }
		public Object mainAsset { get { return Load(name, typeof(GameObject)); } }
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path), path) : null; }
		public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(binary, ""); }
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(binary, ""); }
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { m_bundle = new AssetBundle(binary, ""), m_done = true }; }
		/// <summary>
		/// Every name counts as present in this stub, and the bundle's bytes are never read. In
		/// Unity, only the bundle's own assets count.
		/// </summary>
		public bool Contains(string name) { return true; }
		static readonly MethodInfo s_load1 = Array.Find(typeof(AssetBundle).GetMethods(), m => m.Name == "Load" && !m.IsGenericMethodDefinition && m.GetParameters().Length == 1);
		// Untyped, the asset is of the type the caller casts it to (as Resources.Load), else a GameObject.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Object Load(string name) { return Load(name, Resources.CallerCast(new StackFrame(1, false), s_load1) ?? typeof(GameObject)); }
		public Object Load(string name, Type type)
		{
			string key = type.FullName + ":" + name;
			if (!m_loaded.TryGetValue(key, out var o) || !o) m_loaded[key] = o = Resources.Placeholder(name, type);
			return o;
		}
		public T Load<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }
		public Object LoadAsset(string name) { return Load(name, typeof(GameObject)); }
		public Object LoadAsset(string name, Type type) { return Load(name, type); }
		public T LoadAsset<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { m_asset = Load(name, type), m_done = true }; }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return LoadAsync(name, type); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAsync(name, typeof(T)); }
		/// <summary>
		/// No asset or name is ever listed from a bundle here, while Unity lists what the bundle
		/// holds.
		/// </summary>
		public Object[] LoadAll() { return new Object[0]; }
		public Object[] LoadAll(Type type) { return new Object[0]; }
		public Object[] LoadAllAssets() { return new Object[0]; }
		public string[] GetAllAssetNames() { return new string[0]; }
		/// <summary>
		/// This stub only marks the bundle destroyed and ignores the flag. In Unity, true also
		/// destroys the objects loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public class Texture : Object
	{
		internal int m_w, m_h;
		public virtual int width { get { return m_w; } set { m_w = value; } }
		public virtual int height { get { return m_h; } set { m_h = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color32[] m_px;
		public TextureFormat format { get; private set; }
		public int mipmapCount { get { return 1; } }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_w = Math.Max(0, width); m_h = Math.Max(0, height); this.format = format;
			m_px = new Color32[m_w * m_h];
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.white)); return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.black)); return t; } }
		static Color[] Fill(int n, Color c) { var a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }
		public Color GetPixel(int x, int y) { return m_w == 0 || m_h == 0 ? Color.clear : (Color)m_px[Mathf.Clamp(y, 0, m_h - 1) * m_w + Mathf.Clamp(x, 0, m_w - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_w && y < m_h) m_px[y * m_w + x] = c; }
		public Color[] GetPixels() { var a = new Color[m_px.Length]; for (int i = 0; i < a.Length; i++) a[i] = m_px[i]; return a; }
		public Color32[] GetPixels32() { return (Color32[])m_px.Clone(); }
		public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < m_px.Length; i++) m_px[i] = colors[i]; }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < m_px.Length; i++) m_px[i] = colors[i]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { m_w = width; m_h = height; m_px = new Color32[width * height]; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
		/// <summary>
		/// Nothing is copied here, while Unity reads pixels from the active render target into the
		/// texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		/// <summary>
		/// Only the width and height are taken from the image header, and every pixel stays blank,
		/// where Unity decodes the pixels. Data this stub cannot read leaves an 8 by 8 blank
		/// texture and returns false.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				Resize(ReadInt32BigEndian(data, 16), ReadInt32BigEndian(data, 20));
				return true;
			}
			for (int i = 2; i + 9 < data.Length && data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8; )
			{
				if (data[i] != 0xFF) break;
				int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xC2) { Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]); return true; }
				i += 2 + len;
			}
			Resize(8, 8);
			return false;
		}
		static int ReadInt32BigEndian(byte[] data, int offset) { return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3]; }
		/// <summary>
		/// No image is encoded in this stub: each encoder returns an empty array, where Unity
		/// returns the encoded file.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		public byte[] EncodeToJPG() { return new byte[0]; }
		public byte[] EncodeToJPG(int quality) { return new byte[0]; }
		public void Compress(bool highQuality) { }
	}

	public sealed class RenderTexture : Texture
	{
		internal RenderTexture() : this(256, 256, 0) { }
		public RenderTexture(int width, int height, int depth) { m_w = width; m_h = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
		public void DiscardContents() { }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
		public bool isSupported { get { return true; } }
		public int maximumLOD { get; set; }
		public static void SetGlobalColor(string propertyName, Color color) { }
		public static void SetGlobalFloat(string propertyName, float value) { }
		public static void SetGlobalTexture(string propertyName, Texture tex) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		internal Material() : this(new Shader()) { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; name = source.name; }
		public Material(string contents) { shader = new Shader(); }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public string[] shaderKeywords { get; set; } = new string[0];
		public int passCount { get { return 1; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string n, T d) { return m_props.TryGetValue(n, out var v) && v is T t ? t : d; }
		/// <summary>
		/// This is true only for a property already set on this material, whereas Unity asks the
		/// shader whether it declares the property.
		/// </summary>
		public bool HasProperty(string name) { return m_props.ContainsKey(name); }
		public void SetColor(string name, Color c) { m_props[name] = c; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float v) { m_props[name] = v; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int v) { m_props[name] = v; }
		public int GetInt(string name) { return Get(name, 0); }
		public void SetVector(string name, Vector4 v) { m_props[name] = v; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture t) { m_props[name] = t; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 v) { m_props[name + "_ST_O"] = v; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_O", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 v) { m_props[name + "_ST_S"] = v; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST_S", Vector2.one); }
		public void SetMatrix(string name, Matrix4x4 m) { m_props[name] = m; }
		/// <summary>
		/// Keywords are ignored here, so shaderKeywords never changes, as it would in Unity.
		/// </summary>
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (var kv in mat.m_props) m_props[kv.Key] = kv.Value; }
		public bool SetPass(int pass) { return true; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public Vector2 pivot { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		/// <summary>
		/// Here fontSize is fixed at 16 and HasCharacter always answers true, whatever the font
		/// actually holds in Unity.
		/// </summary>
		public int fontSize { get { return 16; } }
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public static event Action<Font> textureRebuilt;
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public int[] triangles { get; set; } = new int[0];
		public int subMeshCount { get; set; } = 1;
		public int vertexCount { get { return vertices.Length; } }
		public Bounds bounds { get; set; }
		/// <summary>
		/// Unity drops all vertex data on Clear, but this stub leaves uv2 and tangents as they
		/// were.
		/// </summary>
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0]; }
		public void Clear(bool keepVertexLayout) { Clear(); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
		public int[] GetTriangles(int submesh) { return triangles; }
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { triangles = indices; }
		public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
		public void SetColors(List<Color> c) { colors = c.ToArray(); }
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else uv2 = uvs.ToArray(); }
		public void SetTriangles(List<int> tris, int submesh) { triangles = tris.ToArray(); }
	}

	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public class AudioClip : Object
	{
		/// <summary>
		/// These are fixed values: a clip here is always empty, with no length or samples, whatever
		/// audio it would hold in Unity.
		/// </summary>
		public float length { get { return 0f; } }
		public int samples { get { return 0; } }
		public int channels { get { return 1; } }
		public int frequency { get { return 44100; } }
		public bool isReadyToPlay { get { return true; } }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> m_over = new Dictionary<string, AnimationClip>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name] { get { m_over.TryGetValue(name, out var c); return c; } set { m_over[name] = value; } }
		public AnimationClip this[AnimationClip clip] { get { return this[clip.name]; } set { this[clip.name] = value; } }
	}


	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		public Bounds localBounds { get; set; }
		public AnimationEvent[] events { get { return m_events.ToArray(); } set { m_events.Clear(); if (value != null) m_events.AddRange(value); } }
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve != null && curve.length > 0) length = Mathf.Max(length, curve[curve.length - 1].time);
		}
		public void ClearCurves() { }
		public void EnsureQuaternionContinuity() { }
		public void SampleAnimation(GameObject go, float time) { }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public int tangentMode;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; tangentMode = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
	}

	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> m_keys = new List<Keyframe>();
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { if (keys != null) { m_keys.AddRange(keys); Sort(); } }
		void Sort() { m_keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		public Keyframe[] keys { get { return m_keys.ToArray(); } set { m_keys.Clear(); if (value != null) m_keys.AddRange(value); Sort(); } }
		public int length { get { return m_keys.Count; } }
		public Keyframe this[int index] { get { return m_keys[index]; } }
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		/// <summary>
		/// A second key at the same time as an existing one is kept here, while Unity refuses it
		/// and returns -1.
		/// </summary>
		public int AddKey(Keyframe key) { m_keys.Add(key); Sort(); return m_keys.IndexOf(key); }
		public int MoveKey(int index, Keyframe key) { m_keys[index] = key; Sort(); return m_keys.IndexOf(key); }
		public void RemoveKey(int index) { m_keys.RemoveAt(index); }
		public void SmoothTangents(int index, float weight) { }
		/// <summary>
		/// Times outside the keys clamp to the first or last value, so preWrapMode and postWrapMode
		/// are ignored here, unlike Unity. Inside the keys, each span is a cubic Hermite curve
		/// between its two keys' values and tangents.
		/// </summary>
		public float Evaluate(float time)
		{
			if (m_keys.Count == 0) return 0f;
			if (time <= m_keys[0].time) return m_keys[0].value;
			var last = m_keys[m_keys.Count - 1];
			if (time >= last.time) return last.value;
			for (int i = 0; i < m_keys.Count - 1; i++)
			{
				var a = m_keys[i]; var b = m_keys[i + 1];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
				return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
			}
			return last.value;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
