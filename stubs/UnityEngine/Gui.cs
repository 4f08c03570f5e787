// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, GUIUtility, Event). Nothing draws;
// each frame's controls are recorded with their rectangles, and ScreenReport lists what the screen holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, Repaint }

	public enum FocusType { Passive }

	public sealed class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }

		public EventType GetTypeForControl(int controlID) { return type; }
	}

	public static class GUIUtility
	{
		internal static int lastControlID;

		public static int hotControl { get; set; }

		public static int GetControlID(int hint, FocusType focus) { return ++lastControlID; }

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = pivotPoint;
			GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle)) * Matrix4x4.Translate(-pivot) * GUI.matrix;
		}
	}

	public static class GUI
	{
		public sealed class Control
		{
			public string Kind, Text;
			public Rect Rect;
			public bool Enabled;
			// The angle in degrees that GUI.matrix turned the control by.
			public float Angle;
		}

		static List<Control> building = new List<Control>();

		// The controls of the last completed frame, rectangles with a top-left origin.
		public static IReadOnlyList<Control> LastFrame { get; private set; } = new Control[0];

		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		internal static void BeginFrame() { building = new List<Control>(); }

		internal static void BeginScript()
		{
			color = backgroundColor = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			GUIUtility.lastControlID = 0;
			GUILayout.Reset();
			EventType type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : Input.GetMouseButtonUp(0) ? EventType.MouseUp : EventType.Repaint;
			Event.current = new Event { type = type, mousePosition = MousePosition };
		}

		internal static void EndFrame()
		{
			LastFrame = building;
			Event.current = null;
		}

		static Vector2 MousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		// Records a control; true when the mouse was released inside it this frame.
		internal static bool Record(string kind, string text, Rect position)
		{
			building.Add(new Control { Kind = kind, Text = text ?? string.Empty, Rect = position, Enabled = enabled, Angle = (float)Math.Atan2(matrix.m10, matrix.m00) * Mathf.Rad2Deg });
			return enabled && Input.GetMouseButtonUp(0) && position.Contains(MousePosition);
		}

		// Estimated size of a text: 0.55 of the font size per character of the longest line, 1.2 a line.
		internal static Vector2 TextSize(string text, float size)
		{
			string[] lines = Regex.Replace(text ?? string.Empty, "<[^>]*>", string.Empty).Split('\n');
			return new Vector2(lines.Max(l => l.Length) * size * 0.55f, lines.Length * size * 1.2f);
		}

		public static void Label(Rect position, string text) { Record("Label", text, position); }

		public static void Box(Rect position, string text) { Record("Box", text, position); }

		public static bool Button(Rect position, string text) { return Record("Button", text, position); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", image?.name, position); }

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int rows = Math.Max(1, (texts.Length + xCount - 1) / xCount);
			float w = position.width / xCount, h = position.height / rows;
			for (int i = 0; i < texts.Length; i++)
				if (Record("SelectionGrid", texts[i], new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h)))
					selected = i;
			return selected;
		}
	}

	public sealed class GUILayoutOption
	{
		internal readonly bool maxWidth;
		internal readonly float value;

		internal GUILayoutOption(bool maxWidth, float value)
		{
			this.maxWidth = maxWidth;
			this.value = value;
		}
	}

	// Simple stacking: an area starts at its rectangle's top-left, a vertical group puts each control
	// below the previous one, a horizontal group to its right.
	public static class GUILayout
	{
		sealed class Group
		{
			public float x, y, width, height, room;
			public bool horizontal;
		}

		static readonly Stack<Group> groups = new Stack<Group>();

		internal static void Reset()
		{
			groups.Clear();
			groups.Push(new Group { room = Screen.width });
		}

		static Rect Place(float width, float height)
		{
			Group g = groups.Peek();
			var r = g.horizontal ? new Rect(g.x + g.width, g.y, width, height) : new Rect(g.x, g.y + g.height, width, height);
			g.width = g.horizontal ? g.width + width : Math.Max(g.width, width);
			g.height = g.horizontal ? Math.Max(g.height, height) : g.height + height;
			return r;
		}

		static void Begin(bool horizontal)
		{
			Group g = groups.Peek();
			float x = g.horizontal ? g.x + g.width : g.x;
			groups.Push(new Group { x = x, y = g.horizontal ? g.y : g.y + g.height, room = g.room - (x - g.x), horizontal = horizontal });
		}

		static void End()
		{
			if (groups.Count < 2)
				return;
			Group g = groups.Pop();
			Place(g.width, g.height);
		}

		public static void BeginArea(Rect screenRect) { groups.Push(new Group { x = screenRect.x, y = screenRect.y, room = screenRect.width }); }

		public static void EndArea()
		{
			if (groups.Count > 1)
				groups.Pop();
		}

		public static void BeginVertical() { Begin(false); }

		public static void EndVertical() { End(); }

		public static void BeginHorizontal() { Begin(true); }

		public static void EndHorizontal() { End(); }

		// A text's estimated size (13 px font), its width capped by MaxWidth and by the room left, wrapping
		// into more lines when capped; MinHeight sets the least height.
		static Rect TextRect(string text, GUILayoutOption[] options)
		{
			Vector2 size = GUI.TextSize(text, 13f);
			Group g = groups.Peek();
			float width = Math.Min(size.x, g.room - (g.horizontal ? g.width : 0f));
			foreach (GUILayoutOption o in options.Where(o => o.maxWidth))
				width = Math.Min(width, o.value);
			width = Math.Max(width, 1f);
			float height = size.y * Math.Max(1f, Mathf.Ceil(size.x / width - 0.001f));
			foreach (GUILayoutOption o in options.Where(o => !o.maxWidth))
				height = Math.Max(height, o.value);
			return Place(width, height);
		}

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", text, TextRect(text, options)); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Record("Button", text, TextRect(text, options)); }

		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(true, maxWidth); }

		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(false, minHeight); }
	}

	// Lists what the screen holds, for the host's "show": screen elements back to front, uGUI texts and
	// the last frame's GUI controls, each with its rectangle in pixels from the top-left corner.
	public static class ScreenReport
	{
		static string Quote(string text) { return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\""; }

		static string Format(Rect r) { return "(" + Mathf.RoundToInt(r.x) + "," + Mathf.RoundToInt(r.y) + "," + Mathf.RoundToInt(r.width) + "," + Mathf.RoundToInt(r.height) + ")"; }

		// A screen element's rectangle with a top-left origin.
		public static Rect TopLeft(Rect r) { return new Rect(r.x, Screen.height - r.yMax, r.width, r.height); }

		public static IEnumerable<GUIElement> Elements()
		{
			return EngineHost.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<GUIElement>())
				.Where(e => e.enabled).OrderBy(e => e.transform.position.z);
		}

		public static IEnumerable<string> Lines()
		{
			var screen = new Rect(0f, 0f, Screen.width, Screen.height);
			foreach (GUIElement e in Elements().Where(e => screen.Overlaps(e.GetScreenRect())))
				yield return (e is GUIText t ? "text " + Quote(t.text) : "texture " + Quote(((GUITexture)e).texture?.name)) + " at " + Format(TopLeft(e.GetScreenRect()));
			foreach (UI.Text t in EngineHost.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UI.Text>()).Where(t => t.enabled))
				yield return "ui text " + Quote(t.text);
			foreach (GUI.Control c in GUI.LastFrame)
				yield return "gui " + c.Kind.ToLowerInvariant() + " " + Quote(c.Text) + " at " + Format(c.Rect) + (c.Enabled ? string.Empty : " disabled")
					+ (Mathf.Abs(c.Angle) < 0.05f ? string.Empty : " angle " + c.Angle.ToString("F1", System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
