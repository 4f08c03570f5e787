/*
 * Applies a car's visual effects and some game-rule effects every frame: body tilt, skid and
 * exhaust smoke, brake, reverse and blinker lights, shadow yaw, a throttle override, losing a life
 * on collision and failing on ramps. Start finds the input controller, drivetrain, axles and level
 * controller. It also turns off or destroys particle systems according to the quality setting, and
 * copies per-car camera values into the main camera's controller. Update then reads drivetrain and
 * input state and writes rotations, particle settings, renderer states and glow targets. The flags
 * set in Start decide which helpers Update calls. The blinking and immun flags let only one blink
 * coroutine and one immunity window run at a time.
 */
using UnityEngine;
using System.Collections;

public class CarBehavior : MonoBehaviour {

	/// <summary>
	/// Angles in degrees that Update uses to build wantedBodyAngle: pitch under throttle, pitch
	/// under braking, and the limit on roll from steering.
	/// </summary>
	public float pullAngle = 5f;
	public float brakeAngle = 5f;
	public float centrifugalAngle = 10f;
	
	/// <summary>
	/// Update writes this when throttleProcessing is on: from a gear curve in gears 2 and 3, and 1
	/// in any other gear.
	/// </summary>
	public float overrideThrottle = 1f;
	/// <summary>
	/// Evaluated at rpm divided by shiftUpRPM. The default curve has a single key at (0,1), so it
	/// returns 1 for every input.
	/// </summary>
	public AnimationCurve accelGearOne = new AnimationCurve(new Keyframe (0f, 1f));
	public AnimationCurve accelGearTwo = new AnimationCurve(new Keyframe (0f, 1f));
	public float shiftUpDefault = 3600f;
	public float shiftUpOne = 3600f;
	public float shiftUpTwo = 3600f;
	
	private Transform body;
	private Vector3 wantedBodyAngle;
	/// <summary>
	/// Speed factor for the body Lerp. Update sets 8 while pulling and 5 while braking, and leaves
	/// the last value in place otherwise.
	/// </summary>
	private float snapBackStrenght = 1f;
	public CameraStat CameraStats;
	private float shadowDepth;
	
	public SkidSmoke skidSmoke;
	/// <summary>
	/// Seconds of unbroken rear-wheel slip above 0.5. It resets to 0 as soon as slip drops.
	/// </summary>
	private float slipTime = 0f;
	public ExhaustSmoke exhaustSmoke;
	
	public LightFx lightFx;
	public bool BlinkerSounds = false;
	/// <summary>
	/// Counts time with steering past blinkThreshold. It stops growing once it reaches
	/// minTimeBeforeBlink and resets when steering returns.
	/// </summary>
	private float timeBeforeBlink = 0f;
	public bool rampCheck = false;
	/// <summary>
	/// Seconds the car has had at least two wheels off the ground. RampFailCheck compares it
	/// against 3.
	/// </summary>
	private float failTValue = 0f;
	
	public bool throttleProcessing = false;
	private float rpm;
	
	private bool glowVisible = true;
	private bool enlight = true;
	
	private bool blinker = false;
	private bool blinking = false;
	
	/// <summary>
	/// While true, further collisions cost no life. grandImmunity clears it.
	/// </summary>
	private bool immun = false;
	private bool rampCheckTolerance;
	private Drivetrain drivetrain;
	private CarController carControl;
	private LevelController levelControl;
	private CarSoundController soundControl;
	private AudioSource audioFail;
	public CameraController cam;
	private Axles axles;
		
	void Start () {
		// get all needed controllers
		if (GetComponent <CarDynamics>().controller.Equals (CarInputType.AxisInput)) {
			carControl = GetComponent<AxisCarController> ();
		} else {
			carControl = GetComponent<MobileCarController> ();
		}
		
		drivetrain = GetComponent<Drivetrain> ();
		body = transform.Find ("Body").transform;
		levelControl = GameObject.Find ("_logic").GetComponent <LevelController> ();
		// Stays null when the car has no CarSoundController. BlinkerSounds below relies on that
		// check.
		soundControl = GetComponent<CarSoundController> () ? GetComponent<CarSoundController> () : null;
		axles = GetComponent<Axles> ();

		// If there's a sound error, this bool will keep away from playing sounds
		BlinkerSounds = BlinkerSounds && soundControl != null && soundControl.blinkerAudioIsUsable;

		if (lightFx.blinkerLeft != null && lightFx.blinkerRight != null) {
			Renderer blinkerLeftBulb = lightFx.blinkerLeft.GetComponent<Renderer> ();
			bool blinkerSwitch;
			// Both blinker bulbs start switched off, so the blink coroutine is the only thing that
			// lights them.
			blinkerLeftBulb.enabled = blinkerSwitch = false;
			lightFx.blinkerRight.GetComponent<Renderer> ().enabled = blinkerSwitch;
		}
		
		// Glow targets are only changed when quality is above 0.
		enlight = GlobalInit.Setting.Quality > 0;
		// Skid smoke needs both rear systems and quality above 2. Emission starts off and
		// SkidSmokeCalculation turns it on.
		skidSmoke.enable = skidSmoke.RearLeft != null && skidSmoke.RearRight != null && GlobalInit.Setting.Quality > 2;
		if (skidSmoke.enable == true) {
			skidSmoke.RearRight.enableEmission = skidSmoke.RearLeft.enableEmission = false;
		} else if (skidSmoke.RearLeft != null && skidSmoke.RearRight != null) {
			// At lower quality the skid systems are destroyed so they cost nothing.
			// skidSmoke.enable stays false, so Update never touches them again.
			Destroy(skidSmoke.RearLeft.gameObject);
			Destroy(skidSmoke.RearRight.gameObject);
		}
		
		exhaustSmoke.enable = exhaustSmoke.PsIdle != null && exhaustSmoke.PsDrive != null && GlobalInit.Setting.Quality > 2;
		if(!exhaustSmoke.enable && exhaustSmoke.PsIdle != null && exhaustSmoke.PsDrive != null){
			Destroy(exhaustSmoke.PsIdle.gameObject);
			Destroy(exhaustSmoke.PsDrive.gameObject);
			// The dual exhaust systems are only destroyed when useDual is set and both are
			// assigned.
			if(exhaustSmoke.useDual && exhaustSmoke.PsDualIdle != null && exhaustSmoke.PsDualDrive != null){
				Destroy(exhaustSmoke.PsDualIdle.gameObject);
				Destroy(exhaustSmoke.PsDualDrive.gameObject);
			}
		}
		
		// Needs Camera.main with a CameraController. The car's own values are copied over, then
		// applySettings(true) applies them.
		CameraStats.camControl = Camera.main.GetComponent<CameraController>();
		CameraStats.camControl.carSpecDistance = CameraStats.distance;
		CameraStats.camControl.carSpecHeight = CameraStats.height;
		CameraStats.camControl.carSpecPitch = CameraStats.pitch;
		CameraStats.camControl.carSpecFov = CameraStats.fov;
		CameraStats.camControl.carSpecTopViewHeight = CameraStats.topViewHeight;
		CameraStats.camControl.carSpecTopViewFov = CameraStats.topViewFov;
		CameraStats.camControl.applySettings (true);
	}
	
	void Update () {
		// checking gravity
		body.transform.localRotation = Quaternion.Lerp (body.transform.localRotation, Quaternion.Euler (wantedBodyAngle), Time.deltaTime * snapBackStrenght);
		// Gears below 2 and speeds under 0.2 level the body.
		if (drivetrain.gear >= 2 && drivetrain.velo >= 0.2f) {
			if (carControl.brake < .1f) {
				// gravity through pull
				wantedBodyAngle = new Vector3 (Mathf.Min (-(pullAngle * drivetrain.gear) * carControl.throttle + drivetrain.velo / 3, 0f), 0f, Mathf.Clamp ((centrifugalAngle * carControl.steering * (drivetrain.velo * .1f)), -centrifugalAngle, +centrifugalAngle));
				snapBackStrenght = 8;
			} else {
				// gravity through brake
				wantedBodyAngle = new Vector3 (Mathf.Clamp (drivetrain.velo * 0.5f, 0f, brakeAngle), 0f, 0f);
				snapBackStrenght = 5;
			}
		} else {
			wantedBodyAngle = Vector3.zero;
		}

		// some checkings and calculations for skid-smokes
		if (skidSmoke.enable)
			SkidSmokeCalculation ();
		if (exhaustSmoke.enable)
			ExhaustSmokeCalculation();
		if (rampCheck && !rampCheckTolerance)
			RampFailCheck ();

		if (throttleProcessing) {
			// The ratio uses the shiftUpRPM set on the previous frame. On the frame of a gear
			// change it is therefore still measured against the old gear's limit. Example: 1800 /
			// 3600 = 0.5.
			rpm = drivetrain.rpm / drivetrain.shiftUpRPM;
			if (drivetrain.gear == 2) {
				drivetrain.shiftUpRPM = shiftUpOne;
				// setting turbo curves for first turbo level
				overrideThrottle = accelGearOne.Evaluate (rpm);
			} else if (drivetrain.gear == 3) {
				drivetrain.shiftUpRPM = shiftUpTwo;
				// setting turbo curves for second turbo level
				overrideThrottle = accelGearTwo.Evaluate (rpm);
			} else {
				drivetrain.shiftUpRPM = shiftUpDefault;
				overrideThrottle = 1f;
			}
		}
			
		// Glows are only lit outside top view. Turning them off below does not check this, so they
		// can always go dark.
		glowVisible = cam.topView ? false : true;
			
		// switching of brake-lights
		if (carControl.brakeKey && lightFx.brakeLights.GetComponent<Renderer>().enabled == false) {
			lightFx.brakeLights.GetComponent<Renderer>().enabled = true;
			if (enlight && glowVisible) {
				foreach (wsCarGlow _glow in lightFx.brakeGlow)
					_glow.Intensity.wanted = _glow.Intensity.initial;
			}
		} else if (!carControl.brakeKey && lightFx.brakeLights.GetComponent<Renderer>().enabled == true) {
			lightFx.brakeLights.GetComponent<Renderer>().enabled = false;
			if (enlight) {
				foreach (wsCarGlow _glow in lightFx.brakeGlow)
					_glow.Intensity.wanted = 0.0f;
			}
		}

		// switching of reverse-lights
		if (drivetrain.gear == 0 && lightFx.reverseLights.GetComponent<Renderer>().enabled == false) {
			lightFx.reverseLights.GetComponent<Renderer>().enabled = true;
			if (enlight && glowVisible)
				foreach (wsCarGlow _glow in lightFx.reverseGlow)
					_glow.Intensity.wanted = _glow.Intensity.initial;
		} else if (drivetrain.gear != 0 && lightFx.reverseLights.GetComponent<Renderer>().enabled == true) {
			lightFx.reverseLights.GetComponent<Renderer>().enabled = false;
			if (enlight)
				foreach (wsCarGlow _glow in lightFx.reverseGlow)
					_glow.Intensity.wanted = 0.0f;
		}

		// store blinker duration before starting blink, to avoid sustained random steering values.
		if (carControl.steering < -lightFx.blinkThreshold || carControl.steering > lightFx.blinkThreshold)
			timeBeforeBlink += (timeBeforeBlink < lightFx.minTimeBeforeBlink) ? Time.deltaTime : 0;
		else
			timeBeforeBlink = 0;

		// switching of blinker
		if (lightFx.blinkerLeft != null && lightFx.blinkerRight != null) {
			blinker = (carControl.steering < -lightFx.blinkThreshold || carControl.steering > lightFx.blinkThreshold);
			// The !blinking check, together with blink setting the flag before its first yield,
			// keeps a second coroutine from starting.
			if (blinker && !blinking && timeBeforeBlink >= lightFx.minTimeBeforeBlink)
				StartCoroutine (blink ());
		}
			
		// align shadow to the car orientation
		if (lightFx.shadowAlign == true) {
			// Only the car's yaw is copied, so the shadow stays flat while the body pitches and
			// rolls.
			Vector3 shadowAngle = new Vector3 (0, this.transform.rotation.eulerAngles.y, 0);
			lightFx.shadow.transform.rotation = Quaternion.Euler (shadowAngle);
		}
		
		cam.reverse = drivetrain.gear == 0 ? true : false;
	}
	
	void OnCollisionEnter(Collision collInfo) {
		// Contact with any layer outside these five costs one life, unless the car is immune.
		if (collInfo.collider.gameObject.layer != LayerMask.NameToLayer ("obstacle") && 
		    collInfo.collider.gameObject.layer != LayerMask.NameToLayer ("dead") && 
		    collInfo.collider.gameObject.layer != LayerMask.NameToLayer ("wheel") && 
		    collInfo.collider.gameObject.layer != LayerMask.NameToLayer ("ground") && 
		    collInfo.collider.gameObject.layer != LayerMask.NameToLayer ("goundCarOnly") && !immun) {
					levelControl.lifes--;
					immun = true;
					// Makes the car immune so that contacts in the next 1.5 seconds cannot cost
					// more lives.
					StartCoroutine (grandImmunity (1.5f));
		}
	}
	
	private void SkidSmokeCalculation () {
		// Averages the first two rear-axle wheels, so the rear axle needs at least two wheels.
		float totalSlipVelo = (axles.rearAxle.wheels [0].slipVelo + axles.rearAxle.wheels [1].slipVelo) / 2;
		
		if (totalSlipVelo > 0.5f)
			slipTime += Time.deltaTime;
		else
			slipTime = 0f;
		
		// apply particle typical values for emission
		skidSmoke.RearLeft.emissionRate = skidSmoke.RearRight.emissionRate = 5 + totalSlipVelo;
		// Smoke appears only once slip has lasted longer than minSlipTime, which defaults to 2
		// seconds.
		skidSmoke.RearRight.enableEmission = skidSmoke.RearLeft.enableEmission = (slipTime > skidSmoke.minSlipTime) ? true : false;
	}
	
	private void ExhaustSmokeCalculation() {
		// Idle smoke gets more opaque with load. Half of maxTorque gives an alpha of 0.8.
		float torqueRel = drivetrain.torque / drivetrain.maxTorque;
		float velo = drivetrain.velo;
		exhaustSmoke.PsIdle.startColor = new Color(1, 1, 1, 0.3f + torqueRel);
		if(exhaustSmoke.useDual)
			exhaustSmoke.PsDualIdle.startColor = new Color(1, 1, 1, 0.3f + torqueRel);
		// The drive puff fires only while accelerating in gear 2 below shotAtRpm, at a rate of 10
		// plus speed.
		if (carControl.accelKey && drivetrain.gear == 2 && drivetrain.rpm < exhaustSmoke.shotAtRpm) {
			exhaustSmoke.PsDrive.emissionRate = 10 + velo;
			if(exhaustSmoke.useDual)
				exhaustSmoke.PsDualDrive.emissionRate = 10 + velo;;
		} else {
			exhaustSmoke.PsDrive.emissionRate = 0;
			if(exhaustSmoke.useDual)
				exhaustSmoke.PsDualDrive.emissionRate = 0;
		}
	}
	
	private void RampFailCheck () {
		// The six pairs cover every pair of the four wheels. Any two wheels off the ground
		// therefore count as airborne.
		if ((!axles.frontAxle.leftWheel.onGroundDown && !axles.frontAxle.rightWheel.onGroundDown) || 
		    (!axles.rearAxle.leftWheel.onGroundDown && !axles.rearAxle.rightWheel.onGroundDown) || 
		    (!axles.frontAxle.leftWheel.onGroundDown && !axles.rearAxle.leftWheel.onGroundDown) || 
		    (!axles.frontAxle.rightWheel.onGroundDown && !axles.rearAxle.rightWheel.onGroundDown) || 
		    (!axles.frontAxle.leftWheel.onGroundDown && !axles.rearAxle.rightWheel.onGroundDown) || 
		    (!axles.frontAxle.rightWheel.onGroundDown && !axles.rearAxle.leftWheel.onGroundDown))
			failTValue += Time.deltaTime;
		else
			failTValue = 0;
		
		// More than 3 seconds of this sets the ramp-fail flag and sets lives to 0.
		if(failTValue > 3) {
			levelControl.failByRamp = true;
			levelControl.lifes = 0;
		}
	}

	IEnumerator blink() {
		blinking = true;
		// When sounds are usable, the On sound plays in full before the lights start to flash.
		if(BlinkerSounds && !soundControl.blinker.On.isPlaying)
			soundControl.blinker.On.Play();
			
		if(BlinkerSounds)
			yield return new WaitForSeconds(soundControl.blinker.On.clip.length);

		GameObject element = null;
		// The direction is read after the wait. If steering has come back inside the threshold,
		// both flags are false and the loop does not run, so the null element is never used.
		bool left = (carControl.steering < -lightFx.blinkThreshold);
		bool right = (carControl.steering > lightFx.blinkThreshold);
		
		if (left)
			element = lightFx.blinkerLeft;
		else if (right)
			element = lightFx.blinkerRight;
		
		// Each pass is 0.8 seconds, 0.4 on and 0.4 off. The blinker field checked here is
		// refreshed by Update.
		while ((blinker && left && carControl.steering < -lightFx.blinkThreshold) || (!(blinker && left) && carControl.steering > lightFx.blinkThreshold)) {
			// Swaps the On sound for the looping sound on each cycle.
			if(BlinkerSounds && soundControl.blinker.On.isPlaying)
				soundControl.blinker.On.Stop();
				
			if(BlinkerSounds && !soundControl.blinker.Loop.isPlaying)
				soundControl.blinker.Loop.Play();
				
			element.GetComponent<Renderer>().enabled = true;
			if (left) {
				if (enlight && glowVisible)
					foreach (wsCarGlow _glow in lightFx.blinkerLeftGlow)
						_glow.Intensity.wanted = _glow.Intensity.initial;
			} else if (enlight && glowVisible)
				foreach (wsCarGlow _glow in lightFx.blinkerRightGlow)
								_glow.Intensity.wanted = _glow.Intensity.initial;
		
			yield return new WaitForSeconds (0.4f);
		
			element.GetComponent<Renderer>().enabled = false;
			if (left) {
				if (enlight)
					foreach (wsCarGlow _glow in lightFx.blinkerLeftGlow)
						_glow.Intensity.wanted = 0f;
			} else if (enlight)
				foreach (wsCarGlow _glow in lightFx.blinkerRightGlow)
						_glow.Intensity.wanted = 0f;
		
			yield return new WaitForSeconds (0.4f);
		}

		// After flashing ends, the Off sound plays and blinking is cleared so Update can start a
		// new cycle.
		if(BlinkerSounds && soundControl.blinker.Loop.isPlaying)
			soundControl.blinker.Loop.Stop();
			
		if(BlinkerSounds && !soundControl.blinker.Off.isPlaying)
			soundControl.blinker.Off.Play();
		
		blinking = false;
	}
	
	IEnumerator grandImmunity(float duration) {
		// Ends the immunity window that OnCollisionEnter opened.
		yield return new WaitForSeconds (duration);
		immun = false;
	}
	
	// inner classes
	[System.Serializable]
	public class CameraStat  {
		public CameraController camControl;
		public float distance;
		public float height;
		public float pitch;
		public float fov;
		public float topViewHeight;
		public float topViewFov;
	}
	
	[System.Serializable]
	public class SkidSmoke {
		/// <summary>
		/// Hidden because Start computes it from the quality setting and the assigned systems.
		/// </summary>
		[HideInInspector]
		public bool enable;
		public ParticleSystem RearLeft;
		public ParticleSystem RearRight;
		public float minSlipTime = 2f; 
	}
	
	[System.Serializable]
	public class ExhaustSmoke {
		[HideInInspector]
		public bool enable;
		public ParticleSystem PsIdle;
		public ParticleSystem PsDrive;
		public ParticleSystem PsDualIdle;
		public ParticleSystem PsDualDrive;
		public bool useDual;
		public float idleEmit = 2f;
		public float maxEmit = 4f;
		/// <summary>
		/// RPM limit below which the drive puff fires in gear 2.
		/// </summary>
		public float shotAtRpm;
	}

	[System.Serializable]
	public class LightFx  {
		public GameObject brakeLights;
		public wsCarGlow[] brakeGlow;
		
		public GameObject reverseLights;
		public wsCarGlow[] reverseGlow;
		
		public GameObject blinkerLeft;
		public wsCarGlow[] blinkerLeftGlow;
		public GameObject blinkerRight;
		public wsCarGlow[] blinkerRightGlow;
		/// <summary>
		/// blinkThreshold is the steering magnitude that counts as a turn. minTimeBeforeBlink is in
		/// seconds.
		/// </summary>
		public float blinkThreshold = 0.6f;
		public float minTimeBeforeBlink = 2.5f;
		
		public GameObject shadow;
		/// <summary>
		/// When set, Update turns the shadow to the car's yaw every frame.
		/// </summary>
		public bool shadowAlign;
	}
}
