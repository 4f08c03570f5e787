/*
 * Plays whole missions through a Host and checks the results. Play loads a mission with its
 * settings fixed in a setup callback and waits out the countdown. Each test then drives with
 * touch, mouse, tilt or host commands. It checks the HUD text from Fresh.Screen, component fields
 * found by object name, and the ranks saved in PlayerPrefs. A touch placed by Hold stays down
 * until Release lifts it.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		// A mission started as the loader leaves it, with the sound on; after the countdown unless told.
		static Host Play(int mission, bool easy = true, System.Action setup = null, bool countdown = true, int car = 1)
		{
			// Sound is turned on and the tutorials are skipped before the caller's setup runs, so
			// a setup can still change either.
			Host host = Fresh.World(car, mission, easy, () =>
			{
				GlobalInit.Setting.Sound = 1;
				// Past the tutorials of the first easy and normal missions.
				PlayerPrefs.SetInt("FirstStart", 3);
				setup?.Invoke();
			});
			// 3.2 s is past the countdown: the countdown test still sees counter_3 at 0.5 s and
			// counter_2 at 1.5 s, but no counter at 3.2 s.
			if (countdown)
				host.Wait(3.2f);
			return host;
		}

		/// <summary>
		/// The controller is found again on every call rather than kept, so after Restart or Next
		/// reloads the scene it reaches the new one.
		/// </summary>
		static LevelController Level { get { return GameObject.Find("_logic").GetComponent<LevelController>(); } }

		static GameObject Car { get { return GameObject.Find("Car"); } }

		static T Of<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

		// Puts a finger (and the mouse) on a target and keeps it there.
		static void Hold(Host host, string target, float seconds)
		{
			// The same point goes to the mouse and to a stationary touch, so both input paths see
			// a press.
			Vector2 at = host.Target(target);
			Input.SetMouse(at, true);
			Input.SetTouches(new Touch { position = at, phase = TouchPhase.Stationary });
			host.Wait(seconds);
		}

		static void Release(Host host)
		{
			// Lifts the mouse and every touch, then gives the game 0.1 s to see the release.
			Input.SetMouse(Vector2.zero, false);
			Input.SetTouches();
			host.Wait(0.1f);
		}

		/// <summary>
		/// Returns null when the material has no texture; the zone tests compare these names, such
		/// as zone_next, zone_clear or zone_turn.
		/// </summary>
		static string Decal(string zone) { return GameObject.Find(zone).transform.Find("decal").GetComponent<Renderer>().material.mainTexture?.name; }

		// Drives to the next parking spot.
		static void Park(Host host)
		{
			// Once the car stops, the zone still needs about three more seconds to count, which
			// the callers wait out.
			host.Command("press throttle 1.5");
			host.Command("press brake 1.5");
		}

		[Fact]
		public void TheCountdownRunsThenTheHudShowsLivesZonesAndTime()
		{
			// In mission 1 on easy, once the counter is gone the HUD shows 6 lives, 0 of its 1
			// zone and a timer tagged with mode and mission.
			Host host = Play(1, countdown: false);
			host.Wait(0.5f);
			string screen = Fresh.Screen(host);
			Assert.Contains("counter_3", screen);
			Assert.DoesNotContain("hud_lifes", screen);
			host.Wait(1f);
			Assert.Contains("counter_2", Fresh.Screen(host));
			host.Wait(1.7f);
			screen = Fresh.Screen(host);
			Assert.DoesNotContain("counter_", screen);
			Assert.Contains("text \"6\"", screen);
			Assert.Contains("text \"0/1\"", screen);
			Assert.Contains("[EASY] [1] 00:00:00.", screen);
			Assert.Contains("gui texture \"wheel\"", screen);
		}

		[Fact]
		public void TouchDrivesBrakesReversesAndTheCameraLightsSpeedAndSoundsFollow()
		{
			Host host = Play(1, setup: () => GlobalInit.Setting.AutoReverse = 1);
			var drive = Car.GetComponent<Drivetrain>();
			var sound = Car.GetComponent<CarSoundController>();
			var lights = Car.GetComponent<CarBehavior>().lightFx;
			var cam = Of<CameraController>("camera");
			Assert.Equal(1, drive.gear);
			Hold(host, "throttle", 1f);
			Assert.Equal(2, drive.gear);
			Assert.True(drive.velo > 4f);
			Assert.True(sound.Throttle.source.volume > sound.Idle.source.volume);
			// The readout is velo times 3.6 rounded, the metres per second to kilometres per hour
			// factor: a velo of 5 shows 18.
			Assert.Contains("text \"" + Mathf.Round(drive.velo * 3.6f) + "\"", Fresh.Screen(host));
			// While driving forward the camera trails at a smaller z than the car; when reversing
			// it swings to the far side.
			Assert.True(cam.transform.position.z < Car.transform.position.z);
			Hold(host, "brake", 0.2f);
			Assert.True(lights.brakeLights.GetComponent<Renderer>().enabled);
			Assert.True(sound.Brake.source.volume > 0f && sound.Skid.source.volume > 0f);
			Hold(host, "brake", 1f);
			Release(host);
			Assert.False(lights.brakeLights.GetComponent<Renderer>().enabled);
			// One more second of braking brings the car to a full stop.
			Assert.Equal(0f, drive.velo);
			float z = Car.transform.position.z;
			host.Command("press reverse 1.5");
			Assert.Equal(0, drive.gear);
			Assert.True(Car.transform.position.z < z);
			Assert.True(lights.reverseLights.GetComponent<Renderer>().enabled);
			// Reversing turns the camera yaw to -180, written here as 180 - 360.
			Assert.Equal(180f - 360f, cam.yawAngle);
			host.Wait(2f);
			Assert.True(cam.transform.position.z > Car.transform.position.z);
			host.Command("click cam_top");
			host.Wait(0.5f);
			Assert.True(cam.topView);
			Assert.Equal(88f, cam.transform.eulerAngles.x, 1);
			host.Command("click cam_reset");
			Assert.False(cam.topView);
		}

		[Theory]
		[InlineData(0, 0)]
		[InlineData(0, 1)]
		[InlineData(1, 0)]
		[InlineData(2, 0)]
		[InlineData(2, 1)]
		public void SteeringFollowsTheInputSettingAndTheControlsMirror(int input, int mirror)
		{
			Host host = Play(1, setup: () =>
			{
				GlobalInit.Setting.InputHud = input;
				GlobalInit.Setting.MirrorHud = mirror;
			});
			var control = Car.GetComponent<MobileCarController>();
			// 640 is taken as the middle of the screen: mirroring moves throttle to the left and
			// the wheel to the right.
			Assert.Equal(mirror == 1, host.Target("throttle").x < 640f);
			// Only input setting 2 creates steer buttons; 0 steers with the on-screen wheel and 1
			// with tilt.
			Assert.Equal(input == 2, GameObject.Find("steer_right") != null);
			if (input == 0)
			{
				Vector2 wheel = host.Target("wheel");
				Assert.Equal(mirror == 1, wheel.x > 640f);
				host.Drag(wheel + new Vector2(0f, 150f), 150f, 150f, 0.5f);
			}
			else if (input == 1)
				host.Command("tilt 0.3");
			else
				Hold(host, "steer_right", 0.1f);
			// Every input path, mirrored or not, must steer right past 0.1.
			Assert.True(control.steering > 0.1f);
		}

		[Fact]
		public void TheLastCarsWorldShowsMilesAnHour()
		{
			Host host = Play(1, car: 5);
			host.Command("press throttle 1");
			// For car 5 the factor is 2.237, metres per second to miles per hour, so a velo of 10
			// shows 22.
			Assert.Contains("text \"" + Mathf.Round(Car.GetComponent<Drivetrain>().velo * 2.237f) + "\"", Fresh.Screen(host));
		}

		[Fact]
		public void TheBlinkerFollowsLongSteering()
		{
			Host host = Play(1, setup: () => GlobalInit.Setting.InputHud = 1);
			var lights = Car.GetComponent<CarBehavior>().lightFx;
			// A left tilt held for 3.7 s starts the blinker sound and lights only the left
			// blinker.
			host.Command("tilt -0.5");
			host.Wait(3.7f);
			Assert.True(Of<AudioSource>("snd_blinker_loop").isPlaying);
			Assert.True(lights.blinkerLeft.GetComponent<Renderer>().enabled);
			Assert.False(lights.blinkerRight.GetComponent<Renderer>().enabled);
		}

		[Fact]
		public void ParkingZonesShowTheirTurnAndClearWhenBothPointsHold()
		{
			Host host = Play(2);
			// Mission 2 has three zones, and at the start their decals read here, next and wrong,
			// in order.
			Assert.Equal(new[] { "zone_here", "zone_next", "zone_wrong" }, new[] { 1, 2, 3 }.Select(i => Decal("parking_zone_" + i)));
			Park(host);
			var zone = Of<ParkingZoneController>("parking_zone_1");
			Assert.True(zone.frontChecked && zone.rearChecked);
			// With both the front and rear points inside, the zone shows a zone_wait_ decal while
			// it counts.
			Assert.StartsWith("zone_wait_", Decal("parking_zone_1"));
			// Polls in 0.1 s steps, for up to 3 s, until the level moves on to zone 2.
			for (int i = 0; i < 30 && Level.zoneID == 1; i++)
				host.Wait(0.1f);
			Assert.Equal("zone_clear", Decal("parking_zone_1"));
			Assert.Equal(2, Level.zoneID);
			Assert.Equal("zoneComplete", Of<AudioSource>("audio_env").clip.name);
			Assert.True(Of<AudioSource>("audio_env").isPlaying);
			host.Wait(0.1f);
			// The HUD changes a frame later, hence the wait: one of three zones is passed.
			Assert.Contains("text \"1/3\"", Fresh.Screen(host));
			// Clearing zone 1 shifts the marks, so zone 3 becomes the next one.
			Assert.Equal("zone_next", Decal("parking_zone_3"));
			// Turning the car round makes the current zone ask for a turn.
			Car.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			host.Wait(0.1f);
			Assert.Equal("zone_turn", Decal("parking_zone_2"));
		}

		[Fact]
		public void DriveThroughZonesPassInOrderWithTheSectorTimer()
		{
			Host host = Play(3);
			host.Command("press throttle 2");
			// In mission 3, two seconds of throttle drive through the first zone, which starts the
			// sector timer for the next zone.
			Assert.Equal(2, Level.zoneID);
			Assert.True(Level.sectorTimer.enabled);
			DriveThruZone following = GameObject.Find("drive_zone_3").GetComponent<DriveThruZone>();
			Assert.Same(following.parkZoneDecal.texNext, following.parkZoneDecal.element.GetComponent<Renderer>().material.mainTexture);
			host.Wait(0.3f);
			// The timer text is ten to nineteen seconds followed by sec.
			Assert.Matches("text \"1[0-9]sec\"", Fresh.Screen(host));
			host.Command("press throttle 1.5");
			Assert.False(Level.sectorTimer.enabled);
			// The second zone ends the level and stops the timer; rank 4 is saved under
			// Compact_easy_3.
			Assert.True(Level.levelHasFinished);
			host.Wait(2f);
			Assert.Equal(4, PlayerPrefs.GetInt("Compact_easy_3"));
		}

		[Fact]
		public void ARunOutSectorTimeShowsAndLowersTheRank()
		{
			Host host = Play(3);
			// Stopping after the first zone lets the sector time run out within 14 s.
			host.Command("press throttle 2");
			host.Command("press brake 1.5");
			host.Wait(14f);
			Assert.True(Level.sectorTimer.failed);
			Assert.Contains("Sector time is up", Fresh.Screen(host));
			host.Command("press throttle 2");
			host.Wait(3f);
			// The level still finishes after the missed sector, but the saved rank is 2, not the 4
			// of the clean run above.
			Assert.Equal(2, PlayerPrefs.GetInt("Compact_easy_3"));
			Assert.Contains("Sector time missed", Fresh.Screen(host));
		}

		[Fact]
		public void TouchingCostsALifeWithGraceObstaclesOnceAndTheRampFails()
		{
			Host host = Play(1);
			host.Command("press throttle 4.6");
			// The HUD started at 6, so the first contact cost one life.
			Assert.Equal(5, Level.lifes);
			Assert.Equal(12, GameObject.FindObjectsOfType<ObstacleController>()[0].gameObject.layer);
			// Further contacts cost one life each: 4 after half a second more, 3 after another 2.5
			// s.
			host.Command("press throttle 0.5");
			Assert.Equal(4, Level.lifes);
			host.Command("press throttle 2.5");
			Assert.Equal(3, Level.lifes);
			Assert.Contains("text \"3\"", Fresh.Screen(host));
			// Steering right takes the car over the ground's edge beside the course.
			host.Drag(host.Target("wheel") + new Vector2(0f, 150f), 150f, 150f, 0.5f);
			host.Wait(4f);
			// Four seconds with wheels off the ground flag a ramp failure, which is shown as the
			// reason 2 s later.
			Assert.True(Level.failByRamp);
			host.Wait(2f);
			string screen = Fresh.Screen(host);
			Assert.Contains("Level failed", screen);
			Assert.Contains("Two wheels off the ground too long", screen);
		}

		[Fact]
		public void VictoryRanksShowsTheStarsThePerfectAndTheUnlockThenNextLoadsTheFollowingMission()
		{
			Host host = Play(1, setup: () =>
			{
				// Missions 2 to 4 give 9 stars, and this run's rank 4 counts as 3. That makes the
				// 12 that unlock the next car, so the banner shows and ElegantE is stored.
				for (int mission = 2; mission <= 4; mission++)
					GlobalInit.GameState.setRank("Compact", mission, 3, true);
			});
			Park(host);
			host.Wait(3.2f);
			Assert.True(Level.levelHasFinished);
			host.Wait(3f);
			string screen = Fresh.Screen(host);
			// n star textures split the text into n + 1 pieces.
			Assert.Equal(3, screen.Split("texture \"star\"").Length - 1);
			Assert.Contains("texture \"perfect\"", screen);
			Assert.Contains("texture \"unlock_next_car\"", screen);
			Assert.Contains("text \"Next\"", screen);
			Assert.DoesNotContain("empty", screen);
			Assert.Equal(4, PlayerPrefs.GetInt("Compact_easy_1"));
			Assert.True(PlayerPrefs.HasKey("ElegantE"));
			// Next loads mission 2 in the same world, which has a parking_zone_3.
			host.Command("click Next");
			host.Wait(0.1f);
			Assert.Equal(2, GlobalInit.GameState.LoadMission);
			Assert.Contains("[scene] world_Compact", host.Log);
			Assert.NotNull(GameObject.Find("parking_zone_3"));
		}

		[Fact]
		public void AWorseRunKeepsTheRankTheBannerShowsOnceAndRestartReplays()
		{
			Host host = Play(2, setup: () =>
			{
				// These ranks already give 12 stars, and ElegantE already exists, so the banner is
				// not shown again.
				GlobalInit.GameState.setRank("Compact", 1, 3, true);
				GlobalInit.GameState.setRank("Compact", 2, 4, true);
				GlobalInit.GameState.setRank("Compact", 3, 3, true);
				GlobalInit.GameState.setRank("Compact", 4, 3, true);
				PlayerPrefs.SetInt("ElegantE", 0);
			});
			// Three parks, each followed by the time a zone needs to count, clear the three zones.
			for (int zone = 0; zone < 3; zone++)
			{
				Park(host);
				host.Wait(3.1f);
			}
			host.Wait(4f);
			string screen = Fresh.Screen(host);
			Assert.Equal(3, screen.Split("texture \"star\"").Length - 1);
			Assert.DoesNotContain("perfect", screen);
			Assert.DoesNotContain("unlock_next_car", screen);
			// Three stars without perfect do not lower the stored 4.
			Assert.Equal(4, PlayerPrefs.GetInt("Compact_easy_2"));
			host.Command("click Restart");
			host.Wait(0.1f);
			Assert.Equal(2, GlobalInit.GameState.LoadMission);
			Assert.Contains("counter_3", Fresh.Screen(host));
		}

		[Fact]
		public void LosingEveryLifeFailsWithItsReasonAndExitLeavesForTheMenu()
		{
			Host host = Play(1, easy: false);
			// On normal mode, eight seconds of throttle use up every life.
			host.Command("press throttle 8");
			host.Wait(2f);
			string screen = Fresh.Screen(host);
			Assert.Contains("Level failed", screen);
			Assert.Contains("No lives left", screen);
			Assert.Equal(0, PlayerPrefs.GetInt("Compact1"));
			host.Command("click Exit");
			host.Wait(0.1f);
			Assert.Contains("[scene] loader_mm", host.Log);
		}

		[Fact]
		public void RunningOutOfTimeFailsWithoutAReasonAndRestartReplays()
		{
			// CarStates is static and shared by the tests, so the limit is put back in finally
			// even when an assert fails.
			MissionCondition condition = GlobalInit.CarStates[0].MissionEasyConditions[0];
			float limit = condition.TimeLimit;
			try
			{
				condition.TimeLimit = 2f;
				Host host = Play(1);
				host.Wait(4f);
				string screen = Fresh.Screen(host);
				Assert.Contains("Level failed", screen);
				// A timeout fails the level without showing a reason.
				Assert.DoesNotContain("hud_reason", screen);
				host.Command("click Restart");
				host.Wait(0.1f);
				Assert.Contains("counter_3", Fresh.Screen(host));
			}
			finally
			{
				condition.TimeLimit = limit;
			}
		}

		[Fact]
		public void PauseStopsTimeUntilContinueAndExitGoesThroughTheLoaderToTheMenu()
		{
			Host host = Play(1);
			host.Command("click btn_pause");
			// Read after the pause: at timeScale 0 the level time must not move.
			float time = Time.timeSinceLevelLoad;
			host.Wait(1f);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(time, Time.timeSinceLevelLoad);
			string screen = Fresh.Screen(host);
			Assert.Contains("text \"Continue\"", screen);
			Assert.DoesNotContain("hud_lifes", screen);
			host.Command("click Continue");
			host.Wait(1f);
			Assert.True(Time.timeSinceLevelLoad > time + 0.9f);
			Assert.Contains("hud_lifes", Fresh.Screen(host));
			host.Command("key Escape");
			Assert.Equal(0f, Time.timeScale);
			host.Command("click Restart");
			host.Wait(0.1f);
			Assert.Contains("counter_3", Fresh.Screen(host));
			host.Command("key Escape");
			host.Command("click Exit");
			// Exit restores timeScale to 1, then goes through loader_mm to mainmenu; the last two
			// scene lines check that order.
			host.Wait(5f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(new[] { "[scene] loader_mm", "[scene] mainmenu" }, host.Log.Where(l => l.StartsWith("[scene]")).TakeLast(2));
		}
	}
}
