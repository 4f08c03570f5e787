// Stand-in for the Unity engine: time, input, screen, application, player preferences, logging,
// resources and layers, each fed by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float timeScaleValue = 1f;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime { get; set; } = EngineHost.FrameTime;

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = Mathf.Max(0f, value); }
		}

		internal static void Advance(float frame)
		{
			realtimeSinceStartup += frame;
			deltaTime = frame * timeScaleValue;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void OnLevelLoaded() { timeSinceLevelLoad = 0f; }

		internal static void Reset()
		{
			timeScaleValue = 1f;
			deltaTime = time = timeSinceLevelLoad = realtimeSinceStartup = 0f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextHeld = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3];
		static readonly bool[] buttonsBefore = new bool[3];
		static readonly bool[] nextButtons = new bool[3];
		static Vector3 nextMouse;
		static Touch[] nextTouches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }

		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && heldBefore.Contains(key); }

		/// <summary>
		/// Unity smooths its default axes, so keyboard values ramp toward -1 or 1; here they jump
		/// straight to -1, 0 or 1. An undefined axis name gives 0 here rather than the
		/// ArgumentException Unity throws.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical":
					return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
			}
			return 0f;
		}

		static float Axis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		#region Host side

		// The host sets the state that the next frame reads.
		public static void SetMouse(Vector2 position, bool pressed)
		{
			nextMouse = new Vector3(position.x, position.y, 0f);
			nextButtons[0] = pressed;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
				nextHeld.Add(key);
			else
				nextHeld.Remove(key);
		}

		public static void SetTouches(params Touch[] current) { nextTouches = current ?? new Touch[0]; }

		internal static void BeginFrame()
		{
			heldBefore.Clear();
			heldBefore.UnionWith(held);
			held.Clear();
			held.UnionWith(nextHeld);
			Array.Copy(buttons, buttonsBefore, 3);
			Array.Copy(nextButtons, buttons, 3);
			mousePosition = nextMouse;
			touches = nextTouches;
		}

		internal static void Reset()
		{
			held.Clear();
			heldBefore.Clear();
			nextHeld.Clear();
			Array.Clear(buttons, 0, 3);
			Array.Clear(buttonsBefore, 0, 3);
			Array.Clear(nextButtons, 0, 3);
			nextMouse = mousePosition = Vector3.zero;
			nextTouches = touches = new Touch[0];
			acceleration = new Vector3(0f, 0f, -1f);
		}

		#endregion
	}

	public enum ScreenOrientation { Unknown, Portrait, LandscapeLeft }

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;

		internal override bool KeepWaiting() { return !isDone; }
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-data");
		public static int loadedLevel { get { return EngineHost.SceneIndex(EngineHost.LoadedScene); } }

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }

		public static void LoadLevel(int index) { EngineHost.RequestLoad(EngineHost.SceneName(index) ?? "#" + index); }

		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoadAsync(name); }

		/// <summary>
		/// Only prints the address through the host, where Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Print("[open] " + url); }

		/// <summary>
		/// Only raises the host's quit flag and prints a note, where Unity ends the player and
		/// ignores the call in the editor.
		/// </summary>
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			EngineHost.Print("[quit]");
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		// A line a key: "i" (the one kind of value the game stores, an int), the escaped key and the value, tab-separated.
		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3 && parts[0] == "i")
								values[Uri.UnescapeDataString(parts[1])] = int.Parse(parts[2], CultureInfo.InvariantCulture);
						}
				}
				return values;
			}
		}

		// Forgets the cached values; the next read loads the file again, as a new start would.
		public static void Reload() { values = null; }

		public static IEnumerable<KeyValuePair<string, int>> All { get { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); } }

		/// <summary>
		/// Runs after every SetInt and after every DeleteKey that removes something, so each change
		/// reaches the file at once. Unity holds changes in memory until PlayerPrefs.Save or a
		/// normal quit.
		/// </summary>
		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => "i\t" + Uri.EscapeDataString(p.Key) + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			EngineHost.Print((type == LogType.Log ? "[log] " : type == LogType.Warning ? "[warning] " : "[error] ") + text);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		/// <summary>
		/// The context argument is ignored, and the exception's text goes out with the error
		/// prefix; Unity uses the context to point at the object in the editor.
		/// </summary>
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host registers what each path holds; paths it did not register load as null.
		public static void Register(string path, Object asset)
		{
			asset.name = Path.GetFileName(path);
			assets[path] = asset;
		}

		internal static void Clear() { assets.Clear(); }

		public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>
		/// Returns an already finished operation and frees nothing, unlike Unity, which unloads
		/// unreferenced assets over the following frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public struct LayerMask
	{
		static Dictionary<string, int> layers;

		// The layer names come from the project's own settings file, TagManager.txt (index and name a line).
		static Dictionary<string, int> Layers
		{
			get
			{
				if (layers == null)
				{
					layers = new Dictionary<string, int>();
					string file = Path.Combine(AppContext.BaseDirectory, "TagManager.txt");
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
							if (parts.Length == 2 && int.TryParse(parts[0], out int index))
								layers[parts[1].Trim()] = index;
						}
				}
				return layers;
			}
		}

		public static int NameToLayer(string layerName) { return Layers.TryGetValue(layerName, out int index) ? index : -1; }
	}

	public static class QualitySettings
	{
		// Nothing is drawn, so the level changes nothing.
		public static void SetQualityLevel(int index) { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
}
