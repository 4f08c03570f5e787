// The main menu: MainMenuController on the camera with its pages of flying captions, the five cars of
// the selection on one turntable, the six mission buttons, and the quality notice of a first start.
using UnityEngine;
using Side = MenuTextButton.ShwubbleProps.Side;
using Anchor = HudElement.PositionProp.Anchor;

namespace Example
{
	public static partial class Scenes
	{
		static void MainMenu()
		{
			// The notice is registered under "Prefabs/notice_quality" before any menu object is
			// made, so a Resources lookup of that path finds it.
			Resources.Register("Prefabs/notice_quality", EngineHost.Asset(QualityNotice));
			// The camera starts at (0, 4, -12), the same point as entry 0's menu_view below.
			GameObject cam = Object("camera", null, new Vector3(0f, 4f, -12f));
			cam.AddComponent<Camera>().tag = "MainCamera";
			MainMenuController menu = cam.AddComponent<MainMenuController>();
			menu.MenuOutTime = 0.3f;
			menu.BlendInOffset = 0.05f;
			menu.lac = Settings.Get("stats");
			// The menu music is a 120-second clip set to loop.
			menu.Music = Audio(cam, "menu_music", 120f);
			menu.Music.loop = true;
			menu.camTarget = Object("camera_target").transform;
			// The main buttons stand at x 0.5, from y 0.62 down to 0.32 in steps of 0.1, flying in
			// from alternating sides. The "rate" element is stored in the Fakkebuk field.
			menu.mainMenu = new MainMenuController.MainMenuProps
			{
				Start = Button("start", 0.5f, 0.62f, Side.Left, "Start"),
				Options = Button("options", 0.5f, 0.52f, Side.Right, "Options"),
				Credits = Button("credits", 0.5f, 0.42f, Side.Left, "Credits"),
				Exit = Button("exit", 0.5f, 0.32f, Side.Right, "Exit"),
				Version = Text("version", "", 0.95f, 0.04f),
				More = Hud("more", 0.02f, 0.03f, 120, 120, Anchor.BottomLeft, 0.3f, false).guiTexture,
				Fakkebuk = Hud("rate", 0.98f, 0.03f, 120, 120, Anchor.BottomRight, 0.3f, false).guiTexture
			};
			// The order of the alternatives follows the array, so "Off" is alternative 0 and "On"
			// is alternative 1.
			string[] onOff = { "Off", "On" };
			// Labels stand at x 0.38 and their switches at 0.62, in rows from y 0.82 down to 0.32.
			// Quality offers four alternatives and controls three.
			menu.optionMenu = new MainMenuController.OptionsMenuProps
			{
				SoundFx = Button("sound", 0.38f, 0.82f, Side.Left, "Sound"),
				SoundFxSwitch = Button("sound_switch", 0.62f, 0.82f, Side.Right, onOff),
				MusicMenu = Button("music", 0.38f, 0.72f, Side.Left, "Music"),
				MusicMenuSwitch = Button("music_switch", 0.62f, 0.72f, Side.Right, onOff),
				Quality = Button("quality", 0.38f, 0.62f, Side.Left, "Quality"),
				QualitySwitch = Button("quality_switch", 0.62f, 0.62f, Side.Right, "Low", "Medium", "High", "Ultra"),
				InputType = Button("input", 0.38f, 0.52f, Side.Left, "Controls"),
				InputTypeSwitch = Button("input_switch", 0.62f, 0.52f, Side.Right, "Wheel", "Tilt", "Arrows"),
				MirrorHud = Button("mirror", 0.38f, 0.42f, Side.Left, "Mirrored HUD"),
				MirrorHudSwitch = Button("mirror_switch", 0.62f, 0.42f, Side.Right, onOff),
				AutoRev = Button("auto_reverse", 0.38f, 0.32f, Side.Left, "Automatic reverse"),
				AutoRevSwitch = Button("auto_reverse_switch", 0.62f, 0.32f, Side.Right, onOff),
				SetControlSize = Button("control_sizes", 0.5f, 0.2f, Side.Bottom, "Control sizes"),
				Back = Button("options_back", 0.5f, 0.08f, Side.Bottom, "Back")
			};
			SetupControlSizes sizes = Object("control_preview").AddComponent<SetupControlSizes>();
			sizes.ButtonScaleButtons = SizeButton("button_size", 0.6f);
			sizes.ButtonScaleWheel = SizeButton("wheel_size", 0.4f);
			// The gas, brake and reverse previews have an inset of zero size.
			sizes.Gas = Texture("gas", 0.92f, 0.2f, 0, 0);
			sizes.Brake = Texture("brake", 0.78f, 0.2f, 0, 0);
			sizes.Reverse = Texture("reverse", 0.78f, 0.45f, 0, 0);
			sizes.Wheel = new SetupControlSizes.EmulatedSteerWheel { texture = Blank("wheel") };
			menu.controlMenu = new MainMenuController.ControlSizeMenuProps { Node = sizes, Back = Button("sizes_back", 0.5f, 0.08f, Side.Bottom, "Back") };
			menu.creditsMenu = new MainMenuController.CreditsMenuProps
			{
				header = Button("credits_title", 0.5f, 0.8f, Side.Top, "Credits"),
				stHeader = Button("credits_made_by", 0.5f, 0.6f, Side.Left, "Made by"),
				stNames = Button("credits_team", 0.5f, 0.5f, Side.Right, "The Car Parking team"),
				names = Button("credits_thanks", 0.5f, 0.4f, Side.Right, "Thanks for playing"),
				back = Button("credits_back", 0.5f, 0.08f, Side.Bottom, "Back"),
				logoA = Texture("logo_a", 0.3f, 0.25f, 100, 50),
				logoB = Texture("logo_b", 0.5f, 0.25f, 100, 50),
				logoC = Texture("logo_c", 0.7f, 0.25f, 100, 50)
			};
			menu.carSelectionMenu = new MainMenuController.SelectionMenuProps
			{
				carName = Button("car_name", 0.5f, 0.88f, Side.Top, "Car"),
				next = Button("car_next", 0.85f, 0.5f, Side.Right, "Next"),
				previous = Button("car_previous", 0.15f, 0.5f, Side.Left, "Previous"),
				start = Button("car_start", 0.5f, 0.2f, Side.Bottom, "Start", "Locked "),
				back = Button("car_back", 0.5f, 0.08f, Side.Bottom, "Back"),
				rankBase = Hud("car_stars", 0.5f, 0.78f, 160, 40, Anchor.Center, 1f, true)
			};
			// The underlay has an outside of 0, so Hud gives it no blend mode. The star elements
			// have an outside of 1, which gives them DefaultOutside and an attached caption.
			menu.difficultyMenu = new MainMenuController.DifficultyMenuProps
			{
				title = Button("difficulty", 0.5f, 0.8f, Side.Top, "Difficulty"),
				easy = Button("easy", 0.35f, 0.5f, Side.Left, "Easy"),
				normal = Button("normal", 0.65f, 0.5f, Side.Right, "Normal"),
				back = Button("difficulty_back", 0.5f, 0.08f, Side.Bottom, "Back"),
				underlay = Hud("difficulty_underlay", 0.5f, 0.5f, 700, 400, Anchor.Center, 0f, false),
				rankEasy = Hud("easy_stars", 0.35f, 0.4f, 160, 40, Anchor.Center, 1f, true),
				rankNormal = Hud("normal_stars", 0.65f, 0.4f, 160, 40, Anchor.Center, 1f, true)
			};
			// The six slots form two rows of three, at x 0.3, 0.5 and 0.7 and at y 0.65 and 0.35.
			// mButtonA must be built first because Mission("a") creates the medal textures that
			// every slot shares, and the initializer runs in written order.
			menu.MissionMenu = new MainMenuController.MissionMenuProps
			{
				overlay = Blank("overlay"),
				name = Button("missions", 0.5f, 0.88f, Side.Top, "Missions"),
				previous = Button("missions_previous", 0.15f, 0.08f, Side.Left, "Previous"),
				next = Button("missions_next", 0.85f, 0.08f, Side.Right, "Next"),
				back = Button("missions_back", 0.5f, 0.08f, Side.Bottom, "Back"),
				mButtonA = Mission("a", 0.3f, 0.65f),
				mButtonB = Mission("b", 0.5f, 0.65f),
				mButtonC = Mission("c", 0.7f, 0.65f),
				mButtonD = Mission("d", 0.3f, 0.35f),
				mButtonE = Mission("e", 0.5f, 0.35f),
				mButtonF = Mission("f", 0.7f, 0.35f)
			};
			// Entry 0 is the menu view; the cars share one turntable, one store point and one view.
			menu.entry = new MainMenuController.EntryProps[Cars.Length + 1];
			// The view and target are fixed points at (0, 4, -12) and (0, 1, 0).
			menu.entry[0] = new MainMenuController.EntryProps { CamPos = Object("menu_view", null, new Vector3(0f, 4f, -12f)).transform, TarPos = Object("menu_target", null, new Vector3(0f, 1f, 0f)).transform };
			// Every car waits in the garage at z 100 and shares the turntable at y 0.5 and one
			// view.
			Transform spawn = Object("turntable", null, new Vector3(0f, 0.5f, 0f)).transform, store = Object("garage", null, new Vector3(0f, 0f, 100f)).transform;
			Transform view = Object("car_view", null, new Vector3(3f, 2f, -6f)).transform, target = Object("car_target", null, new Vector3(0f, 0.5f, 0f)).transform;
			// Entry i holds Cars[i - 1], the same +1 offset that Host.Start uses when it sets
			// LoadCar from a world name.
			for (int i = 1; i <= Cars.Length; i++)
			{
				GameObject car = Object(Cars[i - 1], null, store.position);
				// Each part is a child of the car with its own MeshRenderer.
				Renderer Part(string part) { return Object(part, car.transform).AddComponent<MeshRenderer>(); }
				var e = menu.entry[i] = new MainMenuController.EntryProps
				{
					visual = car, rigidbody = car.AddComponent<Rigidbody>(), spawnPoint = spawn, storePoint = store, CamPos = view, TarPos = target,
					rBody = Part("body"), rLights = Part("lights"), rShadow = Part("shadow"), rWheels = new[] { Part("wheel_fl"), Part("wheel_fr"), Part("wheel_rl"), Part("wheel_rr") },
					BodyTex = Blank(car.name + "_body"), AlphaTex = Blank(car.name + "_alpha"), WheelTex = Blank(car.name + "_wheel")
				};
				// The shadow transform is the one that belongs to the shadow part's renderer.
				e.shadow = e.rShadow.transform;
			}
			// All five cars share these materials, while each car has its own blank textures.
			menu.CarMat = new MainMenuController.CarMaterials { Body = Material("car_body"), Lights = Material("car_lights"), Shadow = Material("car_shadow"), Wheel = Material("car_wheel"), Hidden = Material("hidden") };
			MenuServers(menu);
		}

		// A size button of the control-size page: its texture and the step shown on it.
		static SetupControlSizes.EmulatedUiButton SizeButton(string name, float y)
		{
			// The value text sits on the 360 by 90 texture at depth 2, above the texture's depth
			// 0.
			return new SetupControlSizes.EmulatedUiButton { Graphic = Texture(name, 0.5f, y, 360, 90), Message = Text(name + "_value", "", 0.5f, y, 2f) };
		}

		/// <summary>
		/// These textures are shared by every mission button and are set only by the call for slot
		/// "a".
		/// </summary>
		static Texture2D medal, medalOff, gold, goldOff, perfect;

		// A mission button: the mission's number, its glow and the bronze, silver, gold and perfect medals.
		static ComplexButton Mission(string slot, float x, float y)
		{
			if (slot == "a")
			{
				medal = Blank("medal");
				medalOff = Blank("medal_off");
				gold = Blank("gold");
				goldOff = Blank("gold_off");
				perfect = Blank("perfect");
			}
			GameObject go = Object("slot_" + slot, null, new Vector3(x, y, 2f));
			// Each medal is a 40 by 40 child placed at dx and 0.08 below the slot, at depth 3.
			// Bronze, silver and gold each get two 0.3 s clips, "ld_rank_" and "hd_rank_" plus the
			// kind, while perfect gets none and shares silver's spot.
			GUITexture Medal(string kind, float dx)
			{
				GUITexture m = Texture(kind + "_" + slot, dx, -0.08f, 40, 40, 3f, go.transform);
				if (kind != "perfect")
				{
					Animation a = m.gameObject.AddComponent<Animation>();
					foreach (string q in new[] { "ld_rank_", "hd_rank_" })
						a.AddClip(AnimationClip.Create(q + kind, 0.3f), q + kind);
				}
				return m;
			}
			ComplexButton b = go.AddComponent<ComplexButton>();
			// The mission number is drawn at the slot's centre. The glow is a zero-size texture
			// with a glow size of 215 by 215 pixels.
			b.count = new ComplexButton.Count
			{
				element = Text("mission_" + slot, "", 0f, 0f, 2f, go.transform), caption = "", fontLD = Font, fontHD = Font,
				colorEnabled = Color.white, colorDisabled = Color.gray, glow = Texture("glow_" + slot, 0f, 0f, 0, 0, 1f, go.transform),
				glowSizeInPx = new Vector2(215f, 215f), glowRecolor = Color.gray
			};
			b.rank = new ComplexButton.Ranking
			{
				elements = new[] { Medal("bronze", -0.04f), Medal("silver", 0f), Medal("gold", 0.04f), Medal("perfect", 0f) },
				baseGraphics = new ComplexButton.Ranking.BaseGraphic { graphicLD = medal, graphicHD = medal, disabledLD = medalOff, disabledHD = medalOff },
				goldGraphics = new ComplexButton.Ranking.GoldGraphic { graphicLD = gold, graphicHD = gold, disabledLD = goldOff, disabledHD = goldOff },
				superGraphics = new ComplexButton.Ranking.SuperGraphic { graphicLD = perfect, graphicHD = perfect }
			};
			return b;
		}

		// The notice a first start shows: a tap after a second takes it away.
		static GameObject QualityNotice()
		{
			// The notice is 640 by 320 pixels at depth 10. Its custom sizes are 0.75× for LD (480
			// by 240), 1× for MD and 1.35× for HD (864 by 432).
			GUITexture t = Texture("notice_quality", 0.5f, 0.5f, 640, 320, 10f);
			HudTexButton b = t.gameObject.AddComponent<HudTexButton>();
			Vector2 size = new Vector2(640f, 320f);
			b.texture = new HudTexButton.TextureProp { mode = HudTexButton.TextureProp.Modes.UseCustomSizes, LD = (Texture2D)t.texture, HD = (Texture2D)t.texture, CustomLdSizeInPx = size * 0.75f, CustomMdSizeInPx = size, CustomHdSizeInPx = size * 1.35f };
			b.position = new HudTexButton.PositionProp { x = 0.5f, y = 0.5f, zOrder = 10 };
			// The mirrored position keeps only default values.
			b.mirrorPos = new HudTexButton.PositionProp();
			t.gameObject.AddComponent<ClickThruTip>();
			// The text is a child at local (0, 0), on the notice's own position.
			Text("notice_text", "If the game runs slowly, choose a lower quality in the options.\nTap to continue.", 0f, 0f, 1f, t.transform);
			return t.gameObject;
		}
	}
}
