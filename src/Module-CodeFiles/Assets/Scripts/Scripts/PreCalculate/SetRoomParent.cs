/*
 * Puts this object under the scene's RoomParent and then disables itself, so the lookup stops once
 * the object is parented.
 */
using UnityEngine;
using ModTool.Interface;

public class SetRoomParent : ModBehaviour
{
    GameObject NewParent;

    void Update()
    {
        NewParent = GameObject.Find("RoomParent");
        transform.parent = NewParent.transform;

        if ((transform.parent).name == "RoomParent")
        {
            gameObject.GetComponent<SetRoomParent>().enabled = false;
        }
    }
}
