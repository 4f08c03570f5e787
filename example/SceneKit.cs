// Helpers that the scene builders share: blank placeholder art registered with Resources, and
// objects with the screen elements the scripts read.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static Font font;

		// Blank art for every path the scripts load through Resources.
		static void RegisterArt()
		{
			font = new Font { name = "blank" };
			foreach (string path in new[] { "Textures/npc_lo", "Textures/npc_hi", "UI/Global/fallback" })
				Resources.Register(path, Blank(System.IO.Path.GetFileName(path)));
			foreach (string path in new[] { "Materials/npc_lo", "Materials/npc_hi" })
				Resources.Register(path, Material(System.IO.Path.GetFileName(path)));
		}

		public static Texture2D Blank(string name)
		{
			var tex = new Texture2D(2, 2);
			tex.name = name;
			return tex;
		}

		public static Font Font { get { return font; } }

		public static Material Material(string name)
		{
			return new Material { name = name };
		}

		public static GameObject Object(string name, Transform parent = null, Vector3 position = default(Vector3))
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent;
			go.transform.localPosition = position;
			return go;
		}

		// A text at x, y (screen fractions, bottom-left origin) drawn at depth z.
		public static GUIText Text(string name, string text, float x, float y, float z = 1f, Transform parent = null)
		{
			GUIText t = Object(name, parent, new Vector3(x, y, z)).AddComponent<GUIText>();
			t.text = text;
			t.font = font;
			t.anchor = TextAnchor.MiddleCenter;
			return t;
		}

		// A blank texture at x, y (screen fractions) with an inset of w by h pixels centred on it.
		public static GUITexture Texture(string name, float x, float y, float w, float h, float z = 0f, Transform parent = null)
		{
			GUITexture t = Object(name, parent, new Vector3(x, y, z)).AddComponent<GUITexture>();
			t.texture = Blank(name);
			t.pixelInset = new Rect(-w / 2f, -h / 2f, w, h);
			t.transform.localScale = Vector3.zero;
			return t;
		}

		public static AudioSource Audio(GameObject on, string clip, float length = 1f)
		{
			AudioSource source = on.AddComponent<AudioSource>();
			source.clip = AudioClip.Create(clip, length);
			return source;
		}
	}
}
