// The five worlds, one a car: "_logic" with LevelController and a mission group for every easy and normal
// mission of the car in GlobalInit.CarStates, the zones straight ahead of the start, an obstacle and
// barriers further on, the HUD, the start counter, the dialogs and the car rig that LevelController
// instantiates. Placeholder art, English captions.
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Hands the car name to Worlds.Build.
		/// </summary>
		static void World(string car) { Worlds.Build(car); }
	}

	/// <summary>
	/// Lays one car's level out along the z axis: zones, obstacle, barriers and ground. It then
	/// wires the HUD, dialogs, rank display and car rig into a LevelController.
	/// </summary>
	public static class Worlds
	{
		// Parking spots: where "press throttle 1.5" then "press brake 1.5" stops the car from the start,
		// and how far each further such run takes it. Drive-through zones, the obstacle and the barriers lie
		// on the same line.
		public const float FirstStop = 8.7f, NextStop = 8.9f;
		/// <summary>
		/// Drive zone id reads DriveThru[id - 1], so a drive mission has at most three zones.
		/// Barriers gives the z of the three barrier boxes, beyond the obstacle at 50.
		/// </summary>
		public static readonly float[] DriveThru = { 10f, 20f, 30f }, Barriers = { 60f, 62f, 110f };
		public const float Obstacle = 50f;

		/// <summary>
		/// Tagged "SoundFx" with playOnAwake off, so it sounds only when started. A null parent
		/// leaves it at the scene root.
		/// </summary>
		static AudioSource Sound(string name, Transform parent = null, bool loop = false)
		{
			GameObject go = Scenes.Object(name, parent);
			go.tag = "SoundFx";
			AudioSource source = Scenes.Audio(go, name);
			source.playOnAwake = false;
			source.loop = loop;
			return source;
		}

		/// <summary>
		/// Scenes.Button places the caption, and the given z then overrides its zOrder.
		/// </summary>
		static MenuTextButton Caption(string name, string text, float x, float y, int z, MenuTextButton.ShwubbleProps.Side side = MenuTextButton.ShwubbleProps.Side.Left)
		{
			MenuTextButton button = Scenes.Button(name, x, y, side, text);
			button.Position.zOrder = z;
			return button;
		}

		/// <summary>
		/// "outside" picks blend mode DefaultOutside, otherwise None. The other Scenes.Hud
		/// arguments are the same for every HUD element.
		/// </summary>
		static HudElement Hud(string name, float x, float y, HudElement.PositionProp.Anchor anchor, bool outside, float w, float h)
		{
			HudElement hud = Scenes.Hud(name, x, y, w, h, anchor, 1f, true);
			hud.position.blendMode = outside ? HudElement.PositionProp.BlendMode.DefaultOutside : HudElement.PositionProp.BlendMode.None;
			return hud;
		}

		/// <summary>
		/// Gives the zone a MeshRenderer with the "zone" material, plus a child decal at its origin
		/// carrying a one-second "decal_clear" clip. The decal is returned so its transform becomes
		/// the zone controller's element.
		/// </summary>
		static GameObject Decal(Transform zone)
		{
			zone.gameObject.AddComponent<MeshRenderer>().material = Scenes.Material("zone");
			GameObject decal = Scenes.Mesh("decal", zone, Vector3.zero, "decal").gameObject;
			decal.AddComponent<Animation>().clip = AnimationClip.Create("decal_clear", 1f);
			return decal;
		}

		/// <summary>
		/// The car state is read first because its condition arrays set the mission counts. The rig
		/// comes last, after the dialogs and rank display.
		/// </summary>
		public static void Build(string car)
		{
			// First throws InvalidOperationException when no CarState has this name.
			CarState state = GlobalInit.CarStates.First(c => c.Name == car);
			LevelController level = Scenes.Object("_logic").AddComponent<LevelController>();
			level.lga = Settings.Get("stats");
			level.sectorTimer = new LevelController.SectorTimer();
			Scenes.Object("_startPos");
			Scenes.Object("_tempTarget");
			GameObject env = Scenes.Object("audio_env");
			env.tag = "SoundFx";
			env.AddComponent<AudioEnvironment>().clips = new[] { AudioClip.Create("zoneComplete", 1f) };
			// RequireComponent on AudioEnvironment has already added this AudioSource, so
			// GetComponent finds it.
			env.GetComponent<AudioSource>().playOnAwake = false;

			// These four textures and the eight wait frames are shared by every zone of every
			// mission.
			Texture2D here = Scenes.Blank("zone_here"), next = Scenes.Blank("zone_next"), wrong = Scenes.Blank("zone_wrong"), clear = Scenes.Blank("zone_clear");
			Texture2D[] wait = Enumerable.Range(1, 8).Select(i => Scenes.Blank("zone_wait_" + i)).ToArray();
			// Makes a "missions_<kind>" parent with count inactive children named kind_1 upwards,
			// then fills each child with zones by its 0-based index i.
			GameObject[] Groups(string kind, int count)
			{
				GameObject top = Scenes.Object("missions_" + kind);
				var groups = new GameObject[count];
				for (int i = 0; i < count; i++)
				{
					GameObject group = groups[i] = Scenes.Object(kind + "_" + (i + 1), top.transform);
					group.SetActive(false);
					// Missions 1, 4, 7 ...: one parking zone; 2, 5, 8 ...: three in a row; 3, 6, 9 ...: three
					// drive-through zones, the first starting the sector timer and the last stopping it.
					int zones = i % 3 == 0 ? 1 : 3;
					// With i % 3 == 1, mission 5 (i = 4) gets three parking zones, at z 8.7, 17.6
					// and 26.5.
					for (int id = 1; id <= zones; id++)
					{
						if (i % 3 == 2)
						{
							// Zones 1 to 3 sit at z 10, 20 and 30.
							GameObject zone = Scenes.Object("drive_zone_" + id, group.transform, new Vector3(0f, 0f, DriveThru[id - 1]));
							var drive = zone.AddComponent<DriveThruZone>();
							drive.id = id;
							// Zone 1 starts the sector timer, and the last zone (id 3) stops it.
							drive.canEnableSectorTime = id == 1;
							drive.canDisableSectorTime = id == zones;
							drive.parkZoneDecal = new DriveThruZone.ParkZoneDecal { element = Decal(zone.transform).transform, texHere = here, texNext = next, texWrong = wrong, texClear = clear };
						}
						else
						{
							// z = 8.7 + (id - 1) * 8.9, which gives 8.7, 17.6 and 26.5.
							GameObject zone = Scenes.Object("parking_zone_" + id, group.transform, new Vector3(0f, 0f, FirstStop + (id - 1) * NextStop));
							var park = zone.AddComponent<ParkingZoneController>();
							park.id = id;
							park.clearingTime = 3f;
							// The test points are 1.5 ahead of and behind the zone centre,
							// matching the rig's point_frontal and point_rear offsets.
							park.test_front = Scenes.Object("test_front", zone.transform, new Vector3(0f, 0f, 1.5f)).transform;
							park.test_rear = Scenes.Object("test_rear", zone.transform, new Vector3(0f, 0f, -1.5f)).transform;
							// Blank is called again for texTurn and texMatch on each parking zone.
							// The other textures are the shared ones.
							park.parkZoneDecal = new ParkingZoneController.ParkZoneDecal { element = Decal(zone.transform).transform, texHere = here, texNext = next, texWrong = wrong, texTurn = Scenes.Blank("zone_turn"), texMatch = Scenes.Blank("zone_match"), texClear = clear, texWait = wait };
						}
					}
				}
				// The groups are in mission order: index i is mission i + 1.
				return groups;
			}
			level.Missions = new LevelController.MissionProps();
			// Both condition arrays must have at least one entry, because index 0 of each result
			// is read next.
			GameObject[] easy = Groups("easy", state.MissionEasyConditions.Length), normal = Groups("normal", state.MissionConditions.Length);
			// The group's parent is the "missions_<kind>" object made in Groups.
			level.Missions.topEasyGroup = easy[0].transform.parent.gameObject;
			level.Missions.topNormalGroup = normal[0].transform.parent.gameObject;
			// One entry per group, named "Easy 1", "Easy 2" and so on in group order.
			level.Missions.Easy = easy.Select((g, i) => new LevelController.MissionProps.EasyProp { Name = "Easy " + (i + 1), Group = g }).ToArray();
			level.Missions.Normal = normal.Select((g, i) => new LevelController.MissionProps.NormalProp { Name = "Normal " + (i + 1), Group = g }).ToArray();

			GameObject obstacle = Scenes.Object("obstacle", null, new Vector3(0f, 0f, Obstacle));
			obstacle.layer = LayerMask.NameToLayer("obstacle");
			obstacle.AddComponent<Rigidbody>();
			obstacle.AddComponent<BoxCollider>();
			var hit = obstacle.AddComponent<ObstacleController>();
			hit.TerminateTimeInSec = 3;
			hit.liftForce = 5f;
			GameObject warning = Scenes.Object("warning", obstacle.transform, Vector3.up * 2f);
			Animation warn = warning.AddComponent<Animation>();
			foreach (string clip in new[] { "warning_decal_on", "warning_decal_off", "warning_decal_idle" })
				warn.AddClip(AnimationClip.Create(clip, 0.5f), clip);
			hit.effects = new ObstacleController.Fx { warning = warning.transform };
			// Each barrier is a 12 x 2 x 1 box, at z 60, 62 and 110.
			foreach (float z in Barriers)
				Scenes.Object("barrier", null, new Vector3(0f, 0f, z)).AddComponent<BoxCollider>().size = new Vector3(12f, 2f, 1f);
			// The ground, its top below the car's box and its edge 5 m right of the driving line.
			GameObject ground = Scenes.Object("ground", null, new Vector3(-495f, -1.5f, 0f));
			// The box spans x from -995 to 5 and z from -1000 to 1000, covering every zone. Its
			// top is at y = -1.
			ground.layer = LayerMask.NameToLayer("ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 1f, 2000f);

			// Lives and zones sit at the top left, sector time at the top centre and the reason in
			// the middle. Only the last two blend outside.
			level.outHUD = new LevelController.OutHUD
			{
				Lifes = Hud("hud_lifes", 0.02f, 0.97f, HudElement.PositionProp.Anchor.TopLeft, false, 120f, 50f),
				Zones = Hud("hud_zones", 0.14f, 0.97f, HudElement.PositionProp.Anchor.TopLeft, false, 120f, 50f),
				SectorTime = Hud("hud_sector_time", 0.5f, 0.97f, HudElement.PositionProp.Anchor.TopCenter, true, 240f, 50f),
				Reason = Hud("hud_reason", 0.5f, 0.33f, HudElement.PositionProp.Anchor.Center, true, 600f, 100f)
			};
			// The lives element carries the mistake sound.
			level.outHUD.Lifes.attachedSound = Sound("audio_mistake");
			GUIText time = Scenes.Text("time", string.Empty, 0.02f, 0.86f);
			time.anchor = TextAnchor.UpperLeft;
			time.gameObject.AddComponent<ShowTime>();
			// The array keeps the order cover, 3, 2, 1. The cover sits at (0, 0) and the digits at
			// the centre, all at z 10.
			level.StartCounter = new[] { "counter_cover", "counter_3", "counter_2", "counter_1" }.Select((n, i) => Scenes.Texture(n, i == 0 ? 0f : 0.5f, i == 0 ? 0f : 0.5f, 245f, 165f, 10f)).ToArray();
			level.btnPause = Scenes.Texture("btn_pause", 0.96f, 0.93f, 64f, 64f, 2f);
			// At z 21 the loading caption is the highest element built here.
			level.simLoad = Caption("loading", "Loading", 0.5f, 0.5f, 21);
			level.simLoad.ShowForPlacing = true;
			// The overlay sits at z 4, under the captions at 6.
			level.PauseDialog = new LevelController.PauseDialogProps
			{
				Overlay = Scenes.Texture("pause_overlay", 0f, 0f, 0f, 0f, 4f),
				Head = Caption("pause_head", "Pause", 0.5f, 0.7f, 6),
				Continue = Caption("pause_continue", "Continue", 0.5f, 0.55f, 6),
				Restart = Caption("pause_restart", "Restart", 0.5f, 0.45f, 6),
				Exit = Caption("pause_exit", "Exit", 0.5f, 0.35f, 6)
			};
			level.FinishFailed = new LevelController.FinishFailedProps
			{
				Overlay = Scenes.Texture("failed_overlay", 0f, 0f, 0f, 0f, 3f),
				Head = Caption("failed_head", "Level failed", 0.5f, 0.7f, 6, MenuTextButton.ShwubbleProps.Side.Top),
				Restart = Caption("failed_restart", "Restart", 0.4f, 0.5f, 6),
				Exit = Caption("failed_exit", "Exit", 0.6f, 0.5f, 6, MenuTextButton.ShwubbleProps.Side.Right),
				Audio = Sound("audio_failed")
			};
			level.FinishVictory = new LevelController.FinishVictoryProps
			{
				Overlay = Scenes.Texture("victory_overlay", 0f, 0f, 0f, 0f, 3f),
				Head = Caption("victory_head", "Level complete", 0.5f, 0.8f, 6, MenuTextButton.ShwubbleProps.Side.Top),
				Restart = Caption("victory_restart", "Restart", 0.3f, 0.15f, 6),
				Next = Caption("victory_next", "Next", 0.5f, 0.15f, 6, MenuTextButton.ShwubbleProps.Side.Bottom),
				Exit = Caption("victory_exit", "Exit", 0.7f, 0.15f, 6, MenuTextButton.ShwubbleProps.Side.Right),
				Audio = Sound("audio_victory"),
				rankControl = Rank()
			};
			// Seven phrases, each used as both its key and its English text. The other languages
			// are empty.
			level.multiLangStrings = new[]
			{
				"Sector time is up", "Zone cleared", "Sector time missed", "No lives left", "Lives lost", "Over the gold time", "Two wheels off the ground too long"
			}.Select(s => new LevelController.multiLangString { usingName = s, English = s, German = "", French = "", Russian = "" }).ToArray();
			// The rig is assigned before Dressing.Add runs, so Dressing receives a level that
			// already has its car.
			level.Car = Rig(car);
			Dressing.Add(car, level);
		}

		/// <summary>
		/// Builds the rank display. Each texture fills both its LD and HD fields.
		/// </summary>
		static RankControl Rank()
		{
			RankControl rank = Scenes.Object("rank").AddComponent<RankControl>();
			Texture2D star = Scenes.Blank("star", 128, 128), perfect = Scenes.Blank("perfect", 256, 128), unlock = Scenes.Blank("unlock_next_car", 512, 128);
			rank.StarLD = rank.StarHD = star;
			rank.PerfectLD = rank.PerfectHD = perfect;
			rank.PerfectFx = Scenes.Blank("perfect_fx", 64, 64);
			rank.UnlockCarLD = rank.UnlockCarHD = unlock;
			// Makes a child of rank at z 8 with a one-second default clip named after the part,
			// plus any given 0.6-second clips.
			GUITexture Part(string name, float x, float y, params string[] clips)
			{
				GUITexture tex = Scenes.Texture(name, x, y, 0f, 0f, 8f, rank.transform);
				Animation anim = tex.gameObject.AddComponent<Animation>();
				anim.clip = AnimationClip.Create(name, 1f);
				foreach (string clip in clips)
					anim.AddClip(AnimationClip.Create(clip, 0.6f), clip);
				return tex;
			}
			// All three stars share these four clip names.
			string[] stars = { "rank_star_in_ld", "rank_star_in_hd", "rank_star_idle_ld", "rank_star_idle_hd" };
			rank.StarA = Part("star_a", 0.4f, 0.5f, stars);
			rank.StarB = Part("star_b", 0.5f, 0.5f, stars);
			rank.StarC = Part("star_c", 0.6f, 0.5f, stars);
			rank.Perfect = Part("perfect", 0.5f, 0.68f);
			rank.PerfectEffect = Part("perfect_fx", 0.5f, 0.5f);
			// PerfectEffect shows the PerfectFx texture. The other parts keep the texture that
			// Scenes.Texture gives them.
			rank.PerfectEffect.texture = rank.PerfectFx;
			rank.UnlockCar = Part("unlock_car", 0.5f, 0f);
			rank.AudioStar = Sound("audio_star");
			rank.AudioPerfect = Sound("audio_perfect");
			return rank;
		}

		// The player's rig: "Car" that drives, the camera that follows it, the touch controls and the
		// speed display.
		static GameObject Rig(string car)
		{
			return EngineHost.Asset(() =>
			{
				GameObject rig = Scenes.Object(car);
				// The 4.2-long box reaches 2.1 each way, so the front and rear points at ±1.5 lie
				// inside it.
				GameObject body = Scenes.Object("Car", rig.transform);
				body.layer = LayerMask.NameToLayer("chassie");
				body.AddComponent<Rigidbody>().mass = 1200f;
				body.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.4f, 4.2f);
				body.AddComponent<CarDynamics>();
				var control = body.AddComponent<MobileCarController>();
				var sound = body.AddComponent<CarSoundController>();
				var behavior = body.AddComponent<CarBehavior>();
				Transform shell = Scenes.Object("Body", body.transform).transform;
				Scenes.Object("point_frontal", body.transform, new Vector3(0f, 0f, 1.5f));
				Scenes.Object("point_rear", body.transform, new Vector3(0f, 0f, -1.5f));
				Scenes.Object("camTarget", body.transform, Vector3.up);

				// The camera sits 3 up and 6 behind the rig origin and is tagged MainCamera.
				GameObject view = Scenes.Object("camera", rig.transform, new Vector3(0f, 3f, -6f));
				view.tag = "MainCamera";
				view.AddComponent<Camera>();
				var cam = view.AddComponent<CameraController>();
				cam.topViewTarget = body.transform;

				// Uses one texture for LD and HD, with custom sizes scaled by 1, 1.6 and 2.15. For
				// 112 that is 112, 179.2 and 240.8.
				MobileCarController.TouchButton Touch(string name, float x, float y, float size, bool mirror)
				{
					GUITexture tex = Scenes.Texture(name, x, y, size, size, 2f, rig.transform);
					var button = tex.gameObject.AddComponent<HudTexButton>();
					button.texture = new HudTexButton.TextureProp { mode = HudTexButton.TextureProp.Modes.UseCustomSizes, LD = (Texture2D)tex.texture, HD = (Texture2D)tex.texture, CustomLdSizeInPx = Vector2.one * size, CustomMdSizeInPx = Vector2.one * size * 1.6f, CustomHdSizeInPx = Vector2.one * size * 2.15f };
					button.position = new HudTexButton.PositionProp { x = x, y = y, zOrder = 2 };
					button.mirrorPos = new HudTexButton.PositionProp();
					button.MirrorAblility = mirror;
					return new MobileCarController.TouchButton { texture = tex };
				}
				// The pedal and steering buttons can mirror; the two 60-pixel camera buttons
				// cannot.
				control.throttleButton = Touch("throttle", 0.92f, 0.2f, 112f, true);
				control.brakeButton = Touch("brake", 0.77f, 0.14f, 112f, true);
				control.reverseButton = Touch("reverse", 0.92f, 0.48f, 112f, true);
				control.steerArrowLeft = Touch("steer_left", 0.08f, 0.2f, 112f, true);
				control.steerArrowRight = Touch("steer_right", 0.22f, 0.2f, 112f, true);
				control.camReset = Touch("cam_reset", 0.96f, 0.7f, 60f, false);
				control.camTop = Touch("cam_top", 0.96f, 0.82f, 60f, false);
				control.cam = cam;
				control.steeringWheel = new MobileCarController.MobileSteeringWheel { texture = Scenes.Blank("wheel") };

				// Adds a disabled mesh under the Body shell.
				GameObject Light(string name)
				{
					MeshRenderer bulb = Scenes.Mesh(name, shell, Vector3.zero, name);
					bulb.enabled = false;
					return bulb.gameObject;
				}
				// One empty array serves all four glow fields.
				var none = new wsCarGlow[0];
				behavior.lightFx = new CarBehavior.LightFx { brakeLights = Light("brake_lights"), reverseLights = Light("reverse_lights"), blinkerLeft = Light("blinker_left"), blinkerRight = Light("blinker_right"), brakeGlow = none, reverseGlow = none, blinkerLeftGlow = none, blinkerRightGlow = none };
				behavior.CameraStats = new CarBehavior.CameraStat { distance = 6f, height = 2.5f, pitch = -1f, fov = 50f, topViewHeight = 14f, topViewFov = 60f };
				behavior.skidSmoke = new CarBehavior.SkidSmoke();
				behavior.exhaustSmoke = new CarBehavior.ExhaustSmoke();
				behavior.cam = cam;
				behavior.rampCheck = true;
				behavior.BlinkerSounds = true;

				// Sources are children of Car at volume and pitch 1. Loop defaults to on, while
				// the crash and scrape sounds play once.
				CarSoundController.CarAudio Engine(string name, bool loop = true)
				{
					return new CarSoundController.CarAudio { source = Sound(name, body.transform, loop), volume = 1f, pitch = 1f };
				}
				sound.Throttle = Engine("snd_throttle");
				sound.Idle = Engine("snd_idle");
				sound.Transmission = Engine("snd_transmission");
				sound.Brake = Engine("snd_brake");
				sound.BrakeSplitFx = Engine("snd_brake_split");
				sound.Skid = Engine("snd_skid");
				sound.CrashFast = Engine("snd_crash_fast", false);
				sound.CrashSlow = Engine("snd_crash_slow", false);
				sound.Scrape = Engine("snd_scrape", false);
				sound.blinker = new CarSoundController.BlinkAudio { On = Sound("snd_blinker_on", body.transform), Off = Sound("snd_blinker_off", body.transform), Loop = Sound("snd_blinker_loop", body.transform, true) };

				// A speed readout at the bottom centre, parented to the rig.
				GUIText speed = Scenes.Text("speed", "0", 0.5f, 0.06f, 2f, rig.transform);
				var speedo = speed.gameObject.AddComponent<DisplayCurrentKmH>();
				speedo.CarObject = body;
				// The last car's world shows miles an hour, the others kilometres.
				speedo.MphOrKmh = car == Scenes.Cars[Scenes.Cars.Length - 1] ? DisplayCurrentKmH.Unit.Mph : DisplayCurrentKmH.Unit.Kmh;
				// The rig root holds the car, its camera, the touch buttons and the speed text.
				return rig;
			});
		}
	}
}
