/*
 * Scrolls four groups of cars along their local Z axis every frame. The two CarsPos groups move
 * toward negative Z at CarSpeed and CarSpeed2, and the two opposing groups move toward positive Z
 * at CarSpeed3 and CarSpeed4. A car that passes the 55 boundary is put back at the opposite end,
 * so a fixed set of cars loops endlessly over a 110-unit stretch.
 */
using ModTool.Interface;
using UnityEngine;

public class CrossRoadCars : ModBehaviour {

    public Transform[] CarsPos;
    public Transform[] CarsPos2;
    public Transform[] OpposingCarsPos;
    public Transform[] OpposingCarsPos2;
    public int CarSpeed;
    public int CarSpeed2;
    public int CarSpeed3;
    public int CarSpeed4;

    // Update is called once per frame
    void Update()
    {
        // Each step is scaled by Time.deltaTime, so a speed is in units per second whatever the
        // frame rate.
        if (CarsPos.Length > 0)
        {
            foreach (Transform Car in CarsPos)
            {
                Vector3 NewPos = Car.localPosition;

                NewPos.z -= Time.deltaTime * CarSpeed;
                // Wrap point: a car that reaches z -55.3 restarts at exactly 55, and the 0.3
                // overshoot is dropped.
                if (NewPos.z < -55f)
                {
                    NewPos.z = 55f;
                }

                Car.localPosition = NewPos;
            }
        }

        if (CarsPos2.Length > 0)
        {
            foreach (Transform Car2 in CarsPos2)
            {
                Vector3 NewPos = Car2.localPosition;

                NewPos.z -= Time.deltaTime * CarSpeed2;
                if (NewPos.z < -55f)
                {
                    NewPos.z = 55f;
                }

                Car2.localPosition = NewPos;
            }
        }

        if (OpposingCarsPos.Length > 0)
        {
            foreach (Transform OpposingCar in OpposingCarsPos)
            {
                Vector3 NewPos = OpposingCar.localPosition;

                NewPos.z += Time.deltaTime * CarSpeed3;
                // Mirror of the wrap above, for cars travelling toward positive Z.
                if (NewPos.z > 55f)
                {
                    NewPos.z = -55f;
                }

                OpposingCar.localPosition = NewPos;
            }
        }

        if (OpposingCarsPos2.Length > 0)
        {
            foreach (Transform OpposingCar2 in OpposingCarsPos2)
            {
                Vector3 NewPos = OpposingCar2.localPosition;

                NewPos.z += Time.deltaTime * CarSpeed4;
                if (NewPos.z > 55f)
                {
                    NewPos.z = -55f;
                }

                OpposingCar2.localPosition = NewPos;
            }
        }
    }
}
