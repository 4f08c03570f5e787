/*
 * Drives one obstacle from start to removal. Start overrides the termination mode and rigidbody
 * interpolation from the global quality level, and either prepares or deletes the warning decal.
 * Each frame, the decal follows the obstacle and plays on, idle and off animations according to
 * its distance from a target, which starts as a temporary object and becomes the car once a
 * coroutine finds it. The first contact with a collider on the chassie layer marks the obstacle as
 * hit, lifts it, costs the level one life, and starts a timer that then destroys it or freezes it.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Handles micro physics simulation
/// On hit dynamics and erase criteria.
/// </summary>
public class ObstacleController : MonoBehaviour {
    /// <summary>
    /// Sleep freezes the body after the delay, Terminate destroys it and Never leaves it alone;
    /// Start overwrites any Inspector choice from the quality level.
    /// </summary>
    public enum TerminationMode { Sleep, Terminate, Never }
    public TerminationMode terminationMode;

    /// <summary>
    /// Delay after the first hit before Terminate or Sleep takes effect.
    /// </summary>
    public int TerminateTimeInSec;
    /// <summary>
    /// Size of the upward impulse applied on the hit.
    /// </summary>
    public float liftForce;
    /// <summary>
    /// Added along world up to the centre of mass; a negative value lowers it and zero leaves it
    /// unchanged.
    /// </summary>
    public float cogDepth;

    [HideInInspector]
    public bool enableWarning;

    [System.Serializable]
    public class Fx {
        public Transform warning;
        /// <summary>
        /// The decal appears below this distance and hides only above 1.2 times it, so with 8 it
        /// shows under 8 and hides above 9.6, avoiding flicker at the edge.
        /// </summary>
        public float warningDist = 8f;
    }
    public Fx effects;

    private Transform mWarning;
    private Transform mWarningActor;

    private bool hitDetected;
    private bool showDecal;
    private bool playIdle;

    private LevelController levelControl;

    void Start() {
        levelControl = GameObject.Find("_logic").GetComponent<LevelController>();

        // Integer Random.Range excludes the maximum, so the suffix is 0 to 9998, telling instances
        // apart in log output.
        gameObject.name = gameObject.name + "_" + Random.Range(0,9999);

        switch (GlobalInit.Setting.Quality) {
            case 0:
                terminationMode = TerminationMode.Terminate;
                GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
                break;
            case 1:
                terminationMode = TerminationMode.Sleep;
                GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
                break;
            case 2:
                terminationMode = TerminationMode.Never;
                GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                break;
            case 3:
                terminationMode = TerminationMode.Never;
                GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                break;
            default:
                terminationMode = TerminationMode.Terminate;
                GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
                break;
        }

        // Quality 0 or below removes the warning; any higher value, including ones beyond 3, keeps
        // it.
        enableWarning = GlobalInit.Setting.Quality >= 1;

        if (enableWarning) {
            mWarning = effects.warning;
            // Temporary target used until waitForPlayer finds the car.
            mWarningActor = GameObject.Find("_tempTarget").transform;
            // Zero scale keeps the decal hidden until the on animation plays.
            mWarning.localScale = Vector3.zero;
            mWarning.GetComponent<Animation>()["warning_decal_on"].speed = 2f;
        } else {
            enableWarning = false;
            Destroy(effects.warning.gameObject);
        }

        if (cogDepth != 0) {
            GetComponent<Rigidbody>().centerOfMass += Vector3.up * cogDepth;
        }

        StartCoroutine(waitForPlayer());
    }

    /// <summary>
    /// Checks once per frame until an object named Car exists, then makes it the distance target
    /// for the warning.
    /// </summary>
    IEnumerator waitForPlayer() {
        while (!GameObject.Find("Car")) {
            yield return new WaitForEndOfFrame();
        }
        mWarningActor = GameObject.Find("Car").transform;
    }

    void Update() {

        if (hitDetected) {
            // Only hit obstacles are checked; falling to -10 or lower destroys them, and the log
            // line still reads the name because Destroy takes effect at the end of the frame.
            if (GetComponent<Rigidbody>().transform.position.y <= -10.0) {
                Destroy(gameObject);
                Debug.Log(gameObject.name + ": <Terminated_Out_Of_Bounds>");
            }
        }

        if (enableWarning) {
            Vector3 warnPos = transform.position;
            // Follows the obstacle on x and z but keeps the decal's own height, then faces the
            // camera.
            mWarning.position = new Vector3(warnPos.x, mWarning.position.y, warnPos.z);
            mWarning.LookAt(Camera.main.transform.position);

            float warningDist = Vector3.Distance(warnPos, mWarningActor.transform.position);

            if (!showDecal && warningDist < effects.warningDist) {
                mWarning.GetComponent<Animation>().Play("warning_decal_on");
                showDecal = true;
                playIdle = true;
            } else if (showDecal && warningDist > (effects.warningDist * 1.2f)) {
                playIdle = false;
                mWarning.GetComponent<Animation>().Play("warning_decal_off");
                showDecal = false;
            }

            // The idle loop starts only after the on animation has finished.
            if (playIdle && !mWarning.GetComponent<Animation>().isPlaying) {
                mWarning.GetComponent<Animation>().Play("warning_decal_idle");
                playIdle = false;
            }

            // Once the obstacle is hit, the warning is removed for good and never shown again.
            if (hitDetected) {
                Destroy(mWarning.gameObject);
                enableWarning = false;
            }
        }

    }

    void OnCollisionEnter(Collision collInfo) {

        // Layer 12 marks an obstacle as already hit, so later contacts with the chassis are
        // ignored.
        if (gameObject.layer != 12 && collInfo.collider.gameObject.layer == LayerMask.NameToLayer("chassie")) {

            gameObject.layer = 12;

            GetComponent<Rigidbody>().AddForce(Vector3.up * liftForce, ForceMode.Impulse);

            // Lives drop at most once per obstacle.
            if (!hitDetected) {
                levelControl.lifes--;
            }

            hitDetected = true;

            if (terminationMode == TerminationMode.Terminate) {
                StartCoroutine(WaitForTermination());
            } else if (terminationMode == TerminationMode.Sleep) {
                StartCoroutine(WaitForSleepByTime());
            }
        }
    }

    IEnumerator WaitForTermination() {
        yield return new WaitForSeconds(TerminateTimeInSec);
        Destroy(gameObject);
    }

    IEnumerator WaitForSleepByTime() {
        yield return new WaitForSeconds(TerminateTimeInSec);
        // The body stays visible but no longer moves or collides.
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().detectCollisions = false;
    }
}
