using UnityEngine;
public abstract class CarController : MonoBehaviour { protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear); }
public class Drivetrain : MonoBehaviour {}
public class Axles : MonoBehaviour {}
public class CarDynamics : MonoBehaviour { public enum SurfaceType { track } }
