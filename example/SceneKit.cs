// Helpers that the scene builders share: blank placeholder art registered with Resources, and
// objects with the screen elements the scripts read.
using UnityEngine;
using Side = MenuTextButton.ShwubbleProps.Side;
using Anchor = HudElement.PositionProp.Anchor;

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

		public static Texture2D Blank(string name, int width = 2, int height = 2)
		{
			var tex = new Texture2D(width, height);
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

		public static MeshRenderer Mesh(string name, Transform parent, Vector3 at, string material)
		{
			MeshRenderer mesh = Object(name, parent, at).AddComponent<MeshRenderer>();
			mesh.material = Material(material);
			return mesh;
		}

		// A caption that flies in from a side; further captions are its alternatives (switch values).
		public static MenuTextButton Button(string name, float x, float y, Side side, params string[] captions)
		{
			MenuTextButton b = Text(name, captions[0], x, y).gameObject.AddComponent<MenuTextButton>();
			b.caption = new MenuTextButton.CaptionProps { alts = System.Array.ConvertAll(captions, c => new MenuTextButton.CaptionProps.Alts { English = c, German = "", French = "", Russian = "" }) };
			b.Position = new MenuTextButton.PositionProp { x = x, y = y };
			b.fonts = new MenuTextButton.FontProps { FontLD = Font, FontMD = Font, FontHD = Font };
			b.shwubbleParameter = new MenuTextButton.ShwubbleProps { fromToSide = side, DriveSpeed = 4f, DistanceInPercent = 1f };
			return b;
		}

		// A texture of w by h pixels that slides in from outsideFactor away, with a caption when text is set.
		public static HudElement Hud(string name, float x, float y, float w, float h, Anchor anchor, float outside, bool text)
		{
			GUITexture t = Texture(name, x, y, w, h);
			HudElement e = t.gameObject.AddComponent<HudElement>();
			e.texture = new HudElement.TextureProp { mode = HudElement.TextureProp.Modes.UseCustomSizes, LD = (Texture2D)t.texture, HD = (Texture2D)t.texture, CustomLdSizeInPx = new Vector2(w, h), CustomHdSizeInPx = new Vector2(w, h) * 2.15f };
			e.position = new HudElement.PositionProp { anchor = anchor, x = x, y = y, outsideFactor = outside, blendMode = outside > 0f ? HudElement.PositionProp.BlendMode.DefaultOutside : HudElement.PositionProp.BlendMode.None };
			e.enableAttachedText = text;
			e.attachedText = new HudElement.AttachedProp { anchor = TextAnchor.MiddleCenter, FontLD = Font, FontHD = Font };
			return e;
		}

		public static AudioSource Audio(GameObject on, string clip, float length = 1f)
		{
			AudioSource source = on.AddComponent<AudioSource>();
			source.clip = AudioClip.Create(clip, length);
			return source;
		}
	}
}
