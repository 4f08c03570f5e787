/*
 * A serialisable pairing of a PhysicMaterial with a car surface type, grip and friction values,
 * and flags for skid smoke and skid marks.
 */
using UnityEngine;

[System.Serializable]
public class MyPhysicMaterial
{
    public PhysicMaterial physicMaterial;
    public bool isDirty;

    public CarDynamics.SurfaceType surfaceType;
    public float grip = 1f;    
    public float rollingFriction = 0.018f;    
    public float staticFriction = 1f;    
    public bool isSkidSmoke = true;
    public bool isSkidMark = true;
}
