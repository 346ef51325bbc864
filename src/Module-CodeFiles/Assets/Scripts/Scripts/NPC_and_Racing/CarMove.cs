/*
 * Moves this object along the Waypoints route in local space, sliding toward the current waypoint
 * at CarSpeed units per second and easing its rotation toward that waypoint's rotation, then
 * advancing the index once it arrives.
 */
using UnityEngine;

using ModTool.Interface;

public class CarMove : ModBehaviour
{
    public Transform[] Waypoints;
    public int CarSpeed = 10;

    public int WaypointsIndex;

    void Update()
    {
        // Mathf.Repeat wraps the index into 0..Length-1, so with 5 waypoints an index of 5 becomes
        // 0.
        WaypointsIndex = (int)Mathf.Repeat(WaypointsIndex, Waypoints.Length);

        Vector3 NewPos = transform.localPosition;
        Quaternion NewQuat = transform.localRotation;

        if (transform.localPosition != Waypoints[WaypointsIndex].localPosition)
        {
            NewPos = Vector3.MoveTowards(transform.localPosition, Waypoints[WaypointsIndex].localPosition, Time.deltaTime * CarSpeed);
            NewQuat = Quaternion.Lerp(transform.localRotation, Waypoints[WaypointsIndex].localRotation, Time.deltaTime * 10f);
        }
        else if (transform.position == Waypoints[WaypointsIndex].position)
        {
            WaypointsIndex++;
        }

        // After the last waypoint is reached, the car snaps straight to waypoint 0 instead of
        // driving back to it.
        if (WaypointsIndex == Waypoints.Length)
        {
            NewPos = Waypoints[0].localPosition;
            NewQuat = Waypoints[0].localRotation;
        }

        transform.localPosition = NewPos;
        transform.localRotation = NewQuat;
    }
}
