// Stand-in for the vehicle-physics library: engine and gearbox; turns throttle, brake and the asked gear into rpm, torque and the car's speed.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	const float wheelRadius = 0.32f, brakeDecel = 9f, rollingDecel = 0.3f, airDrag = 0.0008f;

	// Index is the gear: 0 reverse, 1 neutral, 2 and up forward.
	public float[] gearRatios = { -3f, 0f, 3f, 2f, 1.5f };
	public float finalDriveRatio = 3.4f, mass = 1200f;
	public int gear = 1;
	public float minRPM = 800f, maxRPM = 6500f, shiftUpRPM = 5000f, maxTorque = 200f;
	public float rpm, throttle, torque, velo;

	public void Step(float throttleInput, float brakeInput, int targetGear, float dt)
	{
		throttle = throttleInput;
		if (targetGear != gear)
			gear = Mathf.Clamp(targetGear > gear ? gear + 1 : gear - 1, 0, gearRatios.Length - 1);
		else if (gear >= 2 && gear < gearRatios.Length - 1 && rpm > shiftUpRPM)
			gear++;
		else if (gear > 2 && rpm < shiftUpRPM * 0.5f)
			gear--;
		float ratio = gearRatios[gear] * finalDriveRatio;
		rpm = ratio == 0f ? Mathf.Lerp(minRPM, maxRPM, throttle) : Mathf.Clamp(Mathf.Abs(velo * ratio) / wheelRadius * 30f / Mathf.PI, minRPM, maxRPM);
		// Full torque up to three quarters of maxRPM, then falling to none at maxRPM.
		torque = maxTorque * throttle * Mathf.Clamp01((maxRPM - rpm) / (maxRPM * 0.25f));
		velo += torque * ratio / wheelRadius / mass * dt;
		velo = Mathf.MoveTowards(velo, 0f, (brakeInput * brakeDecel + rollingDecel + airDrag * velo * velo) * dt);
	}
}
