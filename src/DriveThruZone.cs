/*
 * Marks one checkpoint in an ordered chain, where LevelController.zoneID holds the id of the zone
 * to drive through now. Start registers the zone with the level and starts a coroutine that waits
 * for the car. After that, Update keeps the decal facing the camera and swaps its texture and tint
 * for the current, next or out-of-order state. When the car comes within distance of the current
 * zone, Update advances zoneID and may start or stop the sector timer. It then fades the zone out
 * and destroys it.
 */
using UnityEngine;
using System.Collections;



public class DriveThruZone : MonoBehaviour {

	/// <summary>
	/// The zone's place in the chain, compared against levelControl.zoneID.
	/// </summary>
	public int id;
	public bool canDisableSectorTime;
	// Passing this zone starts the level's sector timer, and its failure then lowers the rank.
	public bool canEnableSectorTime;
	public Color baseColor;
	public Color clearedColor;
	public Color wrongColor;
	
	public ParkZoneDecal parkZoneDecal;
	
	public bool isAirZone;

	/// <summary>
	/// The radius in which the car counts as passing. Start clamps it to 0.05..10 and raises small
	/// values on zones that are not air zones.
	/// </summary>
	public float distance = 1.0f;
	public Color nextColor = new Color(0.627f, 0.588f, 0.471f,0.0f);

	private LevelController levelControl;
	private Transform target;
	/// <summary>
	/// Update does nothing until the car is found, and this is cleared after a pass so the
	/// completion block runs only once.
	/// </summary>
	private bool pointsIdentified = false;
	private int currentID;
	[HideInInspector]
	public bool passed = false;
	
	private Material decalTex;
	
	
	void Start () {
		
		levelControl = GameObject.Find("_logic").GetComponent<LevelController>();
		parkZoneDecal.element.position += Vector3.up * 2.5f;
		
		decalTex = parkZoneDecal.element.GetComponent<Renderer>().material;
		// Clearing the texture makes Update's inequality checks apply the first matching state.
		decalTex.mainTexture = null;
		
		distance = Mathf.Clamp(distance,0.05f,10.0f);
		
		if(levelControl.zoneID == id){
			decalTex.mainTexture = parkZoneDecal.texHere;
		}
		
		// For example, a ground zone with distance 1.0 becomes 2.6 when LoadAsEasy is 1 and 2.0
		// otherwise.
		if(distance < 1.8f && !isAirZone){
			distance = GlobalInit.GameState.LoadAsEasy == 1 ? 2.6f : 2.0f;			
		}
		
		// Every zone adds one here and removes one when passed, so zero means all zones are done.
		levelControl.zonesToComplete++;
		
		StartCoroutine(waitForPoints());
		

	}
	
	
	IEnumerator waitForPoints () {
		
		// Polls each frame until an object named "Car" exists.
		while(!GameObject.Find("Car")){
			yield return new WaitForEndOfFrame();
		}
		
		target = GameObject.Find("Car").transform;
		pointsIdentified = true;

	}
		
	
	
	void Update () {
		
		parkZoneDecal.element.LookAt(Camera.main.transform.position);
		
		if(pointsIdentified){
			currentID = levelControl.zoneID;
		
			// Only the current zone can be passed, so driving through later zones early does
			// nothing.
			if(currentID == id && !passed){
				if(Vector3.Distance(target.position, transform.position) < distance){
					passed = true;
				}
			}
		
			if(!passed){
				// With zoneID 3, zone 4 shows as next and zones 5 and up show as wrong.
				if(currentID + 1 == id && decalTex.mainTexture != parkZoneDecal.texNext){
					decalTex.mainTexture = parkZoneDecal.texNext;
					GetComponent<Renderer>().material.SetColor("_TintColor", nextColor);
				}
				if(currentID + 1 < id && decalTex.mainTexture != parkZoneDecal.texWrong){
					decalTex.mainTexture = parkZoneDecal.texWrong;
					GetComponent<Renderer>().material.SetColor("_TintColor", wrongColor);			
				}
				if(currentID == id && decalTex.mainTexture != parkZoneDecal.texHere){
					decalTex.mainTexture = parkZoneDecal.texHere;
					GetComponent<Renderer>().material.SetColor("_TintColor", baseColor);
				}
			}
		
		
			if(passed && decalTex.mainTexture != parkZoneDecal.texClear){
		
				decalTex.mainTexture = parkZoneDecal.texClear;
				GetComponent<Renderer>().material.SetColor("_TintColor", clearedColor);
				// Advancing zoneID makes the following zone current on its own next Update.
				levelControl.zoneID++;
				levelControl.zonesToComplete--;
				
				if(canEnableSectorTime){
					levelControl.sectorTimeOffset();
					levelControl.deterSectorTimer();
					levelControl.sectorTimer.enabled = true;
				}
				
				if(canDisableSectorTime){
					levelControl.sectorTimer.enabled = false;
					
					// Translations of one character or less fall back to English, and unrecognised
					// languages use English.
					switch(GlobalInit.Setting.SysLang){
							
						case "English":
							levelControl.outHUD.SectorTime.setText(-1, levelControl.multiLangStrings[1].English, false);
							break;
							
						case "German":
							levelControl.outHUD.SectorTime.setText(-1, levelControl.multiLangStrings[1].German.Length <= 1 ? levelControl.multiLangStrings[1].English : levelControl.multiLangStrings[1].German, false);
							break;
							
						case "French":
							levelControl.outHUD.SectorTime.setText(-1, levelControl.multiLangStrings[1].French.Length <= 1 ? levelControl.multiLangStrings[1].English : levelControl.multiLangStrings[1].French, false);
							break;
						
						case "Russian":
							levelControl.outHUD.SectorTime.setText(-1, levelControl.multiLangStrings[1].Russian.Length <= 1 ? levelControl.multiLangStrings[1].English : levelControl.multiLangStrings[1].Russian, false);
							break;
							
						default :
							levelControl.outHUD.SectorTime.setText(-1, levelControl.multiLangStrings[1].English, false);
							break;
					}	
				}
		
			
				parkZoneDecal.element.GetComponent<Animation>().Play();
				StartCoroutine(delayedDestory());
				// Stops this zone's Update logic while the fade and destroy coroutine runs.
				pointsIdentified = false;
			}
		}

	}
	
	
	
	
	IEnumerator delayedDestory () {
		
		GameObject.Find("audio_env").GetComponent<AudioEnvironment>().playIndirect("zoneComplete");
		
		float _lerp = 0;
		
		// _lerp grows by 4 per second. Color.Lerp clamps it, so the tint reaches transparent grey
		// after 0.25 s, and the loop ends at about 0.5 s.
		while(_lerp < 2.0f){
			_lerp += Time.deltaTime * 4;
			
			GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(clearedColor, new Color(0.5f, 0.5f, 0.5f, 0.0f), _lerp));
			
			yield return new WaitForEndOfFrame();
		}

		// After this the object is destroyed, which also ends any further Update work.
		yield return new WaitForSeconds(3.0f);
		
		Destroy(gameObject);
	}

	
	// ================================= SUB CLASSES ==========================================
	
	
	[System.Serializable]
	public class ParkZoneDecal{
		/// <summary>
		/// The decal transform that Start lifts 2.5 units and Update turns toward the main camera.
		/// </summary>
		public Transform element;
		public Texture2D texWrong;
		public Texture2D texHere;
		public Texture2D texClear;
		public Texture2D texNext;

	}

	
}
