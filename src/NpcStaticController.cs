/*
 * Configures a static vehicle-like object once at start and then removes its own component. Start
 * picks body and wheel materials from the global quality level, then, if enabled, spins each wheel
 * to a random angle and turns both front wheels by one shared random steer angle. The Inspector
 * fields only supply materials, the texture, wheel objects and the randomization switches.
 */
using UnityEngine;
/// <summary>
/// Statically randomized NPC objects, with random rotatation and color on its parts.
/// </summary>
public class NpcStaticController : MonoBehaviour {

    /// <summary>
    /// Body material by quality: Low for 0 and for any unlisted value, Medium for 1, High for 2 and
    /// 3.
    /// </summary>
    public Material BodyMatLow;
    public Material BodyMatMedium;
    public Material BodyMatHigh;

    /// <summary>
    /// Set as the main texture of the body's High material at quality 2 and 3.
    /// </summary>
    public Texture HighColor;

    [System.Serializable]
    public class mWheels {
        public bool RndFwdRotation;
        public bool RndSteerAngle;
        /// <summary>
        /// Auto takes the steer sign from the object's rotation, Randomize allows both signs, and
        /// Left and Right fix the sign.
        /// </summary>
        public RndSteerDir rndSteerDir = RndSteerDir.Auto;
        public enum RndSteerDir { Auto, Randomize, Left, Right }
        /// <summary>
        /// Wheel material by quality: Low for 0 and unlisted values, Medium for 1 and 2, High only
        /// for 3.
        /// </summary>
        public Material MatLow;
        public Material MatMedium;
        public Material MatHigh;
        public GameObject FrontLeft;
        public GameObject FrontRight;
        public GameObject RearLeft;
        public GameObject RearRight;
    }

    public mWheels wheels;

	void Start () {
        // Global quality setting override Inspector variables

        Transform _body = transform.Find("Body").transform;

        switch (GlobalInit.Setting.Quality) {
            case 0:
                _body.GetComponent<Renderer>().material = BodyMatLow;
                wheels.FrontLeft.GetComponent<Renderer>().material =
                wheels.RearRight.GetComponent<Renderer>().material =
                wheels.RearLeft.GetComponent<Renderer>().material =
                wheels.FrontRight.GetComponent<Renderer>().material = wheels.MatLow;
                break;
            case 1:
                _body.GetComponent<Renderer>().material = BodyMatMedium;
                wheels.FrontLeft.GetComponent<Renderer>().material =
                wheels.RearRight.GetComponent<Renderer>().material =
                wheels.RearLeft.GetComponent<Renderer>().material =
                wheels.FrontRight.GetComponent<Renderer>().material = wheels.MatMedium;
                break;
            case 2:
                _body.GetComponent<Renderer>().material = BodyMatHigh;
                // Reading the renderer's material gives this object its own material instance, so
                // the texture does not reach other objects sharing BodyMatHigh.
                _body.GetComponent<Renderer>().material.mainTexture = HighColor;
                wheels.FrontLeft.GetComponent<Renderer>().material =
                wheels.RearRight.GetComponent<Renderer>().material =
                wheels.RearLeft.GetComponent<Renderer>().material =
                wheels.FrontRight.GetComponent<Renderer>().material = wheels.MatMedium;
                break;
            case 3:
                _body.GetComponent<Renderer>().material = BodyMatHigh;
                _body.GetComponent<Renderer>().material.mainTexture = HighColor;
                wheels.FrontLeft.GetComponent<Renderer>().material =
                wheels.RearRight.GetComponent<Renderer>().material =
                wheels.RearLeft.GetComponent<Renderer>().material =
                wheels.FrontRight.GetComponent<Renderer>().material = wheels.MatHigh;
                break;
            default:
                _body.GetComponent<Renderer>().material = BodyMatLow;
                wheels.FrontLeft.GetComponent<Renderer>().material =
                wheels.RearRight.GetComponent<Renderer>().material =
                wheels.RearLeft.GetComponent<Renderer>().material =
                wheels.FrontRight.GetComponent<Renderer>().material = wheels.MatLow;
                break;
        }

        // Randomize wheels steer angle and forward rotation

        if (wheels.RndFwdRotation) {
            // Each wheel gets its own independent angle between 0 and 359 degrees about the local
            // left axis.
            wheels.FrontLeft.transform.localRotation = 
                Quaternion.AngleAxis(Random.Range(0f, 359f), Vector3.left);
            wheels.FrontRight.transform.localRotation =
                Quaternion.AngleAxis(Random.Range(0f, 359f), Vector3.left);
            wheels.RearLeft.transform.localRotation =
                Quaternion.AngleAxis(Random.Range(0f, 359f), Vector3.left);
            wheels.RearRight.transform.localRotation =
                Quaternion.AngleAxis(Random.Range(0f, 359f), Vector3.left);
        }

        if (wheels.RndSteerAngle) {

            float _min = 0;
            float _max = 0;

            if (wheels.rndSteerDir == mWheels.RndSteerDir.Auto) {
                // Reads the y component of the world rotation quaternion, not an Euler angle: zero
                // or negative gives a range from 0 to -23 degrees, positive gives 0 to 23.
                _max = transform.rotation.y <= 0 ? -23 : 23;
                _min = 0;
            }

            if (wheels.rndSteerDir == mWheels.RndSteerDir.Randomize) {
                _max = 23;
                _min = -23;
            }

            if (wheels.rndSteerDir == mWheels.RndSteerDir.Left ||
                wheels.rndSteerDir == mWheels.RndSteerDir.Right) {

                _max = wheels.rndSteerDir == mWheels.RndSteerDir.Left ? -23 : 23;
                _min = 0;
            }

            // Random.Range also works when the range runs from 0 down to -23; one angle is drawn
            // so both front wheels turn equally.
            float steerAngle = Random.Range(_min, _max);

            // Assigning replaces the whole local rotation of the front wheels, so only the steer
            // rotation about local up remains on them.
            wheels.FrontLeft.transform.localRotation = Quaternion.AngleAxis(steerAngle, Vector3.up);
            wheels.FrontRight.transform.localRotation = Quaternion.AngleAxis(steerAngle, Vector3.up);
        }

        // Removes only this component; the chosen materials and rotations stay, so the setup runs
        // once per object.
        Destroy(this); // optimization
	}
}
