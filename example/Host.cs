// The example host: plays the engine's part for the game's scripts. It sets the screen, the language and
// the data folder, builds the scenes in code (Scenes.cs), steps frames of 1/60 s and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Every setting here goes into the engine's static classes (EngineHost, Screen, Application,
	/// PlayerPrefs, Input), so a Host has no engine of its own: building a second one resets and
	/// reuses the same state as the first.
	/// </summary>
	public class Host
	{
		/// <summary>
		/// This keeps every line the engine prints, in order, including the answers of show, prefs
		/// and inspect. It is filled even when no output callback is given.
		/// </summary>
		public readonly List<string> Log = new List<string>();

		public Host(int width = 1280, int height = 720, SystemLanguage language = SystemLanguage.English, string dataPath = null, Action<string> output = null)
		{
			// The engine is reset before the output hook, the screen, the language and the scenes
			// below are installed, so that they land on fresh state.
			EngineHost.Reset();
			EngineHost.Output = line =>
			{
				Log.Add(line);
				output?.Invoke(line);
			};
			Screen.width = width;
			Screen.height = height;
			Application.systemLanguage = language;
			// With no dataPath, the folder is "parking-data" under the system temp folder.
			// CreateDirectory does nothing if the folder already exists, and the prefs are
			// reloaded only after the folder is set.
			Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "parking-data");
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Reload();
			// The scenes are registered last, once the language, the data folder and the prefs are
			// in place.
			Scenes.Register();
		}

		/// <summary>
		/// For "world_Elegant" the stored car becomes Array.IndexOf(Cars, "Elegant") + 1 = 2. A
		/// world name that is not in Cars gives -1 + 1 = 0. A stored "GsLC" key leaves LoadCar
		/// untouched.
		/// </summary>
		public void Start(string scene = null)
		{
			// A world started directly with no stored car plays its own car, as the menu would store it.
			if (scene != null && scene.StartsWith("world_") && !PlayerPrefs.HasKey("GsLC"))
				GlobalInit.GameState.LoadCar = Array.IndexOf(Scenes.Cars, scene.Substring(6)) + 1;
			// With no scene given, the first build-list entry plays. Scenes.Register adds
			// "loader_aml" first.
			EngineHost.LoadScene(scene ?? EngineHost.BuildList[0]);
		}

		/// <summary>
		/// Program's read loop, and the frame loops of Press and Drag, stop once this flag is true.
		/// </summary>
		public bool Quit { get { return EngineHost.QuitRequested; } }

		public void Wait(float seconds) { EngineHost.Run(seconds); }

		/// <summary>
		/// Parsing uses the invariant culture, so "0.5" reads the same on any locale. Bad text
		/// throws a FormatException, which Program reports.
		/// </summary>
		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		// Runs one typed command; the answer (for show, prefs and inspect) goes to the output.
		public void Command(string line)
		{
			// Only spaces separate words and empty entries are dropped, so repeated spaces make no
			// empty words. Trim still removes other whitespace at the ends.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return;
			// The words after the command are rejoined with single spaces, so "Mirrored   HUD"
			// becomes "Mirrored HUD" before it is matched.
			string rest = string.Join(" ", words.Skip(1));
			switch (words[0])
			{
				case "wait":
					// A missing number throws IndexOutOfRangeException, which Program reports as
					// an error.
					Wait(Number(words[1]));
					break;
				case "click":
					// A click is a press of 0 seconds: one Began frame, then the two frames of
					// Release.
					Press(Target(rest), 0f);
					break;
				case "press":
					// The last word is the duration and the words between form the target. For
					// example, "press Start 1.5" presses the "Start" element for 1.5 s.
					Press(Target(string.Join(" ", words.Skip(1).Take(words.Length - 2))), Number(words[words.Length - 1]));
					break;
				case "drag":
					int n = words.Length;
					// The last three words are dx, dy and seconds, and the rest is the target.
					// "drag car_next 100 0 0.5" starts on car_next, while "drag 640 360 100 0 0.5"
					// starts at a point.
					Drag(Target(string.Join(" ", words.Skip(1).Take(n - 4))), Number(words[n - 3]), Number(words[n - 2]), Number(words[n - 1]));
					break;
				case "key":
					Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					break;
				case "tilt":
					// Only x comes from the command; y and z are fixed at 0 and -1. One frame is
					// stepped so that the scripts see the value before the next command.
					Input.acceleration = new Vector3(Number(words[1]), 0f, -1f);
					EngineHost.Step();
					break;
				case "pause":
				case "resume":
					EngineHost.SetPause(words[0] == "pause");
					break;
				case "orientation":
					// The name is matched without regard to case. An unknown name throws
					// ArgumentException, which Program reports.
					Screen.orientation = (ScreenOrientation)Enum.Parse(typeof(ScreenOrientation), rest, true);
					break;
				case "show":
					Show();
					break;
				case "prefs":
					foreach (var pair in PlayerPrefs.All)
						EngineHost.Print(pair.Key + " = " + pair.Value.ToString(CultureInfo.InvariantCulture));
					break;
				case "inspect":
					Inspect(rest);
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					// An unknown command is printed rather than thrown, so it also lands in Log.
					EngineHost.Print("unknown command: " + words[0]);
					break;
			}
		}

		/// <summary>
		/// Prints the scene name, then each ScreenReport line, then the gizmo list. DrawAll is
		/// called before Gizmos.Drawn is listed.
		/// </summary>
		public void Show()
		{
			EngineHost.Print("scene " + EngineHost.LoadedScene);
			foreach (string item in ScreenReport.Lines())
				EngineHost.Print("  " + item);
			Gizmos.DrawAll();
			foreach (string drawn in Gizmos.Drawn)
				EngineHost.Print("  gizmo " + drawn);
		}

		// The centre of a target in screen pixels, bottom-left origin as the engine's input has it.
		public Vector2 Target(string target)
		{
			string[] parts = target.Split(' ');
			// Two numbers are a point given with y from the top, flipped to the bottom-left
			// origin. On a 720-pixel screen, "100 20" becomes (100, 700).
			if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
				&& float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
				return new Vector2(x, Screen.height - y);
			var screen = new Rect(0f, 0f, Screen.width, Screen.height);
			// A match is an element whose object name or GUIText text equals the target. OrderBy
			// on the overlap flag is stable and puts false before true, so LastOrDefault takes the
			// last match that is on screen, or else the last match of all. The fallback matches a
			// GUITexture by its texture's name, but only when it overlaps the screen.
			GUIElement element = ScreenReport.Elements().Where(e => e.name == target || e is GUIText t && t.text == target)
				.OrderBy(e => screen.Overlaps(e.GetScreenRect())).LastOrDefault()
				?? ScreenReport.Elements().LastOrDefault(e => e is GUITexture t && t.texture?.name == target && screen.Overlaps(e.GetScreenRect()));
			if (element != null)
				return element.GetScreenRect().center;
			// GUI controls from the last frame are matched by text, and the last one wins. Their
			// rects use a top-left origin, so a centre at y 100 on a 720-pixel screen gives y 620.
			// With no match at all, an ArgumentException is thrown.
			GUI.Control control = GUI.LastFrame.LastOrDefault(c => c.Text == target);
			if (control == null)
				throw new ArgumentException("nothing on screen is called '" + target + "'");
			return new Vector2(control.Rect.center.x, Screen.height - control.Rect.center.y);
		}

		static Touch MakeTouch(Vector2 position, Vector2 delta, TouchPhase phase)
		{
			// Every touch uses finger id 0, so the scripts always see the same single finger.
			return new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase };
		}

		// Holds the mouse (and one finger) on a point for a time, then lets go.
		public void Press(Vector2 at, float seconds)
		{
			Input.SetMouse(at, true);
			Input.SetTouches(MakeTouch(at, Vector2.zero, TouchPhase.Began));
			EngineHost.Step();
			Input.SetTouches(MakeTouch(at, Vector2.zero, TouchPhase.Stationary));
			// At 1/60 s a frame, 0.5 s gives 30 frames. The loop starts at 1 because the Began
			// frame above counts as the first, so the finger is held for 1 Began frame plus 29
			// Stationary frames before Release.
			int frames = Mathf.RoundToInt(seconds / EngineHost.FrameTime);
			for (int i = 1; i < frames && !Quit; i++)
				EngineHost.Step();
			Release(at);
		}

		/// <summary>
		/// Lets go in two frames: one with the mouse up and an Ended touch, then one with no
		/// touches at all.
		/// </summary>
		void Release(Vector2 at)
		{
			Input.SetMouse(at, false);
			Input.SetTouches(MakeTouch(at, Vector2.zero, TouchPhase.Ended));
			EngineHost.Step();
			Input.SetTouches();
			EngineHost.Step();
		}

		// Moves one finger (and the mouse) from a point by dx, dy pixels (dy down the screen) over a time.
		public void Drag(Vector2 from, float dx, float dy, float seconds)
		{
			// At least one move frame runs, so a 0-second drag still moves. dy is negated because
			// it counts down the screen. For example, dx 120, dy 60 over 0.1 s gives round(6) = 6
			// frames of (20, -10) each.
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / EngineHost.FrameTime));
			Vector2 step = new Vector2(dx, -dy) / frames;
			Vector2 at = from;
			Input.SetMouse(at, true);
			Input.SetTouches(MakeTouch(at, Vector2.zero, TouchPhase.Began));
			EngineHost.Step();
			for (int i = 0; i < frames && !Quit; i++)
			{
				at += step;
				Input.SetMouse(at, true);
				Input.SetTouches(MakeTouch(at, step, TouchPhase.Moved));
				EngineHost.Step();
			}
			// If Quit stops the loop early, the finger lifts at the point reached so far, not at
			// the end point.
			Release(at);
		}

		/// <summary>
		/// The key is held for exactly one frame and released on the next.
		/// </summary>
		public void Key(KeyCode key)
		{
			Input.SetKey(key, true);
			EngineHost.Step();
			Input.SetKey(key, false);
			EngineHost.Step();
		}

		public void Inspect(string name)
		{
			// When GameObject.Find returns null, the lookup falls back to a search of the scene's
			// objects by exact name.
			GameObject go = GameObject.Find(name) ?? EngineHost.SceneObjects().FirstOrDefault(g => g.name == name);
			if (go == null)
			{
				EngineHost.Print("no object '" + name + "'");
				return;
			}
			EngineHost.Print(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " at " + go.transform.position + " rotation " + go.transform.eulerAngles + " layer " + go.layer + " tag " + go.tag);
			foreach (Component c in go.GetComponents<Component>())
			{
				// A component counts as disabled when it is a Behaviour or a Renderer whose
				// enabled flag is off.
				bool disabled = c is Behaviour b && !b.enabled || c is Renderer r && !r.enabled;
				Color? color = c is GUIText text ? text.color : c is GUITexture texture ? texture.color : c is UnityEngine.UI.Graphic graphic ? graphic.color : (Color?)null;
				EngineHost.Print("  " + c.GetType().Name + (disabled ? " (disabled)" : "") + (c is Renderer renderer ? " material " + renderer.material?.name : "") + (color.HasValue ? " color " + color : ""));
				// Only public instance fields declared outside the engine's own assembly are
				// listed, and only those of primitive, string or enum type. Their values are
				// printed with the invariant culture.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.DeclaringType.Assembly != typeof(Component).Assembly && (f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType.IsEnum))
						EngineHost.Print("    " + f.Name + " = " + Convert.ToString(f.GetValue(c), CultureInfo.InvariantCulture));
			}
		}
	}
}
