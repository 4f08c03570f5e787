/*
 * Runs one mission of a driving level. At start it reads the chosen car and mission, keeps only
 * that mission's object group, spawns the car at "_startPos" and runs a countdown before play
 * begins. Each frame Update counts down the level clock and an optional sector timer, and
 * refreshes the lives and zone HUD. It ends the level as failed when lives or time run out, or as
 * won when the zone count reaches zero. Finishing starts a coroutine that mutes other audio, fades
 * in an overlay and flies the dialog buttons in one after another, and Update reacts to those
 * buttons only once that coroutine sets the dialog's active flag. Pause stops time scale and audio
 * until Continue, and every restart, next or exit path ends in requestLoader.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class LevelController : MonoBehaviour {

	/// <summary>
	/// Scene references for both difficulties: the Easy and Normal arrays are indexed by the
	/// 0-based mission index computed in Start, and the top group of the difficulty not being
	/// played is destroyed whole.
	/// </summary>
	[System.Serializable]
	public class MissionProps
	{
		public GameObject topEasyGroup;
		public GameObject topNormalGroup;
		
		[System.Serializable] public class EasyProp
		{
			public string Name;
			public GameObject Group;
			/// <summary>
			/// Zones for this mission; Start copies it into zonesToComplete and Countdown lowers
			/// that copy by one before play.
			/// </summary>
			public int zonesToComplete = 1;
		}
		
		[System.Serializable] public class NormalProp
		{
			public string Name;
			public GameObject Group;
			public int zonesToComplete = 1;
		}
		
		public EasyProp[] Easy;
		public NormalProp[] Normal;
	}
	
	[System.Serializable] public class PauseDialogProps
	{
		public MenuTextButton Head, Continue, Restart, Exit;
		public GUITexture Overlay;
		
		/// <summary>
		/// Set true by Update on Escape or the pause button and cleared only by Continue; while
		/// true, Update forces time scale and volume to zero every frame.
		/// </summary>
		[HideInInspector] public bool active;
	}
	
	[System.Serializable] public class FinishFailedProps
	{
		public MenuTextButton Head, Restart, Exit;
		public GUITexture Overlay;
		public AudioSource Audio;

        /// <summary>
        /// Becomes true only at the end of dialogFinishFailed, after the buttons have flown in, so
        /// clicks during the animation are ignored.
        /// </summary>
        [HideInInspector]
        public bool active;
    }

	[System.Serializable] public class FinishVictoryProps
	{
		public MenuTextButton Head, Restart, Exit, Next;
		public RankControl rankControl;
		public GUITexture Overlay;
		public AudioSource Audio;
		
		/// <summary>
		/// Set at the end of dialogFinishVictory; Update also needs rankDetermined before it
		/// handles any of these buttons.
		/// </summary>
		[HideInInspector] public bool active;
	}
	
	[System.Serializable] public class OutHUD
	{
		public HudElement Lifes, SectorTime, Reason, Zones;
	}
	
	/// <summary>
	/// One text in four languages; Update and deterReason pick an entry by index into
	/// multiLangStrings and fall back to English when the chosen language's text has one character
	/// or fewer.
	/// </summary>
	[System.Serializable] public class multiLangString
	{
		public string usingName;
		public string English, German, French, Russian;
	}

    /// <summary>
    /// Optional sector countdown: current is total minus the seconds since offset, and failed
    /// latches true once current reaches zero. With total 15 and offset set at 100 s, at 106 s
    /// current is 9 and the HUD shows 9.
    /// </summary>
    [System.Serializable]
    public class SectorTimer
    {
        public bool enabled;
        public float total = 15f, current = 15f;
        public float offset = 0f;
        public bool failed;
    }

	/// <summary>
	/// Current zone counted from 1; the HUD shows zoneID - 1 as zones passed, so the starting value
	/// 1 displays 0.
	/// </summary>
	[HideInInspector] public int zoneID = 1;
	/// <summary>
	/// Half a second: the gap between each dialog button's fly-in, and the value passed to the
	/// interstitial calls.
	/// </summary>
	private float BlendInOffset = 0.5f;
	
	/// <summary>
	/// When true, Start takes the car from Car's name and the mission from LoadMissionID as set in
	/// the inspector, instead of from GlobalInit.GameState.
	/// </summary>
	public bool loadOverride;
	/// <summary>
	/// Read as a 1-based mission number, then turned into a 0-based index in Start and used that
	/// way afterwards.
	/// </summary>
	public int LoadMissionID;

	public GameObject Car;
	/// <summary>
	/// 0-based index into GlobalInit.CarStates.
	/// </summary>
	private int LoadCarID;
	public MissionProps Missions;
	public GUITexture[] StartCounter;
	public PauseDialogProps PauseDialog;
	public FinishFailedProps FinishFailed;
	public FinishVictoryProps FinishVictory;
    public OutHUD outHUD;
    /// <summary>
    /// Zone count shown after the slash in the zone HUD; fixed once the countdown ends.
    /// </summary>
    private int zonesTotal;
	private int lastZone;
	private int lastLife;

	public MenuTextButton simLoad;
    public multiLangString[] multiLangStrings;

    [HideInInspector]
    public SectorTimer sectorTimer; 
	[HideInInspector] public GameObject Player;
	[HideInInspector] public bool levelHasStarted = false, levelHasFinished = false;
	/// <summary>
	/// zonesToComplete reaching 0 during play ends the level as won; lifes reaching exactly 0 ends
	/// it as failed.
	/// </summary>
	[HideInInspector] public int lifes, zonesToComplete;
	/// <summary>
	/// Makes the fail reason show the ramp text instead of the lives text.
	/// </summary>
	[HideInInspector] public bool failByRamp = false;
    /// <summary>
    /// Set through deterSectorTimer; when true, a failed sector timer keeps deterRank from giving
    /// rank 4 or 3.
    /// </summary>
    private bool deterSectorTime = false;
    /// <summary>
    /// Level time at the end of the countdown; the level clock counts from here, so the countdown
    /// seconds are not charged.
    /// </summary>
    [HideInInspector] public float startTimeOffset;
	/// <summary>
	/// currentTime is the seconds left and timeTotal the mission limit; timeTotal - currentTime is
	/// the time used, which deterRank and deterReason compare with the mission's limits.
	/// </summary>
	private float currentTime, timeTotal;
	/// <summary>
	/// Set by deterRank after the rank is saved; dialogFinishVictory waits on it and Update needs
	/// it before handling victory buttons.
	/// </summary>
	private bool rankDetermined = false;
	private int determinedRank;
	/// <summary>
	/// Passed to the lives HUD rumble; stays false until play starts.
	/// </summary>
	private bool enableMistakeSound = false;
	private string language;
	
	private MobileCarController hudControl;
	private bool isEasy;
	
	public string lga;

	public GUITexture btnPause;



	/// <summary>
	/// Strips a leading bracketed tag, so "[x]Compact" becomes "Compact". Names that don't start
	/// with '[' or have no ']' come back unchanged.
	/// </summary>
	private string cleanName (string str)
	{
		int idx = str.IndexOf(']');
		if (str.StartsWith("[") && idx != -1)
		{
			str = str.Substring(idx + 1);
		}
		
		return str;
	}

	
	/// <summary>
	/// Order matters here: Car's name is cleaned before it is used as an ID, as the clone's search
	/// name and as the rank key, and the mission groups are pruned before the car is spawned.
	/// </summary>
	void Start (){
        btnPause.gameObject.SetActive(false);
        
        if (Car != null) {Car.name = cleanName(Car.name);}

		isEasy = GlobalInit.GameState.LoadAsEasy == 1 ? true : false; 
		
		// GameState.LoadCar is 1-based, so 1 gives car index 0; the override path maps the car's
		// name to the same 0-based index.
		LoadCarID = loadOverride ? GetIdFromString(Car.name) : GlobalInit.GameState.LoadCar - 1;
		LoadMissionID = loadOverride ? LoadMissionID : GlobalInit.GameState.LoadMission;
		// Turn the 1-based mission number into an index, then clamp it to the played difficulty's
		// array. Mission 3 with only two Easy entries gives index 2, clamped to 1.
		LoadMissionID--;
		LoadMissionID = Mathf.Clamp(LoadMissionID, 0, (isEasy ? Missions.Easy.Length : Missions.Normal.Length) - 1);
		
		if (isEasy)
		{
			// Lives and time limit come from the car's saved conditions for this mission; the zone
			// count comes from the scene's mission entry.
			lifes = GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].Lifes;
			currentTime = timeTotal = GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].TimeLimit;
			zonesToComplete = Missions.Easy[LoadMissionID].zonesToComplete;

			// DestroyImmediate removes the other difficulty's whole tree at once, while the unused
			// missions of this difficulty go through Destroy, which is deferred until after the
			// current Update loop.
			DestroyImmediate(Missions.topNormalGroup);
			
			for (int i = 0; i < Missions.Easy.Length; i++)
			{
				if (i != LoadMissionID)
				{
					Destroy(Missions.Easy[i].Group);
				}
				else
				{
					// The chosen mission's group and every descendant are switched on, so children
					// left inactive in the scene become active too.
					SetAllChildActive(Missions.Easy[i].Group, true);
				}
			}
		}
		else
		{
			lifes = GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].Lifes;
			currentTime = timeTotal = GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].TimeLimit;
			zonesToComplete = Missions.Normal[LoadMissionID].zonesToComplete;

			DestroyImmediate(Missions.topEasyGroup);
			
			for (int i = 0; i < Missions.Normal.Length; i++)
			{
				if (i != LoadMissionID)
				{
					Destroy(Missions.Normal[i].Group);
				}
				else
				{
					SetAllChildActive(Missions.Normal[i].Group, true);
				}
			}
		}
		
		// Unity names an instantiated copy after the original plus "(Clone)", which is how the
		// spawned car is found and renamed "Player"; this relies on Car's name already being
		// cleaned.
		Transform startPos = GameObject.Find("_startPos").transform;
		Instantiate(Car, startPos.position, startPos.rotation);
		Player = GameObject.Find(Car.name + "(Clone)");
		Player.name = "Player";
		// The HUD controller is looked up on the object named "Car", not on the spawned Player.
		hudControl = GameObject.Find("Car").GetComponent<MobileCarController>();
		
		// The overlay rect extends 2 pixels past each screen edge; all three overlays start
		// hidden.
		Rect offsetRect = new Rect(-2, -2, Screen.width + 4, Screen.height + 4);
		PauseDialog.Overlay.pixelInset = FinishVictory.Overlay.pixelInset = FinishFailed.Overlay.pixelInset = offsetRect;
		PauseDialog.Overlay.GetComponent<GUITexture>().enabled = FinishFailed.Overlay.GetComponent<GUITexture>().enabled = FinishVictory.Overlay.GetComponent<GUITexture>().enabled = false;
		// Depth 4 for the pause overlay; showLoadOverlay later moves it to 20 when it is reused as
		// the loading cover.
		PauseDialog.Overlay.transform.position = new Vector3(0, 0, 4);
		simLoad.gameObject.SetActive(false);
		language = GlobalInit.Setting.SysLang;
		
		// A setting of 0 mutes and stops every audio source on objects tagged "Music"; the same is
		// done for "SoundFx" below.
		if (GlobalInit.Setting.Music == 0)
		{
			GameObject[] getSoundFxs = GameObject.FindGameObjectsWithTag("Music");
			foreach (GameObject fx in getSoundFxs)
			{
				if (fx.GetComponent<AudioSource>() != null)
				{
					fx.GetComponent<AudioSource>().mute = true;
					fx.GetComponent<AudioSource>().Stop();
				}
			}
		}
		
		if (GlobalInit.Setting.Sound == 0)
		{
			GameObject[] getSoundFxs = GameObject.FindGameObjectsWithTag("SoundFx");
			foreach (GameObject fx in getSoundFxs)
			{
				if (fx.GetComponent<AudioSource>() != null)
				{
					fx.GetComponent<AudioSource>().mute = true;
					fx.GetComponent<AudioSource>().Stop();
				}
			}
		}
		
		// The finish sounds stay silent until a finish dialog plays them.
		FinishFailed.Audio.Stop();
		FinishVictory.Audio.Stop();
		
		GlobalInit.LogLevelStatus(lga, LevelLogState.Start);

        // Play does not begin here: levelHasStarted stays false until Countdown ends, so Update
        // neither counts time nor checks for a finish.
        StartCoroutine(Countdown());
	}
	
	/// <summary>
	/// Element 0 of StartCounter is a full-screen cover that fades out over 3 seconds, and every
	/// other element is shown in turn for 1 second. With three more elements after the cover, both
	/// run for 3 seconds.
	/// </summary>
	IEnumerator Countdown ()
	{
        // Volume is restored here because every path that reloads the level sets it to 0 first.
        AudioListener.volume = 1f;
		Resources.UnloadUnusedAssets();
		
		hudControl.hudVisibility(false);
        btnPause.gameObject.SetActive(false);
        for (int i = 0; i < StartCounter.Length; i++)
		{
			if (i == 0)
			{
				StartCounter[i].pixelInset = new Rect(0, 0, Screen.width + 5, Screen.height + 5);
				StartCoroutine(dialogOverlay(false, 3f, StartCounter[i]));
			}
			else
			{
				StartCounter[i].pixelInset = new Rect(-122.5f, -82.5f, 245, 165);
				StartCounter[i].enabled = false;
			}
		}
		
		for (int i = 0; i < StartCounter.Length; i++)
		{
			if (i != 0)
			{
				StartCounter[i].enabled = true;
				// WaitForSeconds runs on scaled time, so opening the pause dialog with Escape
				// during the countdown holds it too.
				yield return new WaitForSeconds(1f);
				StartCounter[i].enabled = false;
			}
		}

		foreach (GUITexture gt in StartCounter)
		{
			// All counters are destroyed, so Countdown must not run a second time in this scene.
			DestroyImmediate(gt.gameObject);
		}
		// Start the clock, then lower the zone count by one and freeze it in zonesTotal.
		// zonesToComplete 4 becomes 3, and with zoneID 1 the HUD reads 0/3.
		startTimeOffset = Time.timeSinceLevelLoad; zonesToComplete--; zonesTotal = zonesToComplete;
		// The chained assignment clears all three dialog flags.
		FinishVictory.active = false; PauseDialog.active = FinishFailed.active = FinishVictory.active; 
		hudControl.hudVisibility(true); btnPause.gameObject.SetActive(true);
		// Setting levelHasStarted last lets Update start the clock and the finish check on the
		// next frame.
		enableMistakeSound = true; levelHasStarted = enableMistakeSound;
	}

    /// <summary>
    /// Restarts the sector countdown from now, so the next Update measures elapsed sector time from
    /// this moment. It does not clear sectorTimer.failed.
    /// </summary>
    public void sectorTimeOffset()
    {
        sectorTimer.offset = Time.timeSinceLevelLoad;
    }

	/// <summary>
	/// Runs every frame, also while paused and after the finish. The clock and finish checks need
	/// levelHasStarted and not levelHasFinished, while button handling depends on each dialog's
	/// active flag.
	/// </summary>
	void Update ()
	{
		if ( levelHasStarted && !levelHasFinished)
		{
			// Remaining time: timeTotal 90, startTimeOffset 4 and level time 34 give 60 seconds
			// left.
			currentTime = timeTotal - (Time.timeSinceLevelLoad - startTimeOffset);

            if(sectorTimer.enabled && !sectorTimer.failed)
            {
                // Fades the sector display in the first frame the timer runs.
                if (!outHUD.SectorTime.visible && levelHasStarted)
                {
                    outHUD.SectorTime.blend(true);
                }

                sectorTimer.current = sectorTimer.total - (Time.timeSinceLevelLoad - sectorTimer.offset) ;
                // Shows whole seconds clamped to 0..1000, so a negative remainder reads 0.
                outHUD.SectorTime.setText(Mathf.Clamp(Mathf.RoundToInt(sectorTimer.current), 0, 1000), "sec", true);
                // Once failed is true, the else branch takes over and this timer no longer
                // updates.
                sectorTimer.failed = sectorTimer.current <= 0 ? true : false;
            }
            else if(outHUD.SectorTime.visible)
            {
                // A failed timer puts entry 0 of multiLangStrings in the display before
                // blend(false) is called; a timer that was just disabled keeps its last number.
                if (sectorTimer.failed)
                {
                    switch (language)
                    {
                        case "English": outHUD.SectorTime.setText(-1, multiLangStrings[0].English, false); break;
                        case "German": outHUD.SectorTime.setText(-1, multiLangStrings[0].German.Length > 1 ? multiLangStrings[0].German : multiLangStrings[0].English, false); break;  // 0 Undercontrol
                        case "French": outHUD.SectorTime.setText(-1, multiLangStrings[0].French.Length > 1 ? multiLangStrings[0].French : multiLangStrings[0].English, false); break;
                        case "Russian": outHUD.SectorTime.setText(-1, multiLangStrings[0].Russian.Length > 1 ? multiLangStrings[0].Russian : multiLangStrings[0].English, false); break;
                        default: outHUD.SectorTime.setText(-1, multiLangStrings[0].English, false); break;
                    }
                }

                outHUD.SectorTime.blend(false);
            }
		}

		// HUD counters are hidden before the start and while any dialog is open.
		bool showHud = !PauseDialog.active && !FinishVictory.active && !FinishFailed.active && levelHasStarted;
		outHUD.Lifes.gameObject.SetActive(showHud);
		outHUD.SectorTime.gameObject.SetActive(showHud);
		outHUD.Zones.gameObject.SetActive(showHud);
			
		// The lives counter rumbles on any change, and displayed lives never go below 0.
		if ( lifes != lastLife ) {outHUD.Lifes.doRumble(enableMistakeSound);}
		outHUD.Lifes.setText(Mathf.Max(lifes, 0), string.Empty, false); lastLife = lifes;

		// Zones rumble whenever the passed count changes.
		if ( zoneID-1 != lastZone ) {outHUD.Zones.doRumble(false);}
		outHUD.Zones.setText(zoneID-1, "/" + zonesTotal.ToString(), false); lastZone = zoneID-1;

		if ( levelHasStarted && !levelHasFinished)
		{
			// Lives or time running out takes priority over the zone count, so reaching the last
			// zone on the frame the clock hits zero counts as a fail. Setting levelHasFinished
			// first makes this fire only once.
			if (lifes == 0 || zonesToComplete == 0 || currentTime <= 0)
			{
				levelHasFinished = true;
				
				if (lifes == 0 || currentTime <= 0)
				{
					GlobalInit.LogLevelStatus(lga, LevelLogState.Fail);
					StartCoroutine(dialogFinishFailed(true));
				}
				else if (zonesToComplete == 0)
				{
					GlobalInit.LogLevelStatus(lga, LevelLogState.Success);
					StartCoroutine(dialogFinishVictory(true));
				}
			}
		}

		if (FinishFailed.active)
		{
		    // Each leave path restores time scale 1, since it is kept across a scene load, and
		    // sets volume to 0 until Countdown in the reloaded level sets it back.
		    if(Input.GetMouseButtonDown(0) && FinishFailed.Restart.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
                    Time.timeScale = 1;
                    AudioListener.volume = 0f;
                    GlobalInit.LogLevelStatus(lga, LevelLogState.RestartOnFail);
                    showLoadOverlay ();
					requestLoader(false);
			}
            if(Input.GetMouseButtonDown(0) && FinishFailed.Exit.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
                Time.timeScale = 1;
                AudioListener.volume = 0f;
                requestLoader(true);
			}
		}
		
		if (FinishVictory.active && rankDetermined)
		{
            if(Input.GetMouseButtonDown(0) && FinishVictory.Next.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
				// Next acts only when LoadMissionID + 1 is still inside the played difficulty's
				// conditions, as when it was shown. Otherwise the click is ignored.
				if (isEasy? (LoadMissionID + 1) < GlobalInit.CarStates[LoadCarID].MissionEasyConditions.Length : (LoadMissionID + 1) < GlobalInit.CarStates[LoadCarID].MissionConditions.Length)
				{
                    Time.timeScale = 1;
                    AudioListener.volume = 0f;
					// Advancing GameState.LoadMission makes the reloaded scene's Start pick the
					// next mission; VAC is the counter requestLoader checks.
					GlobalInit.GameState.LoadMission++;
					GlobalInit.GameState.VAC++;
					showLoadOverlay();
					requestLoader(false);
				}
			}
            if(Input.GetMouseButtonDown(0) && FinishVictory.Restart.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
                Time.timeScale = 1;
                AudioListener.volume = 0f;
                GlobalInit.LogLevelStatus(lga, LevelLogState.RestartOnSuccess);
                showLoadOverlay();
				requestLoader(false);
			}

            if(Input.GetMouseButtonDown(0) && FinishVictory.Exit.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
                Time.timeScale = 1;
                AudioListener.volume = 0f;
                requestLoader(true);
			}
		}
		
		// Escape or a click on the pause button opens the dialog, but never once the level has
		// finished; during the countdown only Escape can, as the button is hidden then.
		if (!PauseDialog.active && (Input.GetKeyUp(KeyCode.Escape) || (Input.GetMouseButtonDown(0) && btnPause.HitTest(Input.mousePosition))))
		{
			if (!levelHasFinished)
			{
				PauseDialog.active = true;
				hudControl.hudVisibility(false); btnPause.gameObject.SetActive(false);
				AdmobScript.s_ShowInterstitial(BlendInOffset);
			}
		}

		if (PauseDialog.active)
		{
			// Forced every frame while open, so nothing else can bring time back before Continue.
			Time.timeScale = 0; AudioListener.volume = 0f;
			PauseDialog.Overlay.GetComponent<GUITexture>().enabled = PauseDialog.Exit.GetComponent<GUIText>().enabled = PauseDialog.Restart.GetComponent<GUIText>().enabled = PauseDialog.Continue.GetComponent<GUIText>().enabled = PauseDialog.Head.GetComponent<GUIText>().enabled = true; 

			// Exit and Restart log their own state before loading.
			if (Input.GetMouseButtonDown(0) && PauseDialog.Exit.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
                Time.timeScale = 1;
                GlobalInit.LogLevelStatus(lga, LevelLogState.Cancel);
                requestLoader(true);
			}
			
			if (Input.GetMouseButtonDown(0) && PauseDialog.Restart.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
                Time.timeScale = 1;
                GlobalInit.LogLevelStatus(lga, LevelLogState.RestartOnPause);
                showLoadOverlay();
				requestLoader(false);
			}
			
			if (Input.GetMouseButtonDown(0) && PauseDialog.Continue.GetComponent<GUIText>().HitTest(Input.mousePosition))
			{
			    PauseDialog.Overlay.GetComponent<GUITexture>().enabled = PauseDialog.Exit.GetComponent<GUIText>().enabled = PauseDialog.Restart.GetComponent<GUIText>().enabled = PauseDialog.Continue.GetComponent<GUIText>().enabled = PauseDialog.Head.GetComponent<GUIText>().enabled = PauseDialog.active = false;
                // The HUD comes back only if play had begun, so pausing during the countdown
                // leaves it hidden for Countdown to show.
                if(levelHasStarted)
				hudControl.hudVisibility(true);

                AudioListener.volume = 1;
                Time.timeScale = 1;
                btnPause.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Plays the fail sound alone, hides the HUD, fades in the overlay over 1 second and flies
	/// Head, Restart and Exit in 0.5 s apart; only after the last wait does it set active and write
	/// the reason text.
	/// </summary>
	IEnumerator dialogFinishFailed (bool visible)
	{
		AdmobScript.s_ShowInterstitial(BlendInOffset);
		
		if(!FinishFailed.Audio.isPlaying)
		{
			// Every other source is muted and stopped, matched by GameObject name, so sources on
			// objects sharing the fail sound's name keep playing.
			AudioSource[] _activeAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			foreach (AudioSource _a in _activeAudios) 
			{
				if(_a.gameObject.name != FinishFailed.Audio.gameObject.name)
				{
					_a.mute = true;
					_a.Stop();
				}
			}
		FinishFailed.Audio.Play();
		}

		hudControl.hudVisibility(false);btnPause.gameObject.SetActive(false);
		FinishFailed.Overlay.GetComponent<GUITexture>().enabled = true;
		StartCoroutine(dialogOverlay(visible, 1f, FinishFailed.Overlay));
		
		StartCoroutine(Shwubble(FinishFailed.Head, visible, FinishFailed.Head.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds(BlendInOffset);
		StartCoroutine(Shwubble(FinishFailed.Restart, visible, FinishFailed.Restart.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds(BlendInOffset);
		StartCoroutine(Shwubble(FinishFailed.Exit, visible, FinishFailed.Exit.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds(BlendInOffset);

		FinishFailed.active = visible;
		deterReason();
	}
	
	/// <summary>
	/// Same sequence as the fail dialog, but after Head it starts deterRank and polls each frame
	/// until the rank is saved before the other buttons fly in.
	/// </summary>
	IEnumerator dialogFinishVictory (bool visible)
	{
		AdmobScript.s_ShowInterstitialOrVideo(BlendInOffset, null);
		
		if(!FinishVictory.Audio.isPlaying && FinishVictory.Audio != null)
		{
			AudioSource[] _activeAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			foreach (AudioSource _a in _activeAudios) 
			{
				// The two rank-animation sounds are spared too, so rankControl can still play
				// them.
				if(_a.gameObject.name != FinishVictory.Audio.gameObject.name && _a.gameObject.name != FinishVictory.rankControl.AudioStar.name && _a.gameObject.name != FinishVictory.rankControl.AudioPerfect.name)
				{
					_a.mute = true;
					_a.Stop();
				}
			}
			FinishVictory.Audio.Play();
		}
		
		hudControl.hudVisibility(false); btnPause.gameObject.SetActive(false);
		FinishVictory.Overlay.GetComponent<GUITexture>().enabled = true;
		StartCoroutine(dialogOverlay(visible, 1f, FinishVictory.Overlay));
		
		StartCoroutine(Shwubble(FinishVictory.Head, visible, FinishVictory.Head.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds(BlendInOffset);
		
		StartCoroutine(deterRank());
		
		while (!rankDetermined)
		{
			yield return new WaitForEndOfFrame();
		}
		
		StartCoroutine(Shwubble(FinishVictory.Restart, visible, FinishVictory.Restart.shwubbleParameter.fromToSide));
		// Next flies in only when another mission exists for this car at this difficulty; Update
		// makes the same check before acting on a Next click.
		if(isEasy? (LoadMissionID + 1) < GlobalInit.CarStates[LoadCarID].MissionEasyConditions.Length : (LoadMissionID + 1) < GlobalInit.CarStates[LoadCarID].MissionConditions.Length)
		{
			yield return new WaitForSeconds(BlendInOffset);
			StartCoroutine(Shwubble(FinishVictory.Next, visible, FinishVictory.Next.shwubbleParameter.fromToSide));
		}
		yield return new WaitForSeconds(BlendInOffset);
		StartCoroutine(Shwubble(FinishVictory.Exit, visible, FinishVictory.Exit.shwubbleParameter.fromToSide));
		
		FinishVictory.active = visible;
		deterReason();
	}

    /// <summary>
    /// Turns on the sector-time condition for ranking; nothing here sets it back, so it stays on
    /// until the scene reloads.
    /// </summary>
    public void deterSectorTimer()
    {
        deterSectorTime = true;
    }
	
	IEnumerator deterRank()
	{
		// Ranks run from 4 down to 1, each tier tried only if no higher one was given, using the
		// car's conditions for this mission. Rank 4 means all lives kept and time used within
		// TimePerfect. Rank 3 means all lives and within TimeGold. Both drop to 0 when sector time
		// counts and the timer failed. Rank 2 means all lives or within TimeGold, and rank 1 means
		// any life left. With Lifes 3, TimePerfect 40 and TimeGold 60, 3 lives in 50 s gives 3, 2
		// lives in 50 s gives 2, and 2 lives in 70 s gives 1.
		if (isEasy)
		{
			if (lifes == GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].Lifes && (timeTotal - currentTime) <= GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].TimePerfect)
			{ determinedRank = deterSectorTime ? (sectorTimer.failed ? 0 : 4) : 4; }
		}
		else if (lifes == GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].Lifes && (timeTotal - currentTime) <= GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].TimePerfect)
		{ determinedRank = deterSectorTime ? (sectorTimer.failed ? 0 : 4) : 4; }
		
		if (isEasy)
		{
			if (determinedRank == 0)
			if (lifes == GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].Lifes && (timeTotal - currentTime) <= GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].TimeGold)
			{ determinedRank = deterSectorTime ? (sectorTimer.failed ? 0 : 3) : 3; }
		}
		else if (determinedRank == 0 && lifes == GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].Lifes && (timeTotal - currentTime) <= GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].TimeGold)
		{ determinedRank = deterSectorTime ? (sectorTimer.failed ? 0 : 3) : 3; }
		
		if (isEasy)
		{
			if (determinedRank == 0)
			if (lifes == GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].Lifes || (timeTotal - currentTime) <= GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].TimeGold)
			{ determinedRank = 2; }
		}
		else if (determinedRank == 0 && (lifes == GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].Lifes || (timeTotal - currentTime) <= GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].TimeGold))
		{ determinedRank = 2; }
		
		if (determinedRank == 0 && lifes > 0)
		{determinedRank = 1;}

		// The stored rank is only raised, never lowered; the mission key is the 1-based number and
		// the car key is the cleaned car name.
		if (determinedRank > GlobalInit.GameState.getRank(Car.name, LoadMissionID + 1, isEasy))
		{
			GlobalInit.GameState.setRank(Car.name, LoadMissionID + 1, determinedRank, isEasy);
		}
		
		// One frame passes before the animation starts and the flag is set.
		yield return new WaitForEndOfFrame();
		FinishVictory.rankControl.callRankAnim(determinedRank);
		rankDetermined = true;
	}
	
	/// <summary>
	/// Builds the reason lines for the finish dialog. Each candidate text is picked by index into
	/// multiLangStrings with the same English fallback, and the final string keeps only the lines
	/// that fit the open dialog: lives and ramp on failure, time, lives and sector on victory.
	/// </summary>
	void deterReason ()
	{
		string timeoverText = string.Empty;
		string ramp = string.Empty;
		string lifesGold = string.Empty;
		string timeGold = string.Empty;
		string timeZone = string.Empty;
		
		// Index 3 applies when no lives are left.
		if (lifes == 0)
		{
			int MLSID = 3;
			switch (language)
			{
				case "English":	timeoverText = multiLangStrings[MLSID].English; break;
				case "German":	timeoverText = multiLangStrings[MLSID].German.Length > 1 ? multiLangStrings[MLSID].German : multiLangStrings[MLSID].English; break;
				case "French":	timeoverText = multiLangStrings[MLSID].French.Length > 1 ? multiLangStrings[MLSID].French : multiLangStrings[MLSID].English; break;
				case "Russian":	timeoverText = multiLangStrings[MLSID].Russian.Length > 1 ? multiLangStrings[MLSID].Russian : multiLangStrings[MLSID].English; break;
				default:		timeoverText = multiLangStrings[MLSID].English; break;
			}
		}
		
		if (failByRamp)
		{
			int MLSID = 6;
			switch (language)
			{
				case "English":	ramp = multiLangStrings[MLSID].English; break;
				case "German":	ramp = multiLangStrings[MLSID].German.Length > 1 ? multiLangStrings[MLSID].German : multiLangStrings[MLSID].English; break;  // 6 Ramp
				case "French":	ramp = multiLangStrings[MLSID].French.Length > 1 ? multiLangStrings[MLSID].French : multiLangStrings[MLSID].English; break;
				case "Russian":	ramp = multiLangStrings[MLSID].Russian.Length > 1 ? multiLangStrings[MLSID].Russian : multiLangStrings[MLSID].English; break;
				default:		ramp = multiLangStrings[MLSID].English; break;
			}
		}
		
		// Time used at or past TimeGold adds entry 5; with TimeGold 60, finishing after 60 s or
		// more adds it.
		if (isEasy)
		{
			if ((timeTotal - currentTime) >= GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].TimeGold)
			{
				int MLSID = 5;
				switch (language)
				{
					case "English":	timeGold = multiLangStrings[MLSID].English; break;
					case "German":	timeGold = multiLangStrings[MLSID].German.Length > 1 ? multiLangStrings[MLSID].German : multiLangStrings[MLSID].English; break;  // 5 Overtime
					case "French":	timeGold = multiLangStrings[MLSID].French.Length > 1 ? multiLangStrings[MLSID].French : multiLangStrings[MLSID].English; break;
					case "Russian":	timeGold = multiLangStrings[MLSID].Russian.Length > 1 ? multiLangStrings[MLSID].Russian : multiLangStrings[MLSID].English; break;
					default:		timeGold = multiLangStrings[MLSID].English; break;
				}
			}
		}
		else if ((timeTotal - currentTime) >= GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].TimeGold)
		{
			int MLSID = 5;
			switch (language)
			{
				case "English":	timeGold = multiLangStrings[MLSID].English; break;
				case "German":	timeGold = multiLangStrings[MLSID].German.Length > 1 ? multiLangStrings[MLSID].German : multiLangStrings[MLSID].English; break;  // 5 Overtime
				case "French":	timeGold = multiLangStrings[MLSID].French.Length > 1 ? multiLangStrings[MLSID].French : multiLangStrings[MLSID].English; break;
				case "Russian":	timeGold = multiLangStrings[MLSID].Russian.Length > 1 ? multiLangStrings[MLSID].Russian : multiLangStrings[MLSID].English; break;
				default:		timeGold = multiLangStrings[MLSID].English; break;
			}
		}
		
		// Entry 4 applies only when some lives were lost but at least one is left.
		if (isEasy)
		{
			if (lifes < GlobalInit.CarStates[LoadCarID].MissionEasyConditions[LoadMissionID].Lifes && lifes > 0)
			{
				int MLSID = 4;
				switch (language)
				{
					case "English":	lifesGold = multiLangStrings[MLSID].English; break;
					case "German":	lifesGold = multiLangStrings[MLSID].German.Length > 1 ? multiLangStrings[MLSID].German : multiLangStrings[MLSID].English; break;  // 4 Lifes
					case "French":	lifesGold = multiLangStrings[MLSID].French.Length > 1 ? multiLangStrings[MLSID].French : multiLangStrings[MLSID].English; break;
					case "Russian":	lifesGold = multiLangStrings[MLSID].Russian.Length > 1 ? multiLangStrings[MLSID].Russian : multiLangStrings[MLSID].English; break;
					default:		lifesGold = multiLangStrings[MLSID].English; break;
				}
			}
		}
		else if (lifes < GlobalInit.CarStates[LoadCarID].MissionConditions[LoadMissionID].Lifes && lifes > 0)
		{
			int MLSID = 4;
			switch (language)
			{
				case "English":	lifesGold = multiLangStrings[MLSID].English; break;
				case "German":	lifesGold = multiLangStrings[MLSID].German.Length > 1 ? multiLangStrings[MLSID].German : multiLangStrings[MLSID].English; break;  // 4 Lifes
				case "French":	lifesGold = multiLangStrings[MLSID].French.Length > 1 ? multiLangStrings[MLSID].French : multiLangStrings[MLSID].English; break;
				case "Russian":	lifesGold = multiLangStrings[MLSID].Russian.Length > 1 ? multiLangStrings[MLSID].Russian : multiLangStrings[MLSID].English; break;
				default:		lifesGold = multiLangStrings[MLSID].English; break;
			}
		}

        // Entry 2 applies only when the sector countdown's current value is 0 or below.
        if (sectorTimer.current <= 0)
        {
            int MLSID = 2;
            switch (language)
            {
                case "English": timeZone = multiLangStrings[MLSID].English; break;
                case "German": timeZone = multiLangStrings[MLSID].German.Length > 1 ? multiLangStrings[MLSID].German : multiLangStrings[MLSID].English; break;  // 2 timeZone
                case "French": timeZone = multiLangStrings[MLSID].French.Length > 1 ? multiLangStrings[MLSID].French : multiLangStrings[MLSID].English; break;
                case "Russian": timeZone = multiLangStrings[MLSID].Russian.Length > 1 ? multiLangStrings[MLSID].Russian : multiLangStrings[MLSID].English; break;
                default: timeZone = multiLangStrings[MLSID].English; break;
            }
        }
		
		// The lives line is left out when the ramp caused the fail, so only one of the two shows.
		// Each kept line ends with a newline.
		string reasonText = (timeoverText.Length > 0 && FinishFailed.active && !failByRamp ? timeoverText + "\n" : string.Empty) +
			(ramp.Length > 0 && FinishFailed.active ? ramp + "\n" : string.Empty) +
			(timeGold.Length > 0 && FinishVictory.active ? timeGold + "\n" : string.Empty) +
			(lifesGold.Length > 0 && FinishVictory.active ? lifesGold + "\n" : string.Empty) + 
            (timeZone.Length > 0 && FinishVictory.active ? timeZone + "\n": string.Empty);
		
		if (reasonText.Length > 0)
		{
			outHUD.Reason.setText(-1, reasonText, false);
			outHUD.Reason.blend(true);
		}
		else
		{
			// With nothing to show, the Reason element is destroyed rather than hidden, so it
			// cannot be shown again in this scene.
			Destroy(outHUD.Reason.gameObject);
		}
	}
	
	/// <summary>
	/// Reuses the pause overlay as an opaque grey loading cover moved to depth 20 and shows
	/// simLoad; called before a reload of this scene, not before a menu exit.
	/// </summary>
	void showLoadOverlay ()
	{
		simLoad.gameObject.SetActive(true);
		PauseDialog.Overlay.color = new Color(.5f, .5f, .5f, 1);
		PauseDialog.Overlay.transform.position = new Vector3(0, 0, 20);
		PauseDialog.Overlay.GetComponent<GUITexture>().enabled = true;
	}
	
	/// <summary>
	/// Fades element's alpha over duration seconds of level time, then sets its enabled state.
	/// Fading out runs alpha from 1 down to 0 and fading in from 0 up to 1, with RGB held at 0.5.
	/// Half a second into a 1-second fade the ratio is 0.5, so alpha is 0.5 either way. The loop
	/// ends once 0.01 s or less remain, so the last step can stop just short of the end value.
	/// </summary>
	IEnumerator dialogOverlay (bool enable, float duration, GUITexture element)
	{
		float _timeOffset = Time.timeSinceLevelLoad; float _durationTotal = duration;
		Color _color = !enable ? new Color(.5f, .5f, .5f, .5f) : new Color(.5f, .5f, .5f, 0f);
		element.color = _color;
		
		while (duration > 0.01f)
		{
			duration = _durationTotal - (Time.timeSinceLevelLoad - _timeOffset);
			
			_color.a = !enable ? Mathf.Lerp(0f, 1f, duration / _durationTotal) : Mathf.Lerp(1f, 0f, duration / _durationTotal);
			element.color = _color;
			
			yield return new WaitForEndOfFrame();
		}

		element.GetComponent<GUITexture>().enabled = enable;
	}
	
	/// <summary>
	/// Slides a button in from, or out to, a point off its side while fading its text, then sets
	/// the component's enabled flag to flyIn.
	/// </summary>
	IEnumerator Shwubble (MenuTextButton button, bool flyIn, MenuTextButton.ShwubbleProps.Side dir)
	{
		Color _color = button.fonts.CustomColor;
		
		// Speed is clamped to 0.1..10; the slide takes about 1 / speed seconds, so speed 2 takes
		// half a second.
		float _lerp = 0f; float _driveSpeed = Mathf.Clamp(button.shwubbleParameter.DriveSpeed, 0.1f, 10f);
		Vector2 _origine = new Vector2(button.Position.x, button.Position.y);
		float _outside = 0f; float _fromPos = 0f; float _toPos = 0f;
		
		if (dir == MenuTextButton.ShwubbleProps.Side.Left || dir == MenuTextButton.ShwubbleProps.Side.Right)
		{
			// The off-screen point is the origin coordinate plus DistanceInPercent, negated for
			// Left or Bottom. x 0.5 and distance 0.6 give 1.1 for Right and -1.1 for Left, and
			// flying in runs from there to 0.5.
			_outside = dir == MenuTextButton.ShwubbleProps.Side.Left ? -(_origine.x + button.shwubbleParameter.DistanceInPercent) : _origine.x + button.shwubbleParameter.DistanceInPercent;
			_fromPos = !flyIn ? _origine.x : _outside;
			_toPos = !flyIn ? _outside : _origine.x;
		}
		else
		{
			_outside = dir == MenuTextButton.ShwubbleProps.Side.Bottom ? -(_origine.y + button.shwubbleParameter.DistanceInPercent) : _origine.y + button.shwubbleParameter.DistanceInPercent;
			_fromPos = !flyIn ? _origine.y : _outside;
			_toPos = !flyIn ? _outside : _origine.y;
		}
		
		// Waits CallOffset before the text is enabled, starting opaque for a fly-out and
		// transparent for a fly-in.
		yield return new WaitForSeconds(button.shwubbleParameter.CallOffset);
		button.GetComponent<GUIText>().material.color = !flyIn ? new Color(_color.r, _color.g, _color.b, 1f) : new Color(_color.r, _color.g, _color.b, 0f);
		button.GetComponent<GUIText>().enabled = true;
		
		while (_lerp < 1f)
		{
			_lerp += Time.deltaTime * _driveSpeed;
			
			// Mathf.Lerp clamps its factor, so the final step lands exactly on the target even
			// when _lerp passes 1.
			button.transform.position = dir == MenuTextButton.ShwubbleProps.Side.Left || dir == MenuTextButton.ShwubbleProps.Side.Right ? new Vector3(Mathf.Lerp(_fromPos, _toPos, _lerp), _origine.y, button.Position.zOrder) : new Vector3(_origine.x, Mathf.Lerp(_fromPos, _toPos, _lerp), button.Position.zOrder);
			
			// Fly-in alpha is _lerp squared, so it rises slowly at first; fly-out subtracts _lerp
			// from the custom colour's alpha.
			button.GetComponent<GUIText>().material.color = !flyIn ? new Color(_color.r, _color.g, _color.b, _color.a - _lerp) : new Color(_color.r, _color.g, _color.b, Mathf.Pow(_lerp, 2));
			
			yield return new WaitForEndOfFrame();
		}
		
		// This sets the MenuTextButton component's flag, not the GUIText's.
		button.enabled = flyIn;
	}
	
	/// <summary>
	/// Maps the five car names to indexes 0..4; any other name, such as one still carrying a
	/// bracket tag, gives 0.
	/// </summary>
	int GetIdFromString (string name)
	{
		int ID = 0;
		switch (name)
		{
			case "Compact": ID = 0; break;
			case "Elegant": ID = 1; break;
			case "Mountain": ID = 2; break;
			case "Country": ID = 3; break;
			case "Villain": ID = 4; break; 
		}
		return ID;
	}
	
	/// <summary>
	/// Resets GameState.VAC to 0 once it reaches 4 or more. It then loads the "loader_mm" scene
	/// when menu is true, or the current scene again otherwise.
	/// </summary>
	void requestLoader (bool menu)
	{
		if (GlobalInit.GameState.VAC >= 4)
		{
			GlobalInit.GameState.VAC = 0;
			if (menu)
			{
				Application.LoadLevel("loader_mm");	
			}
			else
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
		else
		{
			if (menu)
			{
				Application.LoadLevel("loader_mm");	
			}
			else
			{
				Application.LoadLevel(Application.loadedLevel);	
			}
		}
	}

    /// <summary>
    /// Recursively sets active on the object and every descendant, depth first.
    /// </summary>
    private void SetAllChildActive(GameObject go, bool state)
    {
        go.SetActive(state);
        foreach (Transform child in go.transform)
           SetAllChildActive(child.gameObject, state);
    }
}
