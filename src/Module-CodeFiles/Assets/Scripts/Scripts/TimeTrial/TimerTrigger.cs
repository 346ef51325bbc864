/*
 * Tracks whether a player is inside this trigger volume, judged by the name of the root object of
 * whatever enters or leaves. Start triggers accept Player_Human, and also Player_Networked when
 * IsSingleplayer is false; finish triggers accept only Player_Human. Either name leaving clears
 * InTrigger.
 */
using ModTool.Interface;
using UnityEngine;
using UnityEngine.UI;

public class TimerTrigger : ModBehaviour {

    public bool IsFirstStartTrigger;
    public bool IsSecondStartTrigger;
    public bool IsFinish = false;

    public bool InTrigger = false;

    public bool IsSingleplayer = true;

    void OnTriggerEnter(Collider other)
    {
        //For multiplayer
        if ((other.transform.root.name == "Player_Human" || other.transform.root.name == "Player_Networked") && !IsFinish && !IsSingleplayer)
        {
            InTrigger = true;
        }

        if (other.transform.root.name == "Player_Human" && !IsFinish && IsSingleplayer)
        {
            InTrigger = true;
        }

        if (other.transform.root.name == "Player_Human" && IsFinish)
        {
            InTrigger = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.name == "Player_Human" || other.transform.root.name == "Player_Networked")
        {
            InTrigger = false;
        }
    }
}
