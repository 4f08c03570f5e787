// Stand-in for the vehicle-physics library: the car's settings, here which controller drives it and the surface kinds.
using UnityEngine;

public enum CarInputType { AxisInput, MobileInput }

public class CarDynamics : MonoBehaviour
{
	public enum SurfaceType { track }

	public CarInputType controller = CarInputType.MobileInput;
}
