using UnityEngine;
using System.Collections;

/// <summary>
/// Car sound controller.
/// </summary>
public class CarSoundController : MonoBehaviour {

	#region Input

	/// <summary>
	/// The throttle.
	/// </summary>
	public CarAudio Throttle;

	/// <summary>
	/// The idle.
	/// </summary>
	public CarAudio Idle;

	/// <summary>
	/// The loud idle.
	/// </summary>
	public bool loudIdle;

	/// <summary>
	/// The loud idle minimum volume.
	/// </summary>
	public float loudIdleMinVolume = 0.5f;

	/// <summary>
	/// The transmission in reverse only.
	/// </summary>
	public bool TransmissionInReverseOnly;

	/// <summary>
	/// The transmission.
	/// </summary>
	public CarAudio Transmission;

	/// <summary>
	/// The brake.
	/// </summary>
	public CarAudio Brake;

	/// <summary>
	/// The brake split fx.
	/// </summary>
	public CarAudio BrakeSplitFx;

	/// <summary>
	/// The skid.
	/// </summary>
	public CarAudio Skid;

	/// <summary>
	/// The skid value.
	/// </summary>
	public float SkidValue = 0.00425f;

	/// <summary>
	/// The crash fast.
	/// </summary>
	public CarAudio CrashFast;

	/// <summary>
	/// The crash slow.
	/// </summary>
	public CarAudio CrashSlow;

	/// <summary>
	/// The scrape.
	/// </summary>
	public CarAudio Scrape;

	/// <summary>
	/// Check if blinker audio is usable.
	/// </summary>
	[HideInInspector]
	public bool blinkerAudioIsUsable;

	/// <summary>
	/// The blinker.
	/// </summary>
	public BlinkAudio blinker;

	#endregion

	#region Output

	/// <summary>
	/// The car controller.
	/// </summary>
	[HideInInspector]
	public CarController carController;

	/// <summary>
	/// The drivetrain.
	/// </summary>
	private Drivetrain drivetrain;

	/// <summary>
	/// The axles.
	/// </summary>
	private Axles axles;

	/// <summary>
	/// The car behavior.
	/// </summary>
	private CarBehavior carBehavior;

	/// <summary>
	/// The volume factor.
	/// </summary>
	private float volumeFactor;

	/// <summary>
	/// The brake split charged.
	/// </summary>
	private bool brakeSplitCharged;

	#endregion
	
	#region Custom Structs
	
	/// <summary>
	/// Car audio.
	/// </summary>
	[System.Serializable]
	public class CarAudio	{

		/// <summary>
		/// The source.
		/// </summary>
		public AudioSource source;

		/// <summary>
		/// The volume.
		/// </summary>
		public float volume;

		/// <summary>
		/// The pitch.
		/// </summary>
		public float pitch;
		
		/// <summary>
		/// The use pitch range.
		/// </summary>
		public bool usePitchRange;

		/// <summary>
		/// The pitch diff.
		/// </summary>
		public float pitchDiff;

		/// <summary>
		/// The pitch range.
		/// </summary>
		public Vector2 PitchRange = new Vector2(0.9f, 1.2f);
	}
	
	
	/// <summary>
	/// Blink audio.
	/// </summary>
	[System.Serializable]	
	public class BlinkAudio	{

		/// <summary>
		/// The on.
		/// </summary>
		public AudioSource On;

		/// <summary>
		/// The off.
		/// </summary>
		public AudioSource Off;

		/// <summary>
		/// The loop.
		/// </summary>
		public AudioSource Loop;
	}
	
	#endregion
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		//GET FINAL EVERYTHING
		carController = GetComponent<CarController>();
		// drivetrain and axles are read unchecked in Update and in the skid block of FixedUpdate,
		// so both components must sit on this GameObject.
		drivetrain = GetComponent<Drivetrain>();
		axles = GetComponent<Axles>();
		// Clamped so the Mathf.Clamp in FixedUpdate never gets a minimum above its maximum of 1.
		this.loudIdleMinVolume = Mathf.Clamp01(loudIdleMinVolume);
		//FLUSH SFXs
		this.BrakeSplitFx.source.volume = 0;
		//INIT BLINKER
		this.blinkerAudioIsUsable = this.blinker.On != null && this.blinker.Off != null && this.blinker.Loop != null && GetComponent<CarBehavior>() != null;
		//INIT CHORDS RANGE
		if(Idle.usePitchRange){
			// With the default range 0.9 to 1.2 this gives 0.3, so pitch runs from 0.9 at zero RPM
			// to 1.2 at maxRPM.
			Idle.pitchDiff = Idle.PitchRange.y - Idle.PitchRange.x;
		}
		if(Throttle.usePitchRange){
			Throttle.pitchDiff = Throttle.PitchRange.y - Throttle.PitchRange.x;
		}
		//RUN !
		StartCoroutine(unmuteDelay());
	}
	
	/// <summary>
	/// Unmute delay.
	/// </summary>	
	private IEnumerator unmuteDelay(){
		// Sources start 1.5 s after Start. Skid is the only optional source here; the others must
		// be assigned.
		yield return new WaitForSeconds(1.5f);
		Throttle.source.Play();
		Idle.source.Play();
		Transmission.source.Play();
		Brake.source.Play();
		BrakeSplitFx.source.Play();
		if(Skid.source != null){
			Skid.source.Play();
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		//check brake sound
		Brake.source.volume = Mathf.Clamp01(carController.brake * Mathf.Abs(this.AverageWheelVelo()) * 0.1f) * Brake.volume; 
		//check split fx
		if(drivetrain.velo >= 4.5){
			// Latches once speed reaches 4.5 and is cleared only when the brake-split sound fades,
			// so it re-arms only after the car speeds up again.
			brakeSplitCharged = true;
		}
	}
	
	/// <summary>
	/// Averages the wheel velocity.
	/// </summary>
	/// <returns>The wheel velocity.</returns>
	private float AverageWheelVelo(){
		float v = 0;
		foreach(Wheel wh in axles.allWheels){
			v += wh.wheelTireVelo;
		}
		// With no wheels this is 0 / 0, which gives NaN.
		return v / axles.allWheels.Length;
	}
	
	/// <summary>
	/// Fixed the update.
	/// </summary>
	void FixedUpdate () {
		if(drivetrain){
			//engine, exponentially increasing with RPM
			float fec = drivetrain.rpm / drivetrain.maxRPM;
			//IDLE°
			if(!Idle.usePitchRange){
				// Fades as the throttle opens. Throttle 0.5, volume 1, fec 0.5 gives 0.25.
				Idle.source.volume = Mathf.Clamp01(((1 - drivetrain.throttle) * Idle.volume * fec));
				Idle.source.pitch = 0.5f + Idle.pitch * fec;
			} else {
				Idle.source.volume = Mathf.Clamp01(((1 - drivetrain.throttle) * Idle.volume * fec));
				// Maps fec from 0..1 onto PitchRange.x..y, e.g. 0.9 + 0.3 * 0.5 = 1.05.
				Idle.source.pitch = Idle.PitchRange.x + Idle.pitchDiff * fec;
			}
			//THROTTLE°
			if(!Throttle.usePitchRange){
				// The 0.2 term keeps a fifth of the volume with the throttle closed. Volume 1, fec
				// 0.5, throttle 0 gives 0.1. With loudIdle it is raised to at least
				// loudIdleMinVolume.
				Throttle.source.volume = (!loudIdle) ? 
					Mathf.Clamp01((drivetrain.throttle * Throttle.volume * fec) + (Throttle.volume * 0.2f * fec)) : 
					Mathf.Clamp((drivetrain.throttle * Throttle.volume * fec) + (Throttle.volume * 0.2f * fec), loudIdleMinVolume, 1.0f);
				Throttle.source.pitch = 0.5f + Throttle.pitch * fec;
			} else {
				Throttle.source.volume = (!loudIdle) ? 
					Mathf.Clamp01((drivetrain.throttle * Throttle.volume * fec) + (Throttle.volume * 0.2f * fec)) : 
					Mathf.Clamp((drivetrain.throttle * Throttle.volume * fec) + (Throttle.volume * 0.2f * fec), loudIdleMinVolume, 1.0f);
				Throttle.source.pitch = Throttle.PitchRange.x + Throttle.pitchDiff * fec;
			}
			//TRANSMISSION°
			if(TransmissionInReverseOnly){
				// Only gear 0 is heard; any other gear sets volume and pitch to 0.
				Transmission.source.volume = (drivetrain.gear != 0) ? 0 : Mathf.Clamp01((drivetrain.throttle * Transmission.volume * fec) + (Transmission.volume * 0.2f * fec));
				Transmission.source.pitch = (drivetrain.gear != 0) ? 0 : 0.5f + Transmission.pitch * fec;
			} else {
				Transmission.source.volume = Mathf.Clamp01((drivetrain.throttle * Transmission.volume * fec) + (Transmission.volume * 0.2f * fec));
				Transmission.source.pitch = 0.5f + Transmission.pitch * fec;
			}
			//BRAKE SPLIT°
			if(BrakeSplitFx.source != null){
				// Needs speed above 0.45, the latch from Update and the brake key held.
				if(drivetrain.velo > 0.45f && brakeSplitCharged == true && carController.brakeKey){ //check speed and life sign
					// Speed 4 gives 0.25. At 8 and above the result is 0 or less.
					BrakeSplitFx.source.volume = Mathf.Clamp(0.5f - (drivetrain.velo / 16), -1.0f, 0.5f);
					// Speed 5 gives 1.5. Below 3.75 it stays at 1.25, and above 10 it stays at
					// 2.5.
					BrakeSplitFx.source.pitch = Mathf.Clamp(0.5f + (drivetrain.velo / 5), 1.25f, 2.5f);	
				} else if(BrakeSplitFx.source.volume > 0){
					// Falls 0.5 per second, so a full 0.5 dies out in one second.
					BrakeSplitFx.source.volume -= Time.deltaTime * 0.5f;
					brakeSplitCharged = false;
				}
			}
		}
		//SKID WHEELS°
		if(Skid.source != null && drivetrain.gear > 0){
			Skid.source.volume = 0;
			foreach(Wheel wh in axles.allWheels){
				// Slip 100 gives 0.425, capped at Skid.volume; the wheel that slips most sets it.
				Skid.source.volume = Mathf.Max(Skid.source.volume, Mathf.Clamp(Mathf.Abs(wh.slipVelo) * SkidValue, 0, Skid.volume));
				Skid.source.pitch = Skid.pitch;
				//clip volume for silencing
				if(Skid.source.volume <= 0.01f){
					Skid.source.volume = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collInfo">The collision information.</param>
	void OnCollisionEnter(Collision collInfo) {
		//is good one, not wheels or tyres...
		if(collInfo.contacts.Length > 0 && collInfo.contacts[0].thisCollider.gameObject.layer != LayerMask.NameToLayer("Wheel")){
			//demolition car !	
			volumeFactor = Mathf.Clamp01(collInfo.relativeVelocity.magnitude * 0.1f);
			// Head-on hits (dot near 1) keep the full factor. Glancing ones (dot 0) keep 0.3. At
			// 10 m/s or more head-on the factor is 1.
			volumeFactor *= Mathf.Clamp01(0.3f + Mathf.Abs(Vector3.Dot(collInfo.relativeVelocity.normalized, collInfo.contacts[0].normal)));
			//play crash sounds only once
			if(volumeFactor > 0.9f && !CrashFast.source.isPlaying){
				// Needs a factor above 0.9, so at least 9 m/s and close to head-on.
				CrashFast.source.volume = Mathf.Clamp01(volumeFactor * CrashFast.volume);
				CrashFast.source.Play();
			}if(!CrashSlow.source.isPlaying){
				CrashSlow.source.volume = Mathf.Clamp01(volumeFactor * CrashSlow.volume);
				CrashSlow.source.Play();
			}if(!Scrape.source.isPlaying){
				// Factor 1 here against 10 in OnCollisionStay, so the first contact is ten times
				// louder for the same speed.
				Scrape.source.volume = SetScrapeVolume(collInfo, 1.0f);
				Scrape.source.loop = false;
				Scrape.source.Play();
			}
		}
	}
	
	/// <summary>
	/// Raises the collision exit event.
	/// </summary>
	void OnCollisionExit () {
		//stop loop scrape if there
		Scrape.source.volume = 0;
		// The source keeps playing muted; OnCollisionStay raises the volume again on the next
		// contact.
		Scrape.source.loop = false;
	}
	
	/// <summary>
	/// Raises the collision stay event.
	/// </summary>
	/// <param name="collInfo">The collision information.</param>
	void OnCollisionStay(Collision collInfo) {
		// At 5 m/s sliding along a surface: 5 / 10 * 1 * Scrape.volume.
		Scrape.source.volume = SetScrapeVolume(collInfo, 10.0f);
		Scrape.source.loop = true;
		if(!Scrape.source.isPlaying) {
			Scrape.source.Play();
		}
	}

	/// <summary>
	/// Sets the scrape volume.
	/// </summary>
	/// <returns>The scrape volume.</returns>
	/// <param name="collInfo">The collision information.</param>
	/// <param name="factor">The factor.</param>
	private float SetScrapeVolume(Collision collInfo, float factor){
		//volume is symetric of velocity
		float scrapeVector = collInfo.relativeVelocity.magnitude / factor;
		// With no contact points friction stays 0, so the result is 0.
		float friction = 0.0f;
		if(collInfo.contacts.Length > 0){
			//friction is symetric of concordance between contact normal and velocity direction (opposite)
			friction = 1.0f - Mathf.Abs(Vector3.Dot(collInfo.contacts[0].normal, collInfo.relativeVelocity.normalized));
		}
		// Sliding parallel to the surface gives friction 1. A head-on impact gives 0.
		return Mathf.Clamp01(scrapeVector * friction * Scrape.volume);
	}
}
