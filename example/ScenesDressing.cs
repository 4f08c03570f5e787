// The dressing of every world, off the driving line (x = 0): details that low qualities or some cars
// remove, a driven and a static NPC car parked by the road, hint markers over the later parking spots, a
// lift and a seesaw ramp, a lock zone at the first spot, the car's blob shadow and the glows of its lights;
// and in Compact's world the tutorial of the first easy and normal mission.
using System.Linq;
using UnityEngine;

namespace Example
{
	public static class Dressing
	{
		/// <summary>
		/// Expects level.Missions and level.Car to be filled in already, because mission groups,
		/// the car's "Car" child and the first easy and normal missions are read from them.
		/// </summary>
		public static void Add(string car, LevelController level)
		{
			var quality = new[] { DisableAtQualityState.DisableAtQuality.Low, DisableAtQualityState.DisableAtQuality.Normal, DisableAtQualityState.DisableAtQuality.High };
			string[] details = { "bushes", "flowers", "puddles" };
			// Detail i gets quality[i]: bushes go with Low, flowers with Normal and puddles with
			// High. They stand at x -9, at z 4, 8 and 12.
			for (int i = 0; i < details.Length; i++)
				Scenes.Object(details[i], null, new Vector3(-9f, 0f, 4f + 4f * i)).AddComponent<DisableAtQualityState>().disableAtQuality = quality[i];
			// The height bar stands 3 units up at z 40. Its DisableOnCarId lists the Mountain and
			// Country cars.
			Scenes.Object("height_bar", null, new Vector3(9f, 3f, 40f)).AddComponent<DisableOnCarId>().CarNames = new[] { "Mountain", "Country" };
			Npc();
			Parked();

			// In each easy and normal mission group, only parking_zone_2 and parking_zone_3 get
			// markers; a group without one of them is skipped. Each marker sits 3 units above its
			// zone in the group's space, and both of its id fields take the zone's number.
			foreach (GameObject group in level.Missions.Easy.Select(m => m.Group).Concat(level.Missions.Normal.Select(m => m.Group)))
				for (int id = 2; id <= 3; id++)
				{
					Transform zone = group.transform.Find("parking_zone_" + id);
					if (zone == null)
						continue;
					GameObject hint = Scenes.Mesh("hint_" + id, group.transform, zone.localPosition + Vector3.up * 3f, "hint").gameObject;
					var point = hint.AddComponent<HintPointController>();
					point.showOnID = point.destoryOnIdCleared = id;
				}

			// The lift rises 2 units after a 0.5 s offset, travels 2 s each way and waits 1 s at
			// each end. The seesaw travels 1.5 s each way with the same waits.
			var lift = Scenes.Object("lift_ramp", null, new Vector3(9f, 0f, 20f)).AddComponent<LiftRampController>();
			lift.Height = 2f;
			lift.StartOffsetTime = 0.5f;
			lift.TravelStartToEndTime = lift.TravelEndToStartTime = 2f;
			lift.WaitAtStartTime = lift.WaitAtEndTime = 1f;
			var seesaw = Scenes.Object("seesaw_ramp", null, new Vector3(-9f, 0f, 30f)).AddComponent<SeesawRampController>();
			seesaw.TravelStartToEndTime = seesaw.TravelEndToStartTime = 1.5f;
			seesaw.WaitAtStartTime = seesaw.WaitAtEndTime = 1f;

			// No BoxCollider is added here. The two collider lines below read the one present once
			// NearPointLockZone has been added, and make it a 3 by 2 by 2 trigger at z
			// Worlds.FirstStop.
			GameObject lockZone = Scenes.Object("lock_zone", null, new Vector3(0f, 0f, Worlds.FirstStop));
			lockZone.AddComponent<NearPointLockZone>();
			lockZone.GetComponent<BoxCollider>().isTrigger = true;
			lockZone.GetComponent<BoxCollider>().size = new Vector3(3f, 2f, 2f);

			// The rig is built through EngineHost.Asset on the child named "Car" of the level's
			// car.
			EngineHost.Asset(() => Rig(level.Car.transform.Find("Car")));
			// Only Compact's world gets tutorials, placed in the first easy and first normal
			// mission groups, so both lists need at least one mission.
			if (car == "Compact")
			{
				Tutorial(level.Missions.Easy[0].Group, true);
				Tutorial(level.Missions.Normal[0].Group, false);
			}
		}

		// A car parked beside the road that drives on its own controller, made static at low quality.
		static void Npc()
		{
			// The driven NPC sits at x -6, z 14, turned 90° toward the road. Its one body mesh is
			// both the renderer given materials and the object listed to become static.
			GameObject npc = Scenes.Object("npc_car", null, new Vector3(-6f, 0f, 14f));
			npc.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			npc.AddComponent<NpcCarController>();
			var control = npc.AddComponent<NpcController>();
			MeshRenderer body = Scenes.Mesh("npc_body", npc.transform, Vector3.zero, "npc");
			control.ApplyMats = new[] { body };
			control.BecomeStatic = new[] { body.gameObject };
		}

		static void Parked()
		{
			// The parked car sits across the road at x 6, z 24, turned -90°, so it faces the other
			// way from the driven NPC.
			GameObject car = Scenes.Object("npc_parked", null, new Vector3(6f, 0f, 24f));
			car.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
			var npc = car.AddComponent<NpcStaticController>();
			Scenes.Mesh("Body", car.transform, Vector3.zero, "npc_body");
			npc.BodyMatLow = Scenes.Material("npc_body_lo");
			npc.BodyMatMedium = Scenes.Material("npc_body_md");
			npc.BodyMatHigh = Scenes.Material("npc_body_hi");
			npc.HighColor = Scenes.Blank("npc_red");
			// Wheels sit 0.3 up, 0.8 to each side and 1.3 ahead of or behind the centre, each with
			// the "npc_wheel" material.
			GameObject Wheel(string name, float x, float z) { return Scenes.Mesh(name, car.transform, new Vector3(x, 0.3f, z), "npc_wheel").gameObject; }
			npc.wheels = new NpcStaticController.mWheels
			{
				RndFwdRotation = true,
				RndSteerAngle = true,
				MatLow = Scenes.Material("npc_wheel_lo"),
				MatMedium = Scenes.Material("npc_wheel_md"),
				MatHigh = Scenes.Material("npc_wheel_hi"),
				FrontLeft = Wheel("wheel_fl", -0.8f, 1.3f),
				FrontRight = Wheel("wheel_fr", 0.8f, 1.3f),
				RearLeft = Wheel("wheel_rl", -0.8f, -1.3f),
				RearRight = Wheel("wheel_rr", 0.8f, -1.3f)
			};
		}

		// The player's car gets a blob shadow and a glow on each of its rear lights, facing backwards.
		static GameObject Rig(Transform car)
		{
			Scenes.Object("blob_shadow", car).AddComponent<BlobShadowController>();
			Transform shell = car.Find("Body");
			// Each glow is one mesh 2.1 units behind the Body child, turned 180° to face
			// backwards, with a material named like the object. It comes back as a one-element
			// array, the shape the light fields take.
			wsCarGlow[] Glow(string name, float x, float y)
			{
				GameObject go = Scenes.Mesh(name, shell, new Vector3(x, y, -2.1f), name).gameObject;
				go.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
				var glow = go.AddComponent<wsCarGlow>();
				glow.handleAs = wsCarGlow.HandlingType.Instance;
				glow.Intensity = new wsCarGlow.IntensityParam { changeType = wsCarGlow.IntensityParam.Type.Fade, changeSpeed = 4f };
				glow.AutoDisabling = new wsCarGlow.AutoDisablingParam { DisableType = wsCarGlow.AutoDisablingParam.Type.Fade };
				glow.Zoom = new wsCarGlow.Zooming();
				return new[] { glow };
			}
			CarBehavior.LightFx fx = car.GetComponent<CarBehavior>().lightFx;
			// The brake glow sits at height 0.9 and the reverse glow at 0.6, both centred. The
			// blinkers sit 0.8 to each side at height 0.8.
			fx.brakeGlow = Glow("brake_glow", 0f, 0.9f);
			fx.reverseGlow = Glow("reverse_glow", 0f, 0.6f);
			fx.blinkerLeftGlow = Glow("blinker_left_glow", -0.8f, 0.8f);
			fx.blinkerRightGlow = Glow("blinker_right_glow", 0.8f, 0.8f);
			return car.gameObject;
		}

		// Just past the start: entering it turns the camera to the zone ahead and shows three pages.
		static void Tutorial(GameObject group, bool easy)
		{
			// The trigger is 6 by 3 by 2 and sits 4 units ahead of the group's origin.
			GameObject go = Scenes.Object("tutorial", group.transform, new Vector3(0f, 0f, 4f));
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(6f, 3f, 2f);
			var zone = go.AddComponent<TutorialZone>();
			zone.isEasyTutorial = easy;
			zone.CamPos = Scenes.Object("tutorial_cam", go.transform, new Vector3(5f, 5f, -4f)).transform;
			zone.CamTargetPos = Scenes.Object("tutorial_look", go.transform).transform;
			// The trigger is at z 4 in the group, so a look-to point at local z FirstStop − 4
			// lands at z FirstStop in the group's space.
			zone.moveTargetSmoothTo = Scenes.Object("tutorial_look_to", go.transform, new Vector3(0f, 0f, Worlds.FirstStop - 4f)).transform;
			zone.enableTargetMovement = true;
			zone.captionFontLD = zone.captionFontHD = Scenes.Font;
			// Each row is one page, with its English, German and Russian text; French stays empty.
			string[,] pages =
			{
				{ "Drive into the marked zone ahead and stop inside it.", "Fahre in die markierte Zone vor dir und halte darin.", "Въезжай в отмеченную зону впереди и остановись в ней." },
				{ "Right pedal drives, the one beside it brakes, the arrow reverses.", "Rechts gibst du Gas, daneben bremst du, der Pfeil fährt rückwärts.", "Правая педаль — газ, рядом — тормоз, стрелка — задний ход." },
				{ "Park before the time runs out, without touching anything. Tap to start.", "Parke, bevor die Zeit abläuft, ohne etwas zu berühren. Tippe zum Start.", "Припаркуйся до конца времени, ничего не задев. Нажми, чтобы начать." }
			};
			int count = pages.GetLength(0);
			// The three rows give textures tutorial_1 to tutorial_3, all centred at 640 by 160
			// pixels and depth 20, as children of the trigger. Captions 0 to 2 pair with them by
			// index.
			zone.tutorialBox = Enumerable.Range(1, count).Select(i => Scenes.Texture("tutorial_" + i, 0.5f, 0.5f, 640f, 160f, 20f, go.transform)).ToArray();
			zone.captions = Enumerable.Range(0, count).Select(i => new TutorialZone.tutorialBoxCaption { PxArrange = new Vector2(-300f, 60f), English = pages[i, 0], German = pages[i, 1], French = "", Russian = pages[i, 2] }).ToArray();
		}
	}
}
