// Stand-in for the vehicle-physics library: the car's two axles and four wheels as the car scripts read them.
using System;
using UnityEngine;

public class Axles : MonoBehaviour
{
	public Axle frontAxle = new Axle(), rearAxle = new Axle();
	public Wheel[] allWheels { get { return new[] { frontAxle.leftWheel, frontAxle.rightWheel, rearAxle.leftWheel, rearAxle.rightWheel }; } }
}

[Serializable]
public class Axle
{
	public Wheel leftWheel = new Wheel(), rightWheel = new Wheel();
	public Wheel[] wheels { get { return new[] { leftWheel, rightWheel }; } }
}

[Serializable]
public class Wheel
{
	public float wheelTireVelo, slipVelo;
	public bool onGroundDown = true;
}
