// Plain stand-in for the Unity engine: application, debug log, screen, input, device info, player prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Mimics part of Unity's static engine API in plain .NET: application paths and level loading,
	/// logging, screen, input, device info, saved preferences and layer masks. Files live under one
	/// data root folder, and most device queries answer fixed values.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	static class RuntimeSetup
	{
		// Unity's Mono runtime carries the code-page encodings (zip entry names use IBM437); .NET registers them on demand.
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}
	}

	public static class Application
	{
		static string Root
		{
			get
			{
				var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-data") : env;
			}
		}
		/// <summary>
		/// Folders sit under GAME_DATA_PATH or the temp folder and are created on every read. Unity
		/// instead uses fixed platform folders.
		/// </summary>
		static string Dir(string name) { var d = Path.Combine(Root, name); Directory.CreateDirectory(d); return d; }

		public static string persistentDataPath { get { return Dir("persistent"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static string dataPath { get { return Dir("data"); } }
		public static string streamingAssetsPath { get { return Dir("streaming"); } }
		/// <summary>
		/// Platform, language, reachability and version are fixed values here. Unity reports the
		/// real running device.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isLoadingLevel { get { return World.LoadPending; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.0.0"; } }
		public static string bundleIdentifier { get { return "game.client"; } }
		public static string productName { get { return "game"; } }
		public static string companyName { get { return ""; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static bool HasProLicense() { return false; }
		public static string loadedLevelName { get { return World.LoadedLevelName; } }
		public static int loadedLevel { get { return World.LoadedLevel; } }
		public static int levelCount { get { return 0; } }

		public static void LoadLevel(string name) { World.QueueLoad(name, false, false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return World.QueueLoad(levelName, false, true); }
		public static void LoadLevelAdditive(string name) { World.QueueLoad(name, true, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return World.QueueLoad(levelName, true, true); }

		internal static bool s_quit;
		/// <summary>
		/// This only logs and sets s_quit, so the process keeps running. In Unity, Quit closes the
		/// player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); s_quit = true; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void CaptureScreenshot(string filename) { }
		public static void ExternalCall(string functionName, params object[] args) { }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static void RegisterLogCallback(LogCallback handler) { s_legacy = handler; }
		static LogCallback s_legacy;
		internal static void RaiseLog(string message, string stack, LogType type)
		{
			logMessageReceived?.Invoke(message, stack, type);
			s_legacy?.Invoke(message, stack, type);
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static bool developerConsoleVisible { get; set; }
		static void Write(LogType type, string text)
		{
			string prefix = type == LogType.Error ? "Error: " : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : type == LogType.Assert ? "Assert: " : "";
			// Console output folds line breaks into " | ", and listeners always get an empty stack
			// trace. Unity passes the caller's stack trace.
			Console.Out.WriteLine(prefix + (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", " | "));
			Application.RaiseLog(text, "", type);
		}
		static string Str(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Write(LogType.Log, Str(message)); }
		public static void Log(object message, Object context) { Write(LogType.Log, Str(message)); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message)); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, Str(message)); }
		public static void LogError(object message, Object context) { Write(LogType.Error, Str(message)); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message)); }
		public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		static int s_w = 1136, s_h = 640;
		public static int width { get { return s_w; } }
		public static int height { get { return s_h; } }
		public static float dpi { get { return 326f; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = s_w, height = s_h, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		/// <summary>
		/// The change takes effect at once here. Unity applies a resolution change after the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { s_w = width; s_h = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Always reports no input: no touches, keys, buttons or mouse, and zero axes and acceleration.
	/// Unity reads the device.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static string inputString { get { return ""; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetButton(string name) { return false; }
		public static bool GetButtonDown(string name) { return false; }
		public static bool GetButtonUp(string name) { return false; }
		public static float GetAxis(string name) { return 0f; }
		public static float GetAxisRaw(string name) { return 0f; }
		public static void ResetInputAxes() { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2, Menu = 319
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				// The identifier is a random GUID stored in a file on first read. It changes
				// whenever that file or the data root changes, whereas Unity derives it from the
				// device.
				var path = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path).Trim();
			}
		}
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static bool supportsRenderTextures { get { return false; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_data;
		static string s_loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Data
		{
			get
			{
				var file = FilePath;
				if (s_data != null && s_loadedFrom == file) return s_data;
				s_data = new Dictionary<string, object>();
				s_loadedFrom = file;
				if (File.Exists(FilePath))
				{
					try
					{
						var raw = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
						foreach (var kv in raw)
						{
							var t = kv.Value.GetProperty("t").GetString();
							var v = kv.Value.GetProperty("v");
							s_data[kv.Key] = t == "i" ? (object)v.GetInt32() : t == "f" ? (object)v.GetSingle() : v.GetString();
						}
					}
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable file: " + e.Message); }
				}
				return s_data;
			}
		}

		public static void Save()
		{
			var o = new Dictionary<string, Dictionary<string, object>>();
			foreach (var kv in Data)
				o[kv.Key] = new Dictionary<string, object> { { "t", kv.Value is int ? "i" : kv.Value is float ? "f" : "s" }, { "v", kv.Value } };
			var file = s_loadedFrom ?? FilePath;
			var tmp = file + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(o), new UTF8Encoding(false));
			File.Move(tmp, file, true);
		}
		/// <summary>
		/// Every change is written to disk straight away here. Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object v) { Data[key] = v; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
		static readonly string[] s_names = BuildNames();
		static string[] BuildNames()
		{
			var n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			return n;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? (s_names[layer] ?? "") : ""; }
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < 32; i++) if (s_names[i] == layerName) return i;
			// An unknown name is given the first free slot from 8 up and keeps it. Unity returns
			// -1 for a layer name that is not defined.
			for (int i = 8; i < 32; i++) if (s_names[i] == null) { s_names[i] = layerName; return i; }
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}
}
