// The policy screen ("policy") and the logo splash ("logo") with the debug overlays and the uGUI labels.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Disables the texture and gives it mid-grey with zero alpha, so it starts hidden. It
		/// returns the same texture, which lets each Policy assignment build and hide an element in
		/// one expression.
		/// </summary>
		static GUITexture Hidden(GUITexture t)
		{
			t.enabled = false;
			t.color = new Color(0.5f, 0.5f, 0.5f, 0f);
			return t;
		}

		/// <summary>
		/// Registers the panel texture and font under "UI/Policy/...", then builds the panel,
		/// header, scroll parts, two buttons and the text field, and hands each one to the
		/// PolicyController. Every element is built relative to the panel centre (x, y).
		/// </summary>
		static void Policy()
		{
			Resources.Register("UI/Policy/base", Blank("base"));
			Resources.Register("UI/Policy/text", new Font());
			string mode = GlobalInit.Setting.SizeMode();
			// k scales sizes and m is the inner margin, both chosen by size mode. "ld" gives 1 and
			// 16, "md" gives 1.6 and 26, and any other value gives 2.15 and 34.
			float k = mode == "ld" ? 1f : mode == "md" ? 1.6f : 2.15f, m = mode == "ld" ? 16 : mode == "md" ? 26 : 34;
			// The panel's pixel size is 560 x 280 scaled by k and rounded. With "md" that is w =
			// 896 and h = 448.
			float w = Mathf.Round(560 * k), h = Mathf.Round(280 * k), sw = Screen.width, sh = Screen.height, x = 0.5f, y = 0.55f;

			GameObject go = Object("policy");
			go.AddComponent<Camera>().tag = "MainCamera";
			PolicyController policy = go.AddComponent<PolicyController>();
			UiTextureBuilder panel = Texture("base", x, y, 0, 0).gameObject.AddComponent<UiTextureBuilder>();
			panel.Capable = UiTextureBuilder.Capabilities.CustomFromLd;
			panel.AnchorAt = UiTextureBuilder.Anchors.Center;
			panel.CustomPxSize = new Vector2(560, 280);
			panel.SubPath = "Policy";
			panel.TexName = "base";

			// This is the viewport height of a point half the header's 60 * k height below the top
			// edge. With k = 1 and sh = 720 it is about 0.958.
			float top = 1f - 30 * k / sh;
			policy.Header = Hidden(Texture("Header", 0.5f, top, sw, 60 * k));
			policy.Headline = Hidden(Texture("Privacy and terms", 0.5f, top, 320 * k, 40 * k, 1));
			// The scroll area is inset by m on every side of the panel.
			policy.ScrollBackground = Hidden(Texture("ScrollBackground", x, y, w - 2 * m, h - 2 * m, 1));
			policy.ScrollBar = Hidden(Texture("ScrollBar", x, y, 8 * k, h - 2 * m, 2));
			// The bucket hangs below its position from the top of the bar, so that it meets the bar's
			// foot at the lowest position the controller gives it (0.715 of the panel below its centre).
			float bucket = 0.285f * h - 2 * m;
			policy.ScrollBucket = Hidden(Texture("ScrollBucket", x, y, 12 * k, bucket, 3));
			// The left edge at -6 * k centres the 12 * k width on x. The top lands at h / 2 - m,
			// the scroll area's top edge. With k = 1, m = 16 and h = 280: bucket = 47.8, bottom =
			// 76.2, top = 124.
			policy.ScrollBucket.pixelInset = new Rect(-6 * k, h / 2 - m - bucket, 12 * k, bucket);
			policy.Agree = Hidden(Texture("Agree", x, y, 0, 0, 2));
			// Agree spans -120 * k to 0 and Info spans 0 to 120 * k, so the two meet at the panel
			// centre, side by side, just below it.
			policy.Agree.pixelInset = new Rect(-120 * k, -30 * k, 120 * k, 30 * k);
			policy.Info = Hidden(Texture("Info", x, y, 0, 0, 2));
			policy.Info.pixelInset = new Rect(0, -30 * k, 120 * k, 30 * k);

			// Placed at the scroll area's top-left corner in viewport units. With k = 1 and sw =
			// 1280, x - 264 / 1280 = 0.29375.
			GUIText text = Text("text", string.Empty, x - (w / 2 - m) / sw, y + (h / 2 - m) / sh, 3);
			text.anchor = TextAnchor.UpperLeft;
			// Hidden like the textures above: clear colour and disabled.
			text.color = Color.clear;
			text.enabled = false;
			UiTextBuilder font = text.gameObject.AddComponent<UiTextBuilder>();
			font.IsDynamicFont = true;
			font.AdoptToSize = UiTextBuilder.AdoptSizeMode.LdMdHd;
			font.SubPath = "Policy";
			font.FontName = "text";
			policy.txField = text;
		}

		static void Logo()
		{
			// The camera gets its own object, apart from "logo".
			Object("camera").AddComponent<Camera>().tag = "MainCamera";
			GameObject go = Object("logo");
			WsLogoController logo = go.AddComponent<WsLogoController>();
			logo.Audio = Audio(go, "logo", 2f);
			go.AddComponent<GetAudioData>();
			logo.GlowColA = new Color(1f, 0.8f, 0.3f, 0.5f);
			logo.GlowColB = new Color(1f, 0.8f, 0.3f, 0f);
			// Z orders 0 to 4 stack FxA, FxB, Glow and Icon, with both type lines on 4.
			logo.FxA = Texture("FxA", 0.5f, 0.6f, 400, 400);
			logo.FxB = Texture("FxB", 0.5f, 0.6f, 400, 400, 1);
			logo.Glow = Texture("Glow", 0.5f, 0.6f, 300, 300, 2);
			logo.Icon = Texture("Icon", 0.5f, 0.6f, 200, 200, 3);
			logo.TypeA = Texture("Games", 0.5f, 0.32f, 400, 60, 4);
			logo.TypeB = Texture("Parking", 0.5f, 0.24f, 300, 40, 4);
			logo.TypeA.gameObject.AddComponent<UiFade>().StartingOffset = 0.3f;
			logo.TypeB.gameObject.AddComponent<UiShwubble>().TravelDuration = 0.8f;

			// The button's position repeats the texture's 0.08, 0.9 and z 5.
			HudTexButton badge = Texture("badge", 0.08f, 0.9f, 48, 48, 5).gameObject.AddComponent<HudTexButton>();
			badge.texture = new HudTexButton.TextureProp { LD = Blank("badge_LD", 48, 48), HD = Blank("badge_HD", 96, 96) };
			badge.position = new HudTexButton.PositionProp { x = 0.08f, y = 0.9f, zOrder = 5 };
			badge.MirrorAblility = true;

			GameObject debug = Object("debug");
			debug.AddComponent<ShowRealFPS>();
			RotGuiTest spinner = debug.AddComponent<RotGuiTest>();
			spinner.ProgressIconLD = Blank("progress_LD", 64, 64);
			spinner.ProgressIconHD = Blank("progress_HD", 128, 128);
			ShowAllCollider gizmos = debug.AddComponent<ShowAllCollider>();
			gizmos.showBoxCollider = true;
			gizmos.BoxColliderColor = Color.green;
			// The only box collider this scene builds, 4 x 2 x 0.1, five units ahead.
			Object("frame", null, new Vector3(0f, 1f, 5f)).AddComponent<BoxCollider>().size = new Vector3(4f, 2f, 0.1f);

			// AddComponent returns the RectTransform, which is kept as the labels' parent.
			Transform canvas = Object("canvas").AddComponent<RectTransform>();
			Label("score", canvas, "0").gameObject.AddComponent<ScoreLabelUpdater>();
			Text name = Label("name", canvas, string.Empty);
			name.gameObject.AddComponent<ContentSizeFitter>();
			name.gameObject.AddComponent<NameLabelUpdater>().updateKeyboard = true;
			GameObject caret = Object("caret", canvas);
			caret.AddComponent<RectTransform>();
			caret.AddComponent<Image>();
			caret.AddComponent<TextCaret>();
		}

		/// <summary>
		/// Makes a child of parent with a RectTransform and a uGUI Text holding the initial text.
		/// </summary>
		static Text Label(string name, Transform parent, string text)
		{
			GameObject go = Object(name, parent);
			go.AddComponent<RectTransform>();
			Text t = go.AddComponent<Text>();
			t.text = text;
			return t;
		}
	}
}
