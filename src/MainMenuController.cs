/*
 * Runs a menu scene in Unity made of several submenus (main, options, control sizing, credits, car
 * selection, difficulty and missions), each with an active flag that Update polls for mouse clicks
 * and Escape. A click usually starts one Vis* coroutine to hide the current submenu and another to
 * show the next; these stagger Shwubble fly-and-fade animations of the submenu's buttons by
 * BlendInOffset and set the active flag. csIndex is shared state: it picks the entry whose camera
 * pose LateUpdate eases toward and the car spawnCar shows, and csIndex - 1 indexes
 * GlobalInit.CarStates. Choosing a mission stores car, mission number and difficulty in
 * GlobalInit.GameState and loads the "loader" scene.
 */
using UnityEngine;
using System.Collections;

public class MainMenuController : MonoBehaviour 
{
	public float        Version;
	/// <summary>
	/// Clamped in Start to 0.05–5 seconds; each Vis* coroutine waits this long between starting
	/// consecutive Shwubble animations.
	/// </summary>
	public float		BlendInOffset;		// waiting in each flying call
	/// <summary>
	/// A Vis* coroutine that shows a submenu waits this long first, so the outgoing submenu can fly
	/// out; VisMainMenu adds another 0.5 s.
	/// </summary>
	public float		MenuOutTime;		// defines the waitin time between blending in & out

	
	public AudioSource	Music;
	public MainMenuProps mainMenu;			// container for main menu properties
	public OptionsMenuProps optionMenu;		// container for option menu properties
	public ControlSizeMenuProps controlMenu;// container for controller menu properties
	public CreditsMenuProps creditsMenu;	// container for credits menu properties
	public SelectionMenuProps carSelectionMenu;	// container for car selection menu properties
	public DifficultyMenuProps difficultyMenu;	// container for difficulty menu properties
	public MissionMenuProps MissionMenu;		// container for mission menu properties
	public NoticePop noticePopup;
	
	/// <summary>
	/// Index 0 supplies the camera pose while csIndex is 0 on the main menu; indexes 1..csLength
	/// are the cars, entry[i] matching GlobalInit.CarStates[i - 1].
	/// </summary>
	public EntryProps[] entry;				// car entry
	public Transform    camTarget; 			// origine & target position of the camera 
	public CarMaterials CarMat;				// temporary container for instances of car-materials
	/// <summary>
	/// 0 on the main menu and 1..csLength during car selection; it is also what gets stored as
	/// GameState.LoadCar.
	/// </summary>
	public int csIndex;				// selection in the mainmenu
	
	/// <summary>
	/// Set to this object's own transform in Start, so LateUpdate moves and turns the object this
	/// script sits on.
	/// </summary>
	private Transform   camPos;				// reference of the starting transform of the camera
	private Transform   alignShadow;		// shadow beneath the car(s)
	/// <summary>
	/// The physics transform of the shown car; Update makes alignShadow follow it.
	/// </summary>
	private Transform	activeCar;			// shows which car model is active instead of the entry transform
	/// <summary>
	/// Highest valid index into entry, which is also the last selectable car; with 5 entries it is
	/// 4.
	/// </summary>
	private int		    csLength;			// maximal entries in the mainmenu
	private int			getRank;
	private int			lastQuality;		// defines the quality-selection before opening the graphic settings
	/// <summary>
	/// Zero-based page of six missions; page p shows mission numbers 1 + p*6 to 6 + p*6.
	/// </summary>
	private int 		pageIndex;			// defines the page level within the mission menu
    private int         useBackLink;
	
	/// <summary>
	/// Stars earned and possible per difficulty, filled by readStats and shown in the car selection
	/// and difficulty menus.
	/// </summary>
	private int carsEasyRank;
	private int carsNormalRank;
	private int possibleStarsEasy;
	private int possibleStarsNormal;
	
	/// <summary>
	/// Set by refreshCarState for the shown car; while either is true the car selection Start click
	/// is ignored.
	/// </summary>
	private bool commingSoonState;
	private bool lockedState;
	
	/// <summary>
	/// Picked on the difficulty menu; passed to every getRank call and stored as LoadAsEasy (1
	/// easy, 0 normal).
	/// </summary>
	private bool easyMode;
	/// <summary>
	/// True for 0.5 s after spawnCar (see waitBetween); blocks Next, Previous and spawnCar itself
	/// during that time.
	/// </summary>
	private bool waitThruBlend;

#region
    private float fbGrown = 0.0f;
    private float fbShrink = 0.0f;
    private Rect fbRect;
#endregion
	
	public string lac = string.Empty;
	
	
	/// <summary>
	/// Sets up the scene once: the mission overlay, car parking, music and the first menu, either
	/// directly or after the quality notice.
	/// </summary>
	void Start () 
    {
        // Keeps the stagger delay between 0.05 and 5 seconds, whatever the inspector holds.
        BlendInOffset = Mathf.Clamp(BlendInOffset,0.05f, 5.0f);

        // Updates unknown or new missions for Players, if game is updated on Player-side
        GlobalInit.GameState.checkUpdatedMissions();

        // Builds a full-screen grey GUITexture at alpha 0 that MissionMenusOverlay later fades in
        // and out behind the difficulty and mission menus.
        if (MissionMenu.overlay != null)
        {
            GameObject over = new GameObject("missionsOverlay");
            // The inset uses the screen size at Start, so it covers the whole screen at that
            // resolution.
            Rect overRect = new Rect(0.0f, 0.0f, (float)Screen.width, (float)Screen.height);
            Color overColor = new Color(0.5f, 0.5f, 0.5f, 0.0f);
            over.AddComponent(typeof(GUITexture));

            over.GetComponent<GUITexture>().texture = MissionMenu.overlay;
            over.GetComponent<GUITexture>().pixelInset = overRect;
            over.GetComponent<GUITexture>().color = overColor;

            MissionMenu.guiOverlay = over.GetComponent<GUITexture>();
        }

		// Basic Setup
		camPos    					= transform;		
		csIndex				= 0;
		// With entry holding the main menu pose at 0, this makes 1..csLength the car range that
		// Next and Previous cycle through.
		csLength					= entry.Length - 1;
		
		// Credits
		creditsMenu.logoA.enabled 	= 
		creditsMenu.logoB.enabled	=
		creditsMenu.logoC.enabled 	= false;
		
		// Mission-Menu PageIndex
		pageIndex							= 0;

        // PlayerPrefs.GetInt returns 0 when the key does not exist yet.
        useBackLink = PlayerPrefs.GetInt("GsSBL");

        string sUBL;
        switch (useBackLink)
        {
            case 0: sUBL = "g"; break;
            case 1: sUBL = "s"; break;
            case 2: sUBL = "w"; break;
            default: sUBL = "undefined"; break;
        }
		
		// Version
		(mainMenu.Version).GetComponent<GUIText>().text =  string.Empty;
		
		
		// Stop every single car from driving on the start and prepare the positioning for first blending
		for (int i = 0; i < entry.Length; i++) 
		{
			// Entries without a visual are skipped; cars are made kinematic so physics cannot move
			// them, then parked at their store points until spawnCar picks one.
			if (entry[i].visual != null) 
			{
				entry[i].rigidbody.isKinematic   = true;
				entry[i].rigidbody.transform.position   = entry[i].storePoint.position;
			}
		}
		
		// Music-Setup
		Music.volume = 0.0f;
		if (GlobalInit.Setting.Music == 0) Music.Stop();

		// Snapshot taken once per scene load; the options Back handler compares against it to see
		// whether quality changed.
		lastQuality = GlobalInit.Setting.Quality;

		difficultyMenu.underlay.GetComponent<GUITexture>().enabled = false;

		// Titel-Call
		if (PlayerPrefs.HasKey("YouKnowAboutQuality"))	StartCoroutine(VisMainMenu(true));
		else StartCoroutine(showPopup());
	}

	/// <summary>
	/// Spawns the quality notice prefab, polls every frame until its clone can no longer be found
	/// by name, then records the key and shows the main menu.
	/// </summary>
	IEnumerator showPopup() 
	{
		// Quality
		Instantiate(Resources.Load("Prefabs/notice_quality"));
		
		while (GameObject.Find("notice_quality(Clone)"))
		{
			yield return new WaitForEndOfFrame();
		}
		
		PlayerPrefs.SetInt("YouKnowAboutQuality", 1);
		StartCoroutine(VisMainMenu(true));
	}
	
	/// <summary>
	/// Each submenu block runs when its active flag is set, so a click or Escape is handled by
	/// every active submenu in that frame; most Vis* coroutines clear the flag at once when hiding,
	/// but VisMainMenu clears it only after its animations.
	/// </summary>
	void Update () 
	{
		//*** Main Menu ***//
		if (mainMenu.active) 
		{
			// Start
			if (Input.GetMouseButtonDown(0) && mainMenu.Start.guiText.HitTest(Input.mousePosition)) 
			{
				// Shows the first car's name because csIndex becomes 1 below, which maps to
				// CarStates[0].
				carSelectionMenu.carName.guiText.text = GlobalInit.CarStates[0].Name;
				
				StartCoroutine(VisMainMenu(false));
				StartCoroutine(VisCarSelection(true));

				// Selecting index 1 shows the first car and makes LateUpdate ease the camera
				// toward entry[1].
				csIndex 			= 1;
				spawnCar();
			}
			
			// Options
			if (Input.GetMouseButtonDown(0) && mainMenu.Options.guiText.HitTest(Input.mousePosition)) 
			{
				StartCoroutine(VisMainMenu(false));
				StartCoroutine(VisOptions(true));
			}
			
			// Credits
			if (Input.GetMouseButtonDown(0) && mainMenu.Credits.guiText.HitTest(Input.mousePosition)) 
			{
				StartCoroutine(VisMainMenu(false));
				StartCoroutine(VisCredits(true));
			}
			
			// Exit
			if ((Input.GetMouseButtonDown(0) && mainMenu.Exit.guiText.HitTest(Input.mousePosition)) || Input.GetKeyUp(KeyCode.Escape)) 
			{
				// Shwubble clears clickable while a button animates, so Exit or Escape does
				// nothing until the button has settled.
				if (mainMenu.Exit.clickable) 
				{
					Application.Quit();
				}
			}
			
			// More
			if (Input.GetMouseButtonDown(0) && mainMenu.More.HitTest(Input.mousePosition)) 
			{
				// Sys is a separate class whose code is not in this file; this handler and the
				// next only forward the click.
				Sys.MoreGame();
			}
			
			// Fakkebuk
			if (Input.GetMouseButtonDown(0) && mainMenu.Fakkebuk.HitTest(Input.mousePosition) && mainMenu.Fakkebuk.enabled) 
			{
				Sys.RateGame();
			}
		}
		
		
		
	
		//*** Option Menu ***//
		if (optionMenu.active) 
		{
			if ((Input.GetMouseButtonDown(0) && optionMenu.Back.guiText.HitTest(Input.mousePosition)) || Input.GetKeyUp(KeyCode.Escape)) 
			{
				if (optionMenu.Back.clickable) 
				{
					// A changed quality is kept only when SysMem is 1, by reloading "loader_mm".
					// Otherwise the old quality is restored before going back. lastQuality is set
					// only in Start, so the reload is what picks up the new value.
					if (lastQuality != GlobalInit.Setting.Quality)
                    {
						if (GlobalInit.Setting.SysMem == 1) 
						{
							Application.LoadLevel("loader_mm");
						}
						else 
						{
							GlobalInit.Setting.Quality = lastQuality;
							StartCoroutine(VisMainMenu(true));
							StartCoroutine(VisOptions(false));
						}
                    }
                    else {
                        StartCoroutine(VisMainMenu(true));
                        StartCoroutine(VisOptions(false));
                    }
				}

			}
			
			// Sound-Fx Selection
			if (Input.GetMouseButtonDown(0)) 
			{
				// Clicking either the label or its switch toggles the setting, and the switch
				// caption is refreshed from the new value.
				if (optionMenu.SoundFx.guiText.HitTest(Input.mousePosition) || optionMenu.SoundFxSwitch.guiText.HitTest(Input.mousePosition)) 
				{
					// Any value of 1 or more becomes 0 and 0 becomes 1, so the setting stays a 0/1
					// flag.
					GlobalInit.Setting.Sound = (GlobalInit.Setting.Sound >= 1) ? 0 : 1;
					optionMenu.SoundFxSwitch.SwitchAltCaption(GlobalInit.Setting.Sound);
				}
			}

			
			// Music-Selection
			if (Input.GetMouseButtonDown(0)) 
			{
				if (optionMenu.MusicMenu.guiText.HitTest(Input.mousePosition) || optionMenu.MusicMenuSwitch.guiText.HitTest(Input.mousePosition)) 
				{
					GlobalInit.Setting.Music = (GlobalInit.Setting.Music >= 1) ? 0 : 1;
					optionMenu.MusicMenuSwitch.SwitchAltCaption(GlobalInit.Setting.Music);
					
					// Pause rather than Stop, so switching music back on resumes where it left
					// off.
					if 		(Music.isPlaying  && GlobalInit.Setting.Music == 0) 	Music.Pause();
					else if (!Music.isPlaying && GlobalInit.Setting.Music == 1) 	Music.Play();
				}
			}
			
			
			// Quality-Selection
			if (Input.GetMouseButtonDown(0)) 
			{
				if (optionMenu.Quality.guiText.HitTest(Input.mousePosition) || optionMenu.QualitySwitch.guiText.HitTest(Input.mousePosition)) 
				{
					// Cycles 0, 1, 2, 3 and back to 0; a value above 3 also wraps to 0.
					GlobalInit.Setting.Quality = (GlobalInit.Setting.Quality >= 3) ? 0 : GlobalInit.Setting.Quality + 1;
					optionMenu.QualitySwitch.SwitchAltCaption(GlobalInit.Setting.Quality);
				}
			}

            // Mirror HUD-Selection
            if (Input.GetMouseButtonDown(0))
            {
                if (optionMenu.MirrorHud.guiText.HitTest(Input.mousePosition) || optionMenu.MirrorHudSwitch.guiText.HitTest(Input.mousePosition))
                {
                    GlobalInit.Setting.MirrorHud = (GlobalInit.Setting.MirrorHud >= 1) ? 0 : 1;
                    optionMenu.MirrorHudSwitch.SwitchAltCaption(GlobalInit.Setting.MirrorHud);
                }
            }

            // Control-Selection
            if (Input.GetMouseButtonDown(0))
            {
                if (optionMenu.InputType.guiText.HitTest(Input.mousePosition) || optionMenu.InputTypeSwitch.guiText.HitTest(Input.mousePosition))
                {
                    // Cycles 0, 1, 2 and back to 0.
                    GlobalInit.Setting.InputHud = (GlobalInit.Setting.InputHud >= 2) ? 0 : GlobalInit.Setting.InputHud + 1;
                    optionMenu.InputTypeSwitch.SwitchAltCaption(GlobalInit.Setting.InputHud);
                }
            }

            // Automatic Reverse-Selection
            if (Input.GetMouseButtonDown(0))
            {
                if (optionMenu.AutoRev.guiText.HitTest(Input.mousePosition) || optionMenu.AutoRevSwitch.guiText.HitTest(Input.mousePosition))
                {
                    GlobalInit.Setting.AutoReverse = (GlobalInit.Setting.AutoReverse >= 1) ? 0 : 1;
                    optionMenu.AutoRevSwitch.SwitchAltCaption(GlobalInit.Setting.AutoReverse);
                }
            }

            // Setup Controls
            if (Input.GetMouseButtonDown(0))
            {
                if (optionMenu.SetControlSize.guiText.HitTest(Input.mousePosition))
                {
                    // Showing the control menu makes controlMenu.Node active through
                    // VisControlMenu.
                    StartCoroutine(VisControlMenu(true));
                    StartCoroutine(VisOptions(false));
                }
            }
		}
		
		

		//*** Controller Menu **//
		if (controlMenu.active) 
		{
            // Back
            if ((Input.GetMouseButtonDown(0) && controlMenu.Back.guiText.HitTest(Input.mousePosition)) || Input.GetKeyUp(KeyCode.Escape)) 
			{
				if (controlMenu.Back.clickable) 
				{
					// Logs the action with the lac string before returning to the options menu.
					GlobalInit.LogActionCall(lac, ActionName.SetButtonScale);

					StartCoroutine(VisOptions(true));
					StartCoroutine(VisControlMenu(false));
				}
            }
		}

		
		
		//*** Credit's Menu ***//
		if (creditsMenu.active) 
		{
			// Back
			if ((Input.GetMouseButtonDown(0) && creditsMenu.back.guiText.HitTest(Input.mousePosition)) || Input.GetKeyUp(KeyCode.Escape)) 
			{
				if (creditsMenu.back.clickable) 
				{
					StartCoroutine(VisMainMenu(true));
					StartCoroutine(VisCredits(false));
				}
			}
		}
		
		
		
		//*** Car Selection Menu ***//
		if (carSelectionMenu.active) 
		{
			// Back
			if ((Input.GetMouseButtonDown(0) && carSelectionMenu.back.guiText.HitTest(Input.mousePosition)) || Input.GetKeyUp(KeyCode.Escape)) 
			{
				if (carSelectionMenu.back.clickable) 
				{
					StartCoroutine(VisMainMenu(true));
					StartCoroutine(VisCarSelection(false));
					// Index 0 sends the camera back to the main menu pose in LateUpdate.
					csIndex 		= 0;
				}
			}
			
			// Next
			if (Input.GetMouseButtonDown(0) && carSelectionMenu.next.guiText.HitTest(Input.mousePosition) && carSelectionMenu.next.clickable && !waitThruBlend) 
			{
				// Wraps forward: with csLength 4, index 4 goes to 1 and index 2 to 3; the clamp
				// keeps any other value inside 1..csLength.
				csIndex = (csIndex >= csLength) ? 1 : Mathf.Clamp(csIndex + 1, 1, csLength);

				// CarStates is offset by one against entry, so car entry 3 uses CarStates[2].
				carSelectionMenu.carName.guiText.text = GlobalInit.CarStates[csIndex - 1].Name;
				
				// spawnCar shows the new car and starts the 0.5 s lock; refreshCarState then sets
				// locked and coming-soon state and the star display.
				spawnCar();
				refreshCarState();
			}
			
			// Previous		
			if (Input.GetMouseButtonDown(0) && carSelectionMenu.previous.guiText.HitTest(Input.mousePosition) && carSelectionMenu.previous.clickable && !waitThruBlend) 
			{
				// Wraps backward: index 1 goes to csLength, e.g. 4, and index 3 to 2.
				csIndex = (csIndex <= 1) ? csLength : Mathf.Clamp(csIndex - 1, 1, csLength);
				
				carSelectionMenu.carName.guiText.text = GlobalInit.CarStates[csIndex - 1].Name;
				
				spawnCar();
				refreshCarState();
			}
			
			
			// Start
			if (Input.GetMouseButtonDown(0) && !lockedState && !commingSoonState && carSelectionMenu.start.guiText.HitTest(Input.mousePosition)) 
			{
				// The mission menu always opens on its first page after a new car is started.
				pageIndex = 0;
				StartCoroutine(VisCarSelection(false));
				StartCoroutine(VisDifficultyMenu(true));
			}

		}
		
		
		//*** Difficulty Menu ***//
		if (difficultyMenu.active) 
		{
			// Back
			if ((Input.GetMouseButtonDown(0) && difficultyMenu.back.guiText.HitTest(Input.mousePosition)) || Input.GetKeyUp(KeyCode.Escape)) 
			{
				if (difficultyMenu.back.clickable) 
				{
					// VisCarSelection calls refreshCarState again when it shows, so the star
					// display is rebuilt.
					StartCoroutine(VisCarSelection(true));
					StartCoroutine(VisDifficultyMenu(false));
				}
			}
			
			// Easy
			if (Input.GetMouseButtonDown(0) && difficultyMenu.easy.guiText.HitTest(Input.mousePosition)) 
			{
				// easyMode must be set before VisMissionMenu runs, because that coroutine builds
				// its title from it right away.
				easyMode = true;
				StartCoroutine(VisDifficultyMenu(false));
				StartCoroutine(VisMissionMenu(true));
			}
			
			// Normal
			if (Input.GetMouseButtonDown(0) && difficultyMenu.normal.guiText.HitTest(Input.mousePosition)) 
			{
				easyMode = false;
				StartCoroutine(VisDifficultyMenu(false));
				StartCoroutine(VisMissionMenu(true));
			}
		}
		
		
		//*** Mission Menu ***//
		if (MissionMenu.active) 
		{
			// Back
			if ((Input.GetMouseButtonDown(0) && MissionMenu.back.guiText.HitTest(Input.mousePosition)) || Input.GetKeyUp(KeyCode.Escape)) 
			{
				if (MissionMenu.back.clickable) 
				{
					// Back from missions goes directly to car selection; VisMissionMenu(false)
					// fades the grey overlay back out.
					StartCoroutine(VisMissionMenu(false));
					StartCoroutine(VisCarSelection(true));
				}
			}
				
			// Previous			
			if (Input.GetMouseButtonDown(0) && MissionMenu.previous.guiText.HitTest(Input.mousePosition)) 
			{
				switchPage(-1);
			}
				
			// Next
			if (Input.GetMouseButtonDown(0) && MissionMenu.next.guiText.HitTest(Input.mousePosition)) 
			{
				switchPage(1);
			}
			
			// Mission A
			if (Input.GetMouseButtonDown(0) && MissionMenu.mButtonA.count.element.guiText.HitTest(Input.mousePosition)) 
			{
                // The car name comes from the car selection caption, which Next, Previous and
                // Start keep equal to CarStates[csIndex - 1].Name.
                string curCar = ((carSelectionMenu.carName).GetComponent<GUIText>()).text;
				// Button A is slot 1 of the page: page 0 gives mission 1, page 2 gives mission 13;
				// B to F add 2 to 6 the same way.
				int index = 1 + (pageIndex * 6);

                // A negative rank from getRank blocks loading the mission.
                if (GlobalInit.GameState.getRank(curCar, index, easyMode) >= 0) 
                {
                    // Stores car, mission number and difficulty for the next scene, mutes all
                    // audio and loads "loader"; VisMainMenu resets the listener volume to 1.
                    GlobalInit.GameState.LoadCar = csIndex;
                    GlobalInit.GameState.LoadMission = index;
                    GlobalInit.GameState.LoadAsEasy = (easyMode) ? 1 : 0;
                    AudioListener.volume = 0.0f;
                    Application.LoadLevel("loader");
                }
			}
			
			// Mission B
			if (Input.GetMouseButtonDown(0) && MissionMenu.mButtonB.count.element.guiText.HitTest(Input.mousePosition)) 
			{
                string curCar = ((carSelectionMenu.carName).GetComponent<GUIText>()).text;
				int index = 2 + (pageIndex * 6);

                if (GlobalInit.GameState.getRank(curCar, index, easyMode) >= 0) 
                {
                    GlobalInit.GameState.LoadCar = csIndex;
                    GlobalInit.GameState.LoadMission = index;
                    GlobalInit.GameState.LoadAsEasy = (easyMode) ? 1 : 0;
                    AudioListener.volume = 0.0f;
                    Application.LoadLevel("loader");
                }
			}
			
			// Mission C
			if (Input.GetMouseButtonDown(0) && MissionMenu.mButtonC.count.element.guiText.HitTest(Input.mousePosition)) 
			{
                string curCar = ((carSelectionMenu.carName).GetComponent<GUIText>()).text;
				int index = 3 + (pageIndex * 6);

                if (GlobalInit.GameState.getRank(curCar, index, easyMode) >= 0) 
                {
                    GlobalInit.GameState.LoadCar = csIndex;
                    GlobalInit.GameState.LoadMission = index;
                    GlobalInit.GameState.LoadAsEasy = (easyMode) ? 1 : 0;
                    AudioListener.volume = 0.0f;
                    Application.LoadLevel("loader");
                }
			}
			
			// Mission D
			if (Input.GetMouseButtonDown(0) && MissionMenu.mButtonD.count.element.guiText.HitTest(Input.mousePosition)) 
			{
                string curCar = ((carSelectionMenu.carName).GetComponent<GUIText>()).text;
				int index = 4 + (pageIndex * 6);

                if (GlobalInit.GameState.getRank(curCar, index, easyMode) >= 0) 
                {
                    GlobalInit.GameState.LoadCar = csIndex;
                    GlobalInit.GameState.LoadMission = index;
                    GlobalInit.GameState.LoadAsEasy = (easyMode) ? 1 : 0;
                    AudioListener.volume = 0.0f;
                    Application.LoadLevel("loader");
                }
			}
			
			// Mission E
			if (Input.GetMouseButtonDown(0) && MissionMenu.mButtonE.count.element.guiText.HitTest(Input.mousePosition)) 
			{
                string curCar = ((carSelectionMenu.carName).GetComponent<GUIText>()).text;
				int index = 5 + (pageIndex * 6);

                if (GlobalInit.GameState.getRank(curCar, index, easyMode) >= 0) 
                {
                    GlobalInit.GameState.LoadCar = csIndex;
                    GlobalInit.GameState.LoadMission = index;
                    GlobalInit.GameState.LoadAsEasy = (easyMode) ? 1 : 0;
                    AudioListener.volume = 0.0f;
                    Application.LoadLevel("loader");
                }
			}
			
			// Mission F
			if (Input.GetMouseButtonDown(0) && MissionMenu.mButtonF.count.element.guiText.HitTest(Input.mousePosition)) 
			{
                string curCar = ((carSelectionMenu.carName).GetComponent<GUIText>()).text;
                // Slot 6 of the page: page 0 gives mission 6, page 1 gives 12.
                int index = 6 + (pageIndex * 6);

                if (GlobalInit.GameState.getRank(curCar, index, easyMode) >= 0) 
                {
                    GlobalInit.GameState.LoadCar = csIndex;
                    GlobalInit.GameState.LoadMission = index;
                    GlobalInit.GameState.LoadAsEasy = (easyMode) ? 1 : 0;
                    AudioListener.volume = 0.0f;
                    Application.LoadLevel("loader");
                }
			}
		}
		
		
		
		//*** MainMenu Model Shadow Alignment ***//
		if (!mainMenu.active) 
		{	
			// Outside the main menu the shadow follows the shown car flat on the ground: its x and
			// z, a fixed height of 0.1 and only its yaw.
			if (alignShadow != null && activeCar != null) 
			{
				alignShadow.position = 	new Vector3(
					activeCar.position.x, 
					0.1f, 
					activeCar.position.z);
				
				alignShadow.rotation = Quaternion.Euler( 
					0, 
					activeCar.rotation.eulerAngles.y, 
					0);
			}
		}
	}


	/// <summary>
	/// Eases the camera and its look target toward the pose of entry[csIndex] each frame, then aims
	/// the camera, so changing csIndex produces a smooth move.
	/// </summary>
	void LateUpdate () 
	{
		// Origine-Camera with flexible masking
		float CamMaskSpeed     = Time.deltaTime * 4.0f;
		// The blend factor is deltaTime * 4, so at 60 fps each frame covers about 6.7% of the
		// remaining distance, giving an easing rather than linear move.
		camPos.position   = Vector3.Lerp( camPos.position,   entry[csIndex].CamPos.position, CamMaskSpeed );
		camTarget.position = Vector3.Lerp( camTarget.position, entry[csIndex].TarPos.position, CamMaskSpeed );
		// LookAt runs after both positions move so the camera aims at this frame's target.
		camPos.LookAt(      camTarget.position );
	}
	
	/// <summary>
	/// Shows the car at csIndex and hides and parks every other car with a visual; it does nothing
	/// while waitThruBlend is set, and starts that 0.5 s lock itself.
	/// </summary>
	void spawnCar() 
	{
		if (!waitThruBlend) 
		{
			for (int i = 0; i < entry.Length; i++) 
			{
				if (entry[i].visual != null) 
				{
					if (i == csIndex) 
					{
						// recreate Material-Instances
						if (CarMat.holdBody != null) 
						{
							
							// Destroys the previous car's material copies first, so each switch
							// leaves only one set of copies alive.
							DestroyImmediate(CarMat.holdBody);
							DestroyImmediate(CarMat.holdLights);
							DestroyImmediate(CarMat.holdShadow);
							DestroyImmediate(CarMat.holdWheel);
							
							CarMat.holdBody 	= 
							CarMat.holdLights 	= 
							CarMat.holdShadow 	=
							CarMat.holdWheel 	= null;
						}

						// Fresh copies of the four template materials are made for the shown car,
						// and CarMat keeps references so the next call can destroy them.
						Material holdBody 	= 	Instantiate(CarMat.Body);
						CarMat.holdBody 	= 	holdBody;

						Material holdLights = 	Instantiate(CarMat.Lights);
						CarMat.holdLights 	= 	holdLights;

						Material holdShadow = 	Instantiate(CarMat.Shadow);
						CarMat.holdShadow 	= 	holdShadow;

						Material holdWheel  = 	Instantiate(CarMat.Wheel);
						CarMat.holdWheel	= 	holdWheel;  
						
						holdBody.mainTexture   = entry[i].BodyTex;
						// Lights and shadow both get the entry's AlphaTex.
						holdLights.mainTexture = 
						holdShadow.mainTexture = entry[i].AlphaTex;
						holdWheel.mainTexture  = entry[i].WheelTex;
						
						entry[i].rBody.material    = holdBody;
						entry[i].rLights.material  = holdLights;
						entry[i].rShadow.material  = holdShadow;

                        // All wheel renderers share one wheel material copy.
                        foreach (Renderer renderer in entry[i].rWheels)
                        {
                            renderer.material = holdWheel;
                        }
						
						// The car is placed at its spawn point upright and only then made
						// non-kinematic, so physics starts from that pose.
						entry[i].rigidbody.transform.position 	= entry[i].spawnPoint.position;
						entry[i].rigidbody.transform.rotation 	= Quaternion.identity;
						
						// Update uses these two references to keep the shadow under the shown car.
						alignShadow 		= entry[i].shadow;
						activeCar   		= entry[i].rigidbody.transform;
						
						entry[i].rigidbody.isKinematic    	= false;
					} 
					else 
					{
						// Hidden cars get the shared Hidden material on body, lights, shadow and
						// wheels.
						entry[i].rShadow.sharedMaterial 	= 
						entry[i].rLights.sharedMaterial  	= 
						entry[i].rBody.sharedMaterial    	= CarMat.Hidden;
                        foreach (Renderer renderer in entry[i].rWheels)
                        {
                            renderer.sharedMaterial = CarMat.Hidden;
                        }

						// Kinematic first so the parked car cannot fall or drift at its store
						// point.
						entry[i].rigidbody.isKinematic   	= true;
						entry[i].rigidbody.transform.position 	= entry[i].storePoint.position;
						entry[i].rigidbody.transform.rotation 	= Quaternion.identity;
						
						// Puts the hidden car's shadow back at its parent's origin.
						entry[i].shadow.localPosition = Vector3.zero;
					}				
				}
			}
			
			StartCoroutine(waitBetween());
		}
	}


	/// <summary>
	/// Holds waitThruBlend true for 0.5 s, which throttles Next, Previous and spawnCar.
	/// </summary>
	IEnumerator waitBetween() 
	{
		waitThruBlend = true;
		yield return new WaitForSeconds(0.5f);
		waitThruBlend = false;	
	}
	
	
	//*** Coroutines ***//
	IEnumerator VisMainMenu (bool visible) 
	{
        UnityEngine.AudioListener.volume = 1.0f;

		if (visible) 
		{
			StartCoroutine(MusicVolumeFade(0.15f));
			
			// Example: with MenuOutTime 1 and BlendInOffset 0.2, Start begins at 1.5 s, Exit at
			// 2.1 s and the menu becomes active at 2.3 s.
			yield return new WaitForSeconds (MenuOutTime + 0.5f);
		}
		
		StartCoroutine(Shwubble(mainMenu.Start, visible, mainMenu.Start.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(mainMenu.Options, visible, mainMenu.Options.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(mainMenu.Credits, visible, mainMenu.Credits.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(mainMenu.Exit, visible, mainMenu.Exit.shwubbleParameter.fromToSide));

        yield return new WaitForSeconds (BlendInOffset);
		// After the text buttons, the two HudElement icons blend together with the version text.
		mainMenu.Fakkebuk.GetComponent<HudElement>().blend(visible);
		mainMenu.More.GetComponent<HudElement>().blend(visible);

		mainMenu.Version.enabled = visible;
        // Set last, so when hiding the main menu keeps reacting to clicks until all its buttons
        // have been sent out.
        mainMenu.active = visible;
	}
	
	/// <summary>
	/// Refreshes all switch captions from the current settings, then animates the options menu;
	/// when hiding, the active flag is cleared at once so no option reacts during the fly-out.
	/// </summary>
	IEnumerator VisOptions (bool visible) 
	{
		// Setting Selections
		optionMenu.SoundFxSwitch.SwitchAltCaption(GlobalInit.Setting.Sound);
		optionMenu.MusicMenuSwitch.SwitchAltCaption(GlobalInit.Setting.Music);
		optionMenu.QualitySwitch.SwitchAltCaption(GlobalInit.Setting.Quality);
        optionMenu.MirrorHudSwitch.SwitchAltCaption(GlobalInit.Setting.MirrorHud);
        optionMenu.InputTypeSwitch.SwitchAltCaption(GlobalInit.Setting.InputHud);
        optionMenu.AutoRevSwitch.SwitchAltCaption(GlobalInit.Setting.AutoReverse);
		
		if (visible) 
		{
			yield return new WaitForSeconds (MenuOutTime);
		}
		else optionMenu.active = visible;

		
		// Seven labels fly one BlendInOffset apart, then all six switches start together, then
		// Back; when showing, active becomes true after MenuOutTime plus eight BlendInOffset
		// waits.
		StartCoroutine(Shwubble(optionMenu.SoundFx, visible, optionMenu.SoundFx.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(optionMenu.MusicMenu, visible, optionMenu.MusicMenu.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(optionMenu.Quality, visible, optionMenu.Quality.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
        StartCoroutine(Shwubble(optionMenu.InputType, visible, optionMenu.InputType.shwubbleParameter.fromToSide));
        yield return new WaitForSeconds(BlendInOffset);
        StartCoroutine(Shwubble(optionMenu.MirrorHud, visible, optionMenu.MirrorHud.shwubbleParameter.fromToSide));
        yield return new WaitForSeconds(BlendInOffset);
        StartCoroutine(Shwubble(optionMenu.AutoRev, visible, optionMenu.AutoRev.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(optionMenu.SetControlSize, visible, optionMenu.SetControlSize.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(optionMenu.SoundFxSwitch, visible, optionMenu.SoundFxSwitch.shwubbleParameter.fromToSide));
		StartCoroutine(Shwubble(optionMenu.MusicMenuSwitch, visible, optionMenu.MusicMenuSwitch.shwubbleParameter.fromToSide));
		StartCoroutine(Shwubble(optionMenu.QualitySwitch, visible, optionMenu.QualitySwitch.shwubbleParameter.fromToSide));
        StartCoroutine(Shwubble(optionMenu.InputTypeSwitch, visible, optionMenu.InputTypeSwitch.shwubbleParameter.fromToSide));
        StartCoroutine(Shwubble(optionMenu.MirrorHudSwitch, visible, optionMenu.MirrorHudSwitch.shwubbleParameter.fromToSide));
        StartCoroutine(Shwubble(optionMenu.AutoRevSwitch, visible, optionMenu.AutoRevSwitch.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(optionMenu.Back, visible, optionMenu.Back.shwubbleParameter.fromToSide));
		
		optionMenu.active = visible;
	}
	
	/// <summary>
	/// Shows or hides the control sizing menu: its Back button flies and the SetupControlSizes node
	/// is switched with SetActivity.
	/// </summary>
	IEnumerator VisControlMenu (bool visible) 
	{
		if (visible) 
		{
			yield return new WaitForSeconds (MenuOutTime);
		}
		else controlMenu.active = visible;


		StartCoroutine(Shwubble(controlMenu.Back, visible, controlMenu.Back.shwubbleParameter.fromToSide));
		controlMenu.Node.SetActivity(visible);

		controlMenu.active = visible;
	}
		
	/// <summary>
	/// Animates the credits menu; stHeader flies from the side set on header, and stNames from the
	/// side set on names.
	/// </summary>
	IEnumerator VisCredits (bool visible) 
	{
		if (visible) 
		{
			yield return new WaitForSeconds (MenuOutTime);
		}
		else creditsMenu.active = visible;
		
		StartCoroutine(Shwubble(creditsMenu.header, visible, creditsMenu.header.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		// Waits one extra frame on top of the BlendInOffset delay.
		yield return 0;
		StartCoroutine(Shwubble(creditsMenu.stHeader, visible, creditsMenu.header.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(creditsMenu.stNames, visible, creditsMenu.names.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(creditsMenu.back, visible, creditsMenu.back.shwubbleParameter.fromToSide));
		
		creditsMenu.active = visible;
	}
    
	/// <summary>
	/// Shows or hides car selection; when showing, music fades to 0.3 and refreshCarState runs
	/// after MenuOutTime so the star display matches the shown car.
	/// </summary>
	IEnumerator VisCarSelection (bool visible) 
	{
		if (visible) 
		{
			StartCoroutine(MusicVolumeFade(0.3f));
			yield return new WaitForSeconds (MenuOutTime);
			
			refreshCarState();
		}
		else 
		{
			carSelectionMenu.active = visible;
			// Hiding also blends out the star total if it is on screen.
			if (carSelectionMenu.rankBase.visible) carSelectionMenu.rankBase.blend(false);
		}
		
		StartCoroutine(Shwubble(carSelectionMenu.carName, visible, carSelectionMenu.carName.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(carSelectionMenu.next, visible, carSelectionMenu.next.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(carSelectionMenu.previous, visible, carSelectionMenu.previous.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(carSelectionMenu.start, visible, carSelectionMenu.start.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(carSelectionMenu.back, visible, carSelectionMenu.back.shwubbleParameter.fromToSide));
		
		carSelectionMenu.active = visible;
	}
	
	/// <summary>
	/// Shows or hides the difficulty menu with its per-difficulty star counts, which come from the
	/// last readStats call made by refreshCarState.
	/// </summary>
	IEnumerator VisDifficultyMenu (bool visible) 
	{
		if (visible) 
		{
            // Example text: 7 earned easy stars of 10 missions reads as 7 with the suffix "/30".
            difficultyMenu.rankEasy.setText(carsEasyRank, "/" + possibleStarsEasy.ToString(), false);
            difficultyMenu.rankNormal.setText(carsNormalRank, "/" + possibleStarsNormal.ToString(), false);

			yield return new WaitForSeconds (MenuOutTime);
			
			if (!difficultyMenu.rankEasy.visible) 	{difficultyMenu.rankEasy.blend(true);}
			if (!difficultyMenu.rankNormal.visible) {difficultyMenu.rankNormal.blend(true);}
		}
		else 
		{
			if (difficultyMenu.rankEasy.visible)   difficultyMenu.rankEasy.blend(false);
			if (difficultyMenu.rankNormal.visible) difficultyMenu.rankNormal.blend(false);
			
			difficultyMenu.active = visible;
		}
		
		// overlayOnly is true, so only the grey overlay fades and the mission buttons are left
		// alone.
		StartCoroutine(MissionMenusOverlay(visible, true));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(difficultyMenu.title, visible, difficultyMenu.title.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(difficultyMenu.easy, visible, difficultyMenu.easy.shwubbleParameter.fromToSide));
		StartCoroutine(Shwubble(difficultyMenu.normal, visible, difficultyMenu.normal.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(difficultyMenu.back, visible, difficultyMenu.back.shwubbleParameter.fromToSide));
		
		(difficultyMenu.underlay.GetComponent<GUITexture>()).enabled = visible;
		
		difficultyMenu.active = visible;
	}
	
	/// <summary>
	/// Builds the mission menu title, then animates the menu; the mission buttons are filled by
	/// MissionMenusOverlay after the overlay fade.
	/// </summary>
	IEnumerator VisMissionMenu (bool visible) 
	{
        // Writes the title into alternative caption 0, e.g. a car's name followed by "'s Missions
        // - Easy", and SwitchAltCaption(0) puts it on screen.
        MissionMenu.name.caption.alts[0].English = GlobalInit.CarStates[csIndex - 1].Name + "'s Missions " + ((easyMode) ? "- Easy" : "- Normal");
		MissionMenu.name.SwitchAltCaption(0);
		
		if (visible) 
		{
			yield return new WaitForSeconds (MenuOutTime);
		}
		else 
		{
			MissionMenu.active = visible;
		}
		
		StartCoroutine(MissionMenusOverlay(visible, false));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(MissionMenu.name, visible, MissionMenu.name.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(MissionMenu.previous, visible, MissionMenu.previous.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(MissionMenu.next, visible, MissionMenu.next.shwubbleParameter.fromToSide));
		yield return new WaitForSeconds (BlendInOffset);
		StartCoroutine(Shwubble(MissionMenu.back, visible, MissionMenu.back.shwubbleParameter.fromToSide));
		
		MissionMenu.active = visible;
	}
	
	/// <summary>
	/// Fades the overlay in or out over about 0.5 s (deltaTime * 2), starting from alpha 0 or 1;
	/// afterwards, unless overlayOnly, it passes each of the six page buttons its rank, mission
	/// number and the enable flag.
	/// </summary>
	IEnumerator MissionMenusOverlay(bool enable, bool overlayOnly) 
	{
		float lerp = 0.0f;
		Color color = (enable) ? new Color(0.5f, 0.5f, 0.5f, 0.0f) : new Color(0.5f, 0.5f, 0.5f, 1.0f);
		// Resets the starting alpha so a fade never continues from whatever the previous fade
		// left.
		MissionMenu.guiOverlay.color = color;
		
		while (lerp < 1.0f) 
		{
			lerp += Time.deltaTime * 2.0f;
			color.a = (enable) ? lerp : 1.0f - lerp;

            MissionMenu.guiOverlay.color = color;

			yield return new WaitForEndOfFrame();
		}
		if (!overlayOnly) 
		{
            string selCar = (carSelectionMenu.carName.GetComponent<GUIText>()).text;

            // Same slot numbering as the click handlers: mission n + pageIndex * 6 for slot n.
            int index = 1 + (pageIndex * 6);
            MissionMenu.mButtonA.call(GlobalInit.GameState.getRank(selCar, index, easyMode), index, enable);
			index = 2 + (pageIndex * 6);
            MissionMenu.mButtonB.call(GlobalInit.GameState.getRank(selCar, index, easyMode), index, enable);
			index = 3 + (pageIndex * 6);
            MissionMenu.mButtonC.call(GlobalInit.GameState.getRank(selCar, index, easyMode), index, enable);
			index = 4 + (pageIndex * 6);
            MissionMenu.mButtonD.call(GlobalInit.GameState.getRank(selCar, index, easyMode), index, enable);
			index = 5 + (pageIndex * 6);
            MissionMenu.mButtonE.call(GlobalInit.GameState.getRank(selCar, index, easyMode), index, enable);
			index = 6 + (pageIndex * 6);
            MissionMenu.mButtonF.call(GlobalInit.GameState.getRank(selCar, index, easyMode), index, enable);
		}
	}	
	
	/// <summary>
	/// Flies one text button in or out along one screen axis while fading it, keeping it
	/// unclickable until done; enabled ends equal to flyIn.
	/// </summary>
	IEnumerator Shwubble(MenuTextButton button, bool flyIn, MenuTextButton.ShwubbleProps.Side dir) 
	{
		Color color 			= button.fonts.CustomColor;
		float  lerp 			= 0.0f;
		// Animation length is about 1 / DriveSpeed seconds, with speed clamped to 0.1–10;
		// DriveSpeed 2 takes about 0.5 s.
		float  driveSpeed 		= Mathf.Clamp(button.shwubbleParameter.DriveSpeed, 0.1f, 10.0f);
		Vector2 origine 		= new Vector2(button.Position.x, button.Position.y);
		button.clickable		= false;
		float fromPos;
		float toPos;
		float outside;
		
		if (dir == MenuTextButton.ShwubbleProps.Side.Left || dir == MenuTextButton.ShwubbleProps.Side.Right) 
		{
			// Off-screen position: Left gives -(x + distance) and Right x + distance; with x 0.5
			// and distance 1 that is -1.5 or 1.5. Bottom and Top work the same on y.
			outside = (dir == MenuTextButton.ShwubbleProps.Side.Left) 
					? -(origine.x + button.shwubbleParameter.DistanceInPercent) 
					: origine.x + button.shwubbleParameter.DistanceInPercent;
			
			// Flying in goes from outside to the resting position, flying out the other way.
			fromPos = (!flyIn) ? origine.x : outside;
			toPos = 	(!flyIn) ? outside : origine.x;
		} 
		else 
		{
			outside = (dir == MenuTextButton.ShwubbleProps.Side.Bottom) 
						? -(origine.y + button.shwubbleParameter.DistanceInPercent) 
						: origine.y + button.shwubbleParameter.DistanceInPercent;

			fromPos = (!flyIn) ? origine.y : outside;
			toPos = 	(!flyIn) ? outside : origine.y;
		}
		
		// CallOffset delays this button's start beyond the stagger used by the Vis* coroutines.
		yield return new WaitForSeconds (button.shwubbleParameter.CallOffset);
		
		// Sets the starting alpha, 0 for fly-in and 1 for fly-out, before the text is enabled so
		// it does not flash at full strength.
		button.guiText.material.color 	= 	(!flyIn) ? new Color(color.r, color.g, color.b, 1.0f) : new Color(color.r, color.g, color.b, 0.0f);
		button.guiText.enabled 			= 	true;
		
		while (lerp < 1.0f) 
		{
			lerp += 	Time.deltaTime * driveSpeed;

			// move object
			button.transform.position = (dir == MenuTextButton.ShwubbleProps.Side.Left || dir == MenuTextButton.ShwubbleProps.Side.Right) 
										?	new Vector3(Mathf.Lerp(fromPos, toPos, lerp), origine.y, button.Position.zOrder) 
										:	new Vector3(origine.x, Mathf.Lerp(fromPos, toPos, lerp), button.Position.zOrder);
			
			// fade text object
			button.guiText.material.color	= 	(!flyIn)
											?	new Color(color.r, color.g, color.b, color.a - lerp ) 
											:	new Color(color.r, color.g, color.b, Mathf.Pow(lerp, 2.0f));
			yield return new WaitForEndOfFrame ();
		}
		
		// Clickable becomes true even after a fly-out; the enabled flag is what keeps a hidden
		// button off.
		button.clickable = true;
		button.enabled   = flyIn;
		
	}
	

	/// <summary>
	/// Fades the music from its current volume to newVolume over about one second; Mathf.Lerp
	/// clamps its factor, so the last step lands on newVolume.
	/// </summary>
	IEnumerator MusicVolumeFade(float newVolume) 
	{
		float currentVolume = Music.volume;
		
		float lerpA = 0.0f;
		while (lerpA <= 1.0f) 
		{
			lerpA += Time.deltaTime;
			Music.volume = Mathf.Lerp(currentVolume, newVolume, lerpA);
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// Moves one page forward or back in the mission list of the current car and difficulty, and
	/// repopulates the six buttons only if the page actually changed.
	/// </summary>
	void switchPage(int direction) 
	{
		int oldPage 						= pageIndex;
		// The count of missions comes from the conditions array for the chosen difficulty.
		int tMissions 						= (!easyMode) ? GlobalInit.CarStates[csIndex - 1].MissionConditions.Length : GlobalInit.CarStates[csIndex - 1].MissionEasyConditions.Length;
		// tmpPage is the one-based candidate page; the clamp keeps it from 1 to 101, so Previous
		// on page 0 gives candidate 1, which is the current page.
		int tmpPage 						= 1 + Mathf.Clamp(pageIndex + direction, 0, 100);
		
		// A page is accepted only if all six of its mission numbers fit: with 18 missions, moving
		// from page 1 gives candidate 3, 18 ≤ 18, so pageIndex becomes 2, and the next step gives
		// 24 > 18 and stays there.
		if (tmpPage * 6 <= tMissions) 
		{
			pageIndex = tmpPage - 1;
		}
		
		if (pageIndex != oldPage) 
		{
            // Takes the name from CarStates rather than from the caption text used by the click
            // handlers.
            string selCar = GlobalInit.CarStates[csIndex - 1].Name;

            MissionMenu.mButtonA.call(GlobalInit.GameState.getRank(selCar, 1 + pageIndex * 6, easyMode), 1 + pageIndex * 6, true);
            MissionMenu.mButtonB.call(GlobalInit.GameState.getRank(selCar, 2 + pageIndex * 6, easyMode), 2 + pageIndex * 6, true);
            MissionMenu.mButtonC.call(GlobalInit.GameState.getRank(selCar, 3 + pageIndex * 6, easyMode), 3 + pageIndex * 6, true);
            MissionMenu.mButtonD.call(GlobalInit.GameState.getRank(selCar, 4 + pageIndex * 6, easyMode), 4 + pageIndex * 6, true);
            MissionMenu.mButtonE.call(GlobalInit.GameState.getRank(selCar, 5 + pageIndex * 6, easyMode), 5 + pageIndex * 6, true);
            MissionMenu.mButtonF.call(GlobalInit.GameState.getRank(selCar, 6 + pageIndex * 6, easyMode), 6 + pageIndex * 6, true);
		}
	}
	
	
	/// <summary>
	/// Sets the locked and coming-soon flags for the shown car and updates the Start caption and
	/// star display for one of three cases: playable, locked, or coming soon.
	/// </summary>
	void refreshCarState() 
	{
        int index           = csIndex - 1;
        string selCar       = GlobalInit.CarStates[index].Name;
		commingSoonState 	= GlobalInit.CarStates[index].CommingSoon;
		lockedState 		= GlobalInit.GameState.checkLock(index);
		
		// Playable
		if (!commingSoonState && !lockedState) 
		{
            Debug.Log("Selected car: " + GlobalInit.CarStates[index].Name);
			
			// Loads the star counts for the selected car; the difficulty menu uses the same values
			// later.
			readStats(selCar, index);

            carSelectionMenu.start.SwitchAltCaption(0);

			// Shows total earned over total possible; e.g. 5 easy and 7 normal stars with 10
			// missions each reads 12 with "/60".
			carSelectionMenu.rankBase.setText(carsEasyRank + carsNormalRank, "/" + (possibleStarsEasy + possibleStarsNormal).ToString(), false);
			if (!carSelectionMenu.rankBase.visible) carSelectionMenu.rankBase.blend(true);
		
		// Locked for now
		} else if (!commingSoonState) 
		{
			// For a locked car the star fields are filled with the previous car's values, which
			// the caption below then shows.
			readStats(GlobalInit.CarStates[index - 1].Name, index - 1);
			carSelectionMenu.start.SwitchAltCaption(1);
			// A locked car's start caption gets the stars of the car before it, which unlock it,
			// as "(earned/required)", for example "(12/20)".
			carSelectionMenu.start.guiText.text += "(" + (carsEasyRank + carsNormalRank) + "/" + GlobalInit.CarStates[csIndex - 1].requiredStars + ")";

			if (carSelectionMenu.rankBase.visible) carSelectionMenu.rankBase.blend(false);
		
		// Comming soon
		} else 
		{
			if (carSelectionMenu.rankBase.visible) carSelectionMenu.rankBase.blend(false);
		}
	}
	
	/// <summary>
	/// Possible stars are three per mission, so 10 easy conditions give 30; earned totals come from
	/// GameState for the named car.
	/// </summary>
	void readStats(string car, int index) 
	{
        possibleStarsEasy = GlobalInit.CarStates[index].MissionEasyConditions.Length * 3;
        possibleStarsNormal = GlobalInit.CarStates[index].MissionConditions.Length * 3;
 
		carsEasyRank = GlobalInit.GameState.getRankTotalBase(car, true);
		carsNormalRank = GlobalInit.GameState.getRankTotalBase(car, false);
	}
	
	/// <summary>
	/// Serializable so Unity shows and stores these references in the inspector; active is the flag
	/// Update polls for this menu.
	/// </summary>
	[System.Serializable]
	public class MainMenuProps 
	{
		public MenuTextButton Start;
		public MenuTextButton Options;
		public MenuTextButton Credits;
		public MenuTextButton Exit;
		public GUIText 		Version;
		public GUITexture 	More;
		public GUITexture 	Fakkebuk;
		public GUITexture	AdSet;
		public bool 		active;	
	}
	
	/// <summary>
	/// Settings labels and their switches come in pairs that Update toggles together.
	/// </summary>
	[System.Serializable]
	public class OptionsMenuProps 
	{		
		public MenuTextButton SoundFx;
		public MenuTextButton SoundFxSwitch;
		public MenuTextButton MusicMenu;
		public MenuTextButton MusicMenuSwitch;
		public MenuTextButton Quality;
		public MenuTextButton QualitySwitch;
        public MenuTextButton MirrorHud;
        public MenuTextButton MirrorHudSwitch;
        public MenuTextButton InputType;
        public MenuTextButton InputTypeSwitch;
        public MenuTextButton AutoRev;
        public MenuTextButton AutoRevSwitch;
		public MenuTextButton SetControlSize;
		public MenuTextButton Back;
		
		public bool 		active;
		public bool 		stateSoundFx;
		public bool 		stateMusic;
		public int 			stateQuality;
	}
	
	/// <summary>
	/// Node is switched on and off by VisControlMenu.
	/// </summary>
	[System.Serializable]
	public class ControlSizeMenuProps 
	{
		public MenuTextButton Back;
		public SetupControlSizes Node;

		public bool active;
	}
	
	[System.Serializable]
	public class CreditsMenuProps 
	{
		public MenuTextButton header;
		public MenuTextButton names;
		public MenuTextButton stHeader;
		public MenuTextButton stNames;
		public MenuTextButton disclaimer;
		public MenuTextButton back;
		public GUITexture logoA;
		public GUITexture logoB;
		public GUITexture logoC;
		public bool active;
	}
	
	/// <summary>
	/// rankBase shows the total of earned stars in car selection and is blended out for locked or
	/// coming-soon cars.
	/// </summary>
	[System.Serializable]
	public class SelectionMenuProps 
	{
		public MenuTextButton carName;
		public MenuTextButton next;
		public MenuTextButton previous;
		public MenuTextButton start;
		public MenuTextButton back;
		public HudElement rankBase;
		
		public bool active;
	}

	/// <summary>
	/// underlay is enabled at the end of showing and disabled at the end of hiding.
	/// </summary>
	[System.Serializable]
	public class DifficultyMenuProps 
	{
		public MenuTextButton title;
		public MenuTextButton easy;
		public MenuTextButton normal;
		public MenuTextButton back;
		
		public HudElement underlay;

		public HudElement rankEasy;
		public HudElement rankNormal;
		
		public bool active;
	}
	
	[System.Serializable]
	public class MissionMenuProps 
	{
		public Texture2D overlay;
		/// <summary>
		/// Hidden from the inspector because Start creates and assigns it when overlay is set.
		/// </summary>
		[HideInInspector]public GUITexture guiOverlay;
		
		public MenuTextButton name;
		public MenuTextButton back;
		public MenuTextButton previous;
		public MenuTextButton next;
		
		/// <summary>
		/// Six buttons for the six missions of one page, A as slot 1 through F as slot 6.
		/// </summary>
		public ComplexButton mButtonA;
		public ComplexButton mButtonB;
		public ComplexButton mButtonC;
		public ComplexButton mButtonD;
		public ComplexButton mButtonE;
		public ComplexButton mButtonF;

		public bool active;
	}
	
	[System.Serializable]
	public class NoticePop 
	{
		public HudTexButton 	qualityPop;
		public HudTexButton 	rankingPop;
	}
	
	/// <summary>
	/// One camera pose and, for cars, one model: spawnPoint is where the shown car is placed,
	/// storePoint where hidden cars are parked, and CamPos and TarPos steer the camera in
	/// LateUpdate.
	/// </summary>
	[System.Serializable]
	public class EntryProps 
	{
		public string    	 name;
		public GameObject    visual;
		public Rigidbody	 rigidbody;
		public Transform     shadow;
		public Transform     spawnPoint;
		public Transform     storePoint;
		public Transform     CamPos;
		public Transform     TarPos;
		public Renderer  	 rBody;
		public Renderer   	 rLights;
		public Renderer   	 rShadow;
        public Renderer[]    rWheels;
		public Texture2D	 BodyTex;
		public Texture2D	 AlphaTex;
		public Texture2D	 WheelTex;
		public bool			 active;
	}
	
	/// <summary>
	/// Body, Lights, Shadow and Wheel are templates copied by spawnCar; the hold fields keep the
	/// current copies so the next switch can destroy them, and Hidden goes on cars that are not
	/// shown.
	/// </summary>
	[System.Serializable]
	public class CarMaterials 
	{
		public Material Body;
		public Material Lights;
		public Material Shadow;
		public Material Wheel;
		public Material Hidden;

		public Material holdBody;
		public Material holdLights;
		public Material holdShadow;
		public Material holdWheel;
	}
}
