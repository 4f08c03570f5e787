/*
 * Tests of a world's dressing: the first-launch tutorial, detail and NPC art chosen by quality,
 * zone hints, moving ramps, the brake glow, the blob shadow and a lock zone. Play starts a mission
 * through Fresh.World, with the quality and any other state set in its setup callback, and waits
 * for the countdown unless told not to. Objects are found by name, and timings are checked by
 * waiting game seconds on the host.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DressingTests
	{
		// A mission of a car's world at a quality, started as the loader leaves it; after the countdown unless told.
		static Host Play(int mission = 1, int quality = 2, int car = 1, string data = null, SystemLanguage language = SystemLanguage.English, bool countdown = true, System.Action setup = null)
		{
			// setup runs after Fresh.World's start has cleared the game's statics and before the
			// scene loads, so the quality set there reaches the world's load instead of being
			// cleared.
			Host host = Fresh.World(car, mission, true, () =>
			{
				GlobalInit.Setting.Quality = quality;
				setup?.Invoke();
			}, data, language);
			host.Wait(countdown ? 3.2f : 0.1f);
			return host;
		}

		static T Of<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

		static Transform Car { get { return GameObject.Find("Car").transform; } }

		/// <summary>
		/// Drives forward and then brakes, which the zone tests use to stop inside the zone ahead.
		/// </summary>
		static void Park(Host host)
		{
			host.Command("press throttle 1.5");
			host.Command("press brake 1.5");
		}

		[Fact]
		public void TheTutorialHoldsTheCarPagesThroughInTheSystemLanguageAndShowsOnce()
		{
			// The same folder is reused for the second launch at the end, which must find the
			// tutorial already seen.
			string data = Fresh.NewDataFolder();
			// A first launch: no progress is stored yet.
			Host host = Play(data: data, language: SystemLanguage.German);
			var cam = Of<CameraController>("camera");
			// While the tutorial shows, the car is held: the camera turns static at a fixed point
			// and throttle leaves the speed at 0.
			host.Command("press throttle 1");
			Assert.True(cam.switchToStatic);
			Assert.Equal(new Vector3(5f, 5f, 0f), cam.transform.position);
			host.Wait(0.7f);
			Assert.Equal(0f, Car.GetComponent<Drivetrain>().velo);
			Assert.Contains("text \"Fahre in die markierte Zone vor dir und halte darin.\"", Fresh.Screen(host));
			host.Command("click 100 100");
			host.Command("click tutorial_1");
			host.Command("click tutorial_2");
			string screen = Fresh.Screen(host);
			Assert.Contains("texture \"tutorial_3\"", screen);
			Assert.DoesNotContain("tutorial_2", screen);
			// Still held on the last page.
			host.Command("press throttle 0.5");
			Assert.Equal(0f, Car.GetComponent<Drivetrain>().velo);
			// Clicking the last page releases the car: the camera leaves static mode, drag returns
			// to 0 and FirstStart is stored as 3.
			host.Command("click tutorial_3");
			Assert.False(cam.switchToStatic);
			Assert.Equal(0f, Car.GetComponent<Rigidbody>().drag);
			Assert.Equal(3, PlayerPrefs.GetInt("FirstStart"));
			float z = Car.position.z;
			host.Command("press throttle 1");
			Assert.True(Car.position.z > z + 1f);
			Assert.Same(GameObject.Find("camTarget").transform, cam.camTarget);
			Assert.DoesNotContain("tutorial", Fresh.Screen(host));

			host = Play(data: data);
			Assert.Null(GameObject.Find("tutorial"));
		}

		[Theory]
		[InlineData(1, 3)]
		[InlineData(3, 1)]
		public void LowQualitiesAndSomeCarsRemoveTheirDetails(int quality, int car)
		{
			// Quality 1 expects { true, false, false } (only bushes kept); quality 3 keeps all
			// three. The height bar is absent only for car 3.
			Play(quality: quality, car: car, countdown: false);
			Assert.Equal(new[] { quality > 0, quality > 1, quality > 2 }, new[] { "bushes", "flowers", "puddles" }.Select(n => GameObject.Find(n) != null));
			Assert.Equal(car != 3, GameObject.Find("height_bar") != null);
		}

		[Theory]
		[InlineData(1)]
		[InlineData(3)]
		public void NpcCarsTakeTheirQualitysMaterialsParkAndTurnStaticAtLowQuality(int quality)
		{
			Host host = Play(quality: quality, countdown: false);
			string art = quality <= 1 ? "npc_lo" : "npc_hi";
			Transform npc = GameObject.Find("npc_car").transform;
			Renderer body = Of<Renderer>("npc_body");
			Assert.Equal(art, body.sharedMaterial.name);
			Assert.Equal(art, body.sharedMaterial.mainTexture.name);
			var control = npc.GetComponent<NpcCarController>();
			// The moving NPC starts parked at full brake with no gas and a small steer.
			Assert.Equal((0f, 1f), (control.npcGas, control.npcBrake));
			Assert.InRange(control.npcSteer, -0.3f, 0.3f);
			Vector3 at = npc.position;
			// At quality 1 the NPC car object is gone after 2.1 s, while its body is left
			// unparented at the same place; at quality 3 the body stays under the car.
			host.Wait(2.1f);
			Assert.Equal(quality <= 1, GameObject.Find("npc_car") == null);
			Assert.Equal(quality <= 1 ? null : npc, body.transform.parent);
			Assert.Equal(at, body.transform.position);

			Transform parked = GameObject.Find("npc_parked").transform;
			Assert.Null(parked.GetComponent<NpcStaticController>());
			Material paint = parked.Find("Body").GetComponent<Renderer>().material;
			// Quality 1 uses the md paint with no texture; quality 3 uses the hi paint with the
			// red texture.
			Assert.Equal(quality == 1 ? "npc_body_md" : "npc_body_hi", paint.name);
			Assert.Equal(quality == 1 ? null : "npc_red", paint.mainTexture?.name);
			Transform left = parked.Find("wheel_fl"), right = parked.Find("wheel_fr");
			Assert.Equal(quality == 1 ? "npc_wheel_md" : "npc_wheel_hi", left.GetComponent<Renderer>().material.name);
			// Turned to -90 degrees, the car steers its front wheels left, both alike.
			Assert.InRange(Mathf.DeltaAngle(0f, left.localEulerAngles.y), -23f, 0f);
			Assert.Equal(left.localRotation, right.localRotation);
		}

		[Fact]
		public void HintsShowFromTheirZoneUntilItIsCleared()
		{
			Host host = Play(2);
			Renderer second = Of<Renderer>("hint_2"), third = Of<Renderer>("hint_3");
			Assert.False(second.enabled || third.enabled);
			LevelController level = Of<LevelController>("_logic");
			// Polls up to 30 steps of 0.1 s (3 s at most) until the level reaches the zone, then
			// one more step for the hints to update.
			void Clear(int zone)
			{
				Park(host);
				for (int i = 0; i < 30 && level.zoneID < zone; i++)
					host.Wait(0.1f);
				host.Wait(0.1f);
			}
			// Zone 2's hint appears once zone 2 is reached; clearing it removes hint_2 and shows
			// hint_3.
			Clear(2);
			Assert.True(second.enabled);
			Assert.False(third.enabled);
			Clear(3);
			Assert.Null(GameObject.Find("hint_2"));
			Assert.True(third.enabled);
		}

		[Fact]
		public void TheLiftAndTheSeesawRampsCycle()
		{
			Host host = Play(countdown: false);
			Transform lift = GameObject.Find("lift_ramp").transform, seesaw = GameObject.Find("seesaw_ramp").transform;
			float Tilt() { return Mathf.DeltaAngle(0f, seesaw.localEulerAngles.x); }
			// A lift under a raised parent travels between its own world points.
			var raised = new GameObject("raised_lift").AddComponent<LiftRampController>();
			raised.transform.parent = new GameObject("raised_base").transform;
			raised.transform.parent.position = Vector3.up * 5f;
			raised.Height = raised.TravelStartToEndTime = 1f;
			raised.WaitAtEndTime = 9f;
			host.Wait(1.6f);
			// The level's own lift is near y 1 at 1.6 s, at 2 at 3.0 s, on its way down at 4.2 s,
			// at 0 at 5.7 s and rising again at 6.8 s, while the seesaw tilts 10, -10 and back to
			// 10 degrees.
			Assert.InRange(lift.position.y, 0.8f, 1.2f);
			Assert.Equal(6f, raised.transform.position.y, 2);
			Assert.Equal(10f, Tilt(), 1);
			host.Wait(1.4f);
			Assert.Equal(2f, lift.position.y, 2);
			host.Wait(1.2f);
			Assert.Equal(-10f, Tilt(), 1);
			Assert.InRange(lift.position.y, 1.2f, 1.9f);
			host.Wait(1.5f);
			Assert.Equal(0f, lift.position.y, 2);
			host.Wait(1.1f);
			Assert.Equal(10f, Tilt(), 1);
			Assert.InRange(lift.position.y, 0.01f, 0.5f);
		}

		[Fact]
		public void TheBrakeGlowFacesTheCameraTheShadowFollowsAndTheLockZoneHoldsTheCar()
		{
			// FirstStart 3 marks the tutorial as seen, so the car is free from the start.
			Host host = Play(setup: () => PlayerPrefs.SetInt("FirstStart", 3));
			var glow = Of<wsCarGlow>("brake_glow");
			Renderer flare = glow.GetComponent<Renderer>();
			Assert.False(flare.enabled);
			// Braking lights the glow with a red tint, and it is dark again 1.5 s later.
			host.Command("press brake 1");
			Assert.True(flare.enabled);
			Assert.True(flare.material.GetColor("_TintColor").r > 0.5f);
			host.Wait(1.5f);
			Assert.False(flare.enabled);
			// Seen from in front, the rear glow stays dark.
			Of<CameraController>("camera").yawAngle = 180f;
			host.Wait(1f);
			host.Command("press brake 1");
			Assert.False(flare.enabled);
			Of<CameraController>("camera").yawAngle = 0f;

			// Stopping in the zone locks it; the shadow hangs at a fixed height above the car,
			// facing straight down.
			Park(host);
			var zone = Of<NearPointLockZone>("lock_zone");
			Assert.True(zone.isLocked);
			Transform shadow = GameObject.Find("blob_shadow").transform;
			Assert.Equal(Car.position + Vector3.up * 8.246965f, shadow.position);
			Assert.Equal(-1f, shadow.forward.y, 3);
			// Driving off unlocks the zone, and the shadow follows the car's z.
			host.Command("press throttle 1.5");
			Assert.False(zone.isLocked);
			Assert.Equal(Car.position.z, shadow.position.z, 3);
			// No error may be logged anywhere in the test.
			Assert.DoesNotContain(host.Log, l => l.StartsWith("[error]"));
		}
	}
}
