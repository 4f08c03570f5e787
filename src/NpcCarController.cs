/*
 * Feeds CarController with whatever the public npc fields hold, which other scripts set; clutch
 * and engine start are always off.
 */
using UnityEngine;

public class NpcCarController : CarController
{

    public float npcGas = 0f;
    public float npcBrake = 0f;
    public float npcSteer = 0f;
    public float npcHandbrake = 0f;

    override protected void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
    {
        clutchInput = 0.0f;
        startEngineInput = false;

        throttleInput = npcGas;
        brakeInput = npcBrake;
        steerInput = npcSteer;

        handbrakeInput = npcHandbrake;

        // Both wishes stay false, so targetGear is always the current gear.
        bool wantToGoForward = false;
        bool wantToGoBackwards = false;

        // Gears
        targetGear = drivetrain.gear;

        if (wantToGoForward && !wantToGoBackwards)
        {
            targetGear++;
        }
        else if (wantToGoBackwards && !wantToGoForward)
        {
            targetGear--;
        }
    }
}
