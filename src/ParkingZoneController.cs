/*
 * Manages one parking zone in a sequence ordered by id. Start registers the zone with the level
 * controller by raising its remaining-zones count, sets up the decal, and starts a coroutine that
 * waits for the car's front and rear point objects. Each frame, the decal texture and tint show
 * whether this zone is the current, next or a later one, and, for the current zone, whether the
 * car is facing the wrong way or close to its markers. Holding both car points within the
 * precision distance of their markers for longer than clearingTime passes the zone: the level
 * controller moves to the next id, a message is shown, the sector timer stops, a sound plays and
 * the component removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Parking zones manager.
/// This class test players position and rotation (both front and rear axes) against
/// targeted ID in LevelController class.
/// </summary>
public class ParkingZoneController : MonoBehaviour {

    private LevelController levelControl;

    /// <summary>
    /// Compared with the level controller's zoneID: equal means current, one more means next, and
    /// any larger value means not yet reachable.
    /// </summary>
    public int id;
    /// <summary>
    /// Markers that the car's front and rear points must reach.
    /// </summary>
    public Transform test_front;
    public Transform test_rear;

    [System.Serializable]
    public class ParkZoneDecal {
        public Transform element;
        public Texture2D texWrong;
        public Texture2D texTurn;
        public Texture2D texHere;
        public Texture2D texMatch;
        public Texture2D texClear;
        public Texture2D texNext;
        /// <summary>
        /// Countdown frames; the index is derived from how long the car has held position.
        /// </summary>
        public Texture2D[] texWait;
    }

    public ParkZoneDecal parkZoneDecal;

    // Tresholds
    public float precision = 0.15f;
    /// <summary>
    /// Seconds both points must stay within precision to pass the zone.
    /// </summary>
    public float clearingTime = 5f;

    // Colors ID
    public Color baseColor;
    public Color matchColor;
    public Color waitColor;
    public Color clearedColor;
    public Color wrongColor;
    public Color turnColor;
    public Color nextColor = new Color(0.627f, 0.588f, 0.471f, 0f);

    // Targets player position
    private Transform cars_front;
    private Transform cars_rear;

    // Triggers
    public bool frontChecked;
    public bool rearChecked;
    /// <summary>
    /// Becomes true once the hold time exceeds clearingTime.
    /// </summary>
    [HideInInspector]
    public bool passed;

    /// <summary>
    /// Seconds the current continuous hold has lasted, measured from timeArrived.
    /// </summary>
    private float timeToClear;
    private float timeArrived;
    private float finalValue; 

    private bool requestOffset;
    private bool wrongTurn;
    private bool pointsIdentified;

    private Material decalTex;

    // Use this for initialization
    void Start() {

        levelControl = GameObject.Find("_logic").GetComponent<LevelController>();

        // Raises the decal 1.9 units above its placed position.
        parkZoneDecal.element.position = parkZoneDecal.element.position + Vector3.up * 1.9f;
        decalTex = parkZoneDecal.element.GetComponent<Renderer>().material;
        // Blank until the zone becomes relevant to the player.
        decalTex.mainTexture = null;

        if (levelControl.zoneID == id) {
            decalTex.mainTexture = parkZoneDecal.texHere;
        }

        if (precision < 0.4f) {
            // Values under 0.4 are replaced: the default 0.15 becomes 0.6 in easy mode or 0.4
            // otherwise, while Inspector values of 0.4 or more stay.
            precision = GlobalInit.GameState.LoadAsEasy == 1 ? 0.6f : 0.4f;
        }

        // Each zone adds one here and removes one when passed, so the level controller counts the
        // zones left.
        levelControl.zonesToComplete++;

        StartCoroutine(waitForPoints());
    }

    /// <summary>
    /// Records the start of a hold; requestOffset stays set until the car leaves tolerance, so the
    /// start is recorded once per hold.
    /// </summary>
    void requestTimeOffset() {
        requestOffset = true;
        timeArrived = Time.time;
    }

    IEnumerator waitForPoints() {
        // The loop waits until both points exist, as both are looked up below.
        while (!GameObject.Find("point_frontal") || !GameObject.Find("point_rear")) {
            yield return new WaitForEndOfFrame();
        }

        cars_front = GameObject.Find("point_frontal").transform;
        cars_rear = GameObject.Find("point_rear").transform;
        pointsIdentified = true;
    }

    void Update() {

        // Keeps the decal turned toward the camera.
        parkZoneDecal.element.LookAt(Camera.main.transform.position);

        if (pointsIdentified) {

            // Detailed checks run only for the current, unpassed zone when the car's front point
            // is within 3 units of the zone centre.
            if (levelControl.zoneID == id && !passed && Vector3.Distance(cars_front.position, transform.position) < 3.0f) {

                float mdst_fr = Vector3.Distance(cars_front.position, test_front.position);
                float mdst_rr = Vector3.Distance(cars_rear.position, test_rear.position);

                // DeltaAngle gives -180 to 180 degrees, so more than 110 either way means the car
                // faces against the marker; for example, 150 counts as a wrong turn.
                float deg = Mathf.DeltaAngle(cars_front.rotation.eulerAngles.y, test_front.rotation.eulerAngles.y);
                frontChecked = mdst_fr < precision;
                rearChecked = mdst_rr < precision;
                wrongTurn = deg > 110 || deg < -110;

                if (wrongTurn && decalTex.mainTexture != parkZoneDecal.texTurn) {
                    decalTex.mainTexture = parkZoneDecal.texTurn;
                    GetComponent<Renderer>().material.SetColor("_TintColor", turnColor);
                }

                if (!frontChecked || !rearChecked) {
                    if (!wrongTurn && decalTex.mainTexture != parkZoneDecal.texMatch) {
                        decalTex.mainTexture = parkZoneDecal.texMatch;
                        GetComponent<Renderer>().material.SetColor("_TintColor", matchColor);
                    }
                }

                // Uses timeToClear from the previous frame because it is updated below; on the
                // first held frame it is 0, so the countdown is skipped.
                if (frontChecked && rearChecked && (timeToClear > 0.01f)) {

                    float nY = -clearingTime;
                    float nX = -8; // 8 is the length of texWait amount of images (shows numeric countdown)
                    // The slope equals 8 divided by clearingTime: with 5 seconds, a 2.5 second
                    // hold gives 4 and shows texWait[4]; the clamp keeps the index inside shorter
                    // arrays and at the last frame.
                    float nSlope = nX / nY;

                    finalValue = timeToClear * nSlope;

                    decalTex.mainTexture = parkZoneDecal.texWait[Mathf.Clamp(Mathf.FloorToInt(finalValue), 0, parkZoneDecal.texWait.Length - 1)];
                    GetComponent<Renderer>().material.SetColor("_TintColor", waitColor);
                }

                // Leaving either tolerance resets the timer, so the hold must be continuous.
                if (frontChecked && rearChecked) {
                    if (!requestOffset) {
                        requestTimeOffset();
                    }
                    timeToClear = Time.time - timeArrived;
                    passed = timeToClear > clearingTime;
                } else {
                    timeToClear = 0f;
                    requestOffset = false;
                }
            } else if (levelControl.zoneID == id && !passed && Vector3.Distance(cars_front.position, transform.position) < 12f) {

                float deg = Mathf.DeltaAngle(cars_front.rotation.eulerAngles.y, test_front.rotation.eulerAngles.y);
                wrongTurn = deg > 110 || deg < -110;

                if (wrongTurn && decalTex.mainTexture != parkZoneDecal.texTurn) {
                    decalTex.mainTexture = parkZoneDecal.texTurn;
                    GetComponent<Renderer>().material.SetColor("_TintColor", turnColor);
                }

                if (!wrongTurn && decalTex.mainTexture != parkZoneDecal.texHere) {
                    decalTex.mainTexture = parkZoneDecal.texHere;
                    GetComponent<Renderer>().material.SetColor("_TintColor", baseColor);
                }
            } else {
                if (levelControl.zoneID + 1 == id && decalTex.mainTexture != parkZoneDecal.texNext) {
                    decalTex.mainTexture = parkZoneDecal.texNext;
                    GetComponent<Renderer>().material.SetColor("_TintColor", nextColor);
                }
                if (levelControl.zoneID == id && decalTex.mainTexture != parkZoneDecal.texHere) {
                    decalTex.mainTexture = parkZoneDecal.texHere;
                    GetComponent<Renderer>().material.SetColor("_TintColor", baseColor);
                }
                // Zones more than one step ahead of the current one show the wrong texture.
                if (levelControl.zoneID + 1 < id && decalTex.mainTexture != parkZoneDecal.texWrong) {
                    decalTex.mainTexture = parkZoneDecal.texWrong;
                    GetComponent<Renderer>().material.SetColor("_TintColor", wrongColor);
                }
            }

            // passed is set only in the near branch, and the component is removed below, so this
            // block runs once.
            if (passed && decalTex.mainTexture != parkZoneDecal.texClear) {
                decalTex.mainTexture = parkZoneDecal.texClear;
                GetComponent<Renderer>().material.SetColor("_TintColor", clearedColor);

                // Advancing zoneID makes the next zone current for every zone's next Update.
                levelControl.zoneID++;
                levelControl.zonesToComplete--;
                
                parkZoneDecal.element.GetComponent<Animation>().Play();

                // Falls back to English when a translation is one character or shorter, and for
                // any language not listed.
                switch (GlobalInit.Setting.SysLang) {
                    case "English": levelControl.outHUD.SectorTime.setText(-1, levelControl.multiLangStrings[1].English, false); break;
                    case "German":
                        levelControl.outHUD.SectorTime.setText(-1,
                            levelControl.multiLangStrings[1].German.Length > 1 ?
                            levelControl.multiLangStrings[1].German : levelControl.multiLangStrings[1].English , false);
                        break;
                    case "French":
                        levelControl.outHUD.SectorTime.setText(-1,
                            levelControl.multiLangStrings[1].French.Length > 1 ?
                            levelControl.multiLangStrings[1].French : levelControl.multiLangStrings[1].English, false);
                        break;
                    case "Russian":
                        levelControl.outHUD.SectorTime.setText(-1,
                            levelControl.multiLangStrings[1].Russian.Length > 1 ?
                            levelControl.multiLangStrings[1].Russian : levelControl.multiLangStrings[1].English, false);
                        break;
                    default: levelControl.outHUD.SectorTime.setText(-1, levelControl.multiLangStrings[1].English, false); break;
                }

                levelControl.sectorTimer.enabled = false;
                GameObject.Find("audio_env").GetComponent<AudioEnvironment>().playIndirect("zoneComplete");
                // Removes only this component, so the zone stops updating while its decal keeps
                // the cleared texture and tint.
                Destroy(this);
            }
        }
    }
}
