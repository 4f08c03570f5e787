// Stand-in for the vehicle-physics library: the car controllers; each fixed step they read the input, run the drivetrain, move and turn the car and find the ground under its wheels.
using UnityEngine;

[RequireComponent(typeof(Drivetrain), typeof(Axles))]
public abstract class CarController : MonoBehaviour
{
	const float wheelbase = 2.5f, maxSteerAngle = 35f, gripAccel = 8f, wheelReach = 1.5f;
	static readonly int groundLayers = 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("goundCarOnly");

	public Drivetrain drivetrain;
	public float throttle, brake, steering;
	public bool brakeKey, accelKey;
	Axles axles;

	protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear);

	void FixedUpdate()
	{
		if (drivetrain == null)
			drivetrain = GetComponent<Drivetrain>();
		if (axles == null)
			axles = GetComponent<Axles>();
		float handbrake, clutch;
		bool startEngine;
		int targetGear;
		GetInput(out throttle, out brake, out steering, out handbrake, out clutch, out startEngine, out targetGear);
		throttle = Mathf.Clamp01(throttle);
		brake = Mathf.Clamp01(brake);
		steering = Mathf.Clamp(steering, -1f, 1f);
		accelKey = throttle > 0f;
		brakeKey = brake > 0f;
		float stop = Mathf.Max(brake, Mathf.Clamp01(handbrake)), dt = Time.fixedDeltaTime;
		drivetrain.Step(throttle, stop, targetGear, dt);
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
			drivetrain.velo /= 1f + body.drag * dt;
		float velo = drivetrain.velo;
		// Bicycle model: yaw rate in radians per second from speed and front wheel angle.
		float yawRate = velo / wheelbase * Mathf.Tan(steering * maxSteerAngle * Mathf.Deg2Rad);
		transform.Rotate(0f, yawRate * Mathf.Rad2Deg * dt, 0f);
		transform.position += transform.forward * (velo * dt);
		// Wheels front left, front right, rear left, rear right: at the sides of the car's box, half the wheelbase
		// ahead and behind, each on the ground while a ground collider lies within reach below it.
		BoxCollider box = GetComponent<BoxCollider>();
		float halfTrack = box != null ? box.size.x * 0.5f : 0f;
		Wheel[] wheels = axles.allWheels;
		for (int i = 0; i < wheels.Length; i++)
		{
			wheels[i].wheelTireVelo = velo;
			wheels[i].slipVelo = Mathf.Abs(velo) * stop + Mathf.Max(0f, Mathf.Abs(velo * yawRate) - gripAccel);
			Vector3 place = transform.TransformPoint(new Vector3(i % 2 == 0 ? -halfTrack : halfTrack, 0f, i < 2 ? wheelbase * 0.5f : -wheelbase * 0.5f));
			wheels[i].onGroundDown = Physics.Raycast(place, -Vector3.up, wheelReach, groundLayers);
		}
	}
}

public class AxisCarController : CarController
{
	// Up drives toward the way the gear points and the other way brakes; at a standstill it changes to forward or reverse.
	protected override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
	{
		float pedal = Input.GetAxis("Vertical");
		float way = drivetrain.gear == 0 ? -pedal : pedal;
		throttleInput = Mathf.Max(0f, way);
		brakeInput = Mathf.Max(0f, -way);
		steerInput = Input.GetAxis("Horizontal");
		handbrakeInput = clutchInput = 0f;
		startEngineInput = false;
		targetGear = drivetrain.gear;
		if (pedal != 0f && Mathf.Abs(drivetrain.velo) < 0.5f)
			targetGear = pedal > 0f ? Mathf.Max(targetGear, 2) : 0;
	}
}
