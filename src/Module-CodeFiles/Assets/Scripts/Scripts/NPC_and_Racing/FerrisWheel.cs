/*
 * Spins its own transform every physics step, setting its local Euler angles to an accumulated
 * angle multiplied by SpinDir.
 */
using UnityEngine;

using ModTool.Interface;

public class FerrisWheel : ModBehaviour
{
    public Transform Wheel;
    public bool flipedwheels;

    public Vector3 SpinDir = new Vector3(1, 0, 0);
    public int SpinSpeed = 10;

    float Rot;

    void FixedUpdate()
    {
        // Wheel is reassigned every step, so any inspector value is replaced by this object.
        Wheel = transform;
        Rot += Time.deltaTime * SpinSpeed;

        // flipedwheels adds a fixed 180 degree offset on Y.
        if (flipedwheels)
        {
            Wheel.localEulerAngles = new Vector3(Rot * SpinDir.x, Rot * SpinDir.y + 180, Rot * SpinDir.z);
        }
        else
        {
            Wheel.localEulerAngles = new Vector3(Rot * SpinDir.x, Rot * SpinDir.y, Rot * SpinDir.z);
        }
    }
}
