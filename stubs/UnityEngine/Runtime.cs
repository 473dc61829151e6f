// Stand-in for Unity's runtime services (Time, Debug, Application, Input, Screen, PlayerPrefs,
// Resources, the inspector attributes): plain own code with only the members the scripts call.
// Settings: GAME_DATA_DIR (persistentDataPath), GAME_PLATFORM (a RuntimePlatform name).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Returns deltaTime unchanged, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		/// <summary>
		/// Fixed at 0.02 and read-only in this stub, unlike Unity, where fixedDeltaTime can be set.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad => time - s_levelLoadTime;
		public static int frameCount { get; private set; }
		static float s_levelLoadTime;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void LevelLoaded() => s_levelLoadTime = time;
		internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; s_levelLoadTime = 0; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogException(Exception e) => Write(LogType.Exception, e);
		public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float duration = 0) { }

		static void Write(LogType type, object message)
		{
			string text = message?.ToString() ?? "Null";
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Error ? "Error: " : "Exception: ";
			Console.Out.WriteLine(prefix + text);
			Application.RaiseLog(text, type);
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Passes an empty stack trace, unlike Unity, which gives the stack trace of the logged
		/// message.
		/// </summary>
		internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

		/// <summary>
		/// Falls back to Android when GAME_PLATFORM is unset or names no member, unlike Unity,
		/// which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform =>
			Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
		/// <summary>
		/// Only logs and sets a flag for the host, unlike Unity, which closes the application.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>
	/// The device's input: the host and the tests set the state for the next frame (Press,
	/// MoveTo, Release, PressKey); the scripts read it through Unity's members.
	/// </summary>
	public static class Input
	{
		static bool s_down, s_wasDown, s_pressRequested, s_releaseRequested;
		static Vector3 s_position, s_lastPosition;
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_lastKeys = new HashSet<KeyCode>(), s_keyRequests = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keyReleases = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition => s_position;

		public static void Press(Vector2 position) { s_pressRequested = true; s_position = position; }
		public static void MoveTo(Vector2 position) { s_position = position; }
		public static void Release() { s_releaseRequested = true; }
		public static void PressKey(KeyCode key) { s_keyRequests.Add(key); }
		public static void ReleaseKey(KeyCode key) { s_keyReleases.Add(key); }

		internal static void BeginFrame()
		{
			if (s_pressRequested) { s_down = true; s_pressRequested = false; }
			else if (s_releaseRequested) { s_down = false; s_releaseRequested = false; }
			foreach (KeyCode k in s_keyRequests) s_keys.Add(k);
			s_keyRequests.Clear();
			foreach (KeyCode k in s_keyReleases) s_keys.Remove(k);
			s_keyReleases.Clear();
		}

		internal static void EndFrame()
		{
			s_wasDown = s_down;
			s_lastPosition = s_position;
			s_lastKeys.Clear();
			foreach (KeyCode k in s_keys) s_lastKeys.Add(k);
		}

		internal static void Reset()
		{
			s_down = s_wasDown = s_pressRequested = s_releaseRequested = false;
			s_keys.Clear(); s_lastKeys.Clear(); s_keyRequests.Clear(); s_keyReleases.Clear();
		}

		/// <summary>
		/// Only button 0 exists in this stub; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && s_down;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_down && !s_wasDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && !s_down && s_wasDown;
		public static bool GetKey(KeyCode key) => s_keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key) && !s_lastKeys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !s_keys.Contains(key) && s_lastKeys.Contains(key);
		/// <summary>
		/// Gives 0 for every axis name, unlike Unity, which reads the configured axis and throws
		/// for an undefined one.
		/// </summary>
		public static float GetAxis(string axis) => 0f;

		public static int touchCount => s_down || s_wasDown ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch { position = s_position, deltaPosition = s_position - s_lastPosition };
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values, unlike Unity, which reports the actual display's size and density.
		/// </summary>
		public static int width { get; } = 1080;
		public static int height { get; } = 1920;
		public static float dpi { get; } = 160f;
	}

	/// <summary>
	/// Kept in a dictionary, loaded from and saved to PlayerPrefs.txt under persistentDataPath
	/// (one key, type and value a line, tab separated).
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string value = string.Join("\t", p.Skip(2)).Replace("\\n", "\n");
						s_values[p[0]] = p[1] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
							: p[1] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
					}
				return s_values;
			}
		}

		/// <summary>Forgets the values in memory, so that the next read loads the file again.</summary>
		public static void Unload() => s_values = null;

		/// <summary>
		/// Writes a text file under persistentDataPath, unlike Unity, which uses each platform's
		/// own store such as the registry or a plist.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" +
				(kv.Value is int i ? "int\t" + i.ToString(CultureInfo.InvariantCulture)
				: kv.Value is float f ? "float\t" + f.ToString("R", CultureInfo.InvariantCulture)
				: "string\t" + ((string)kv.Value).Replace("\n", "\\n"))));
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value ?? "";
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	}

	/// <summary>Looks up the objects that the host registered under a Resources path.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, List<Object>> s_assets = new Dictionary<string, List<Object>>();

		/// <summary>Stand-in only: the host registers an asset under a path.</summary>
		public static void Register(string path, Object asset)
		{
			if (!s_assets.TryGetValue(path, out List<Object> list)) s_assets[path] = list = new List<Object>();
			list.Add(asset);
		}

		public static Object Load(string path) => s_assets.TryGetValue(path, out List<Object> l) ? l.FirstOrDefault() : null;
		public static T Load<T>(string path) where T : Object => s_assets.TryGetValue(path, out List<Object> l) ? l.OfType<T>().FirstOrDefault() : null;
		public static T[] LoadAll<T>(string path) where T : Object => s_assets.TryGetValue(path, out List<Object> l) ? l.OfType<T>().ToArray() : new T[0];
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// Header, Range and Tooltip drop their arguments, unlike Unity, which keeps them in public
	/// fields for the inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	/// <summary>Also put on methods by the scripts, so it is allowed there.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type[] Types;
		public RequireComponent(Type type) { Types = new[] { type }; }
		public RequireComponent(Type type, Type type2) { Types = new[] { type, type2 }; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
		public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
	}
}
