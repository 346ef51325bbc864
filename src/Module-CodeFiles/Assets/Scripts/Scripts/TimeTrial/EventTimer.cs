/*
 * Runs a race timer shown in TimerString. Each frame it finds every TimerTrigger and remembers the
 * ones flagged as first start, second start and finish. The clock runs once both start triggers
 * report a player inside. It stops when the finish is entered, or on R or joystick button 1, which
 * also resets it to zero. In Countdown mode it counts CountdownTime down instead, showing whole
 * seconds and then GO!.
 */
using ModTool.Interface;
using UnityEngine;
using UnityEngine.UI;

public class EventTimer : ModBehaviour {

    public bool TimeStop = false;

    public InputField TimerString;
    TimerTrigger[] TimeTrialTriggers;

    public TimerTrigger FirstTTT;
    public TimerTrigger SecondTTT;
    TimerTrigger FinishTTT;

    public float TimerTime;

    public bool Countdown = false;
    public float CountdownTime = 5;

    public bool isCounter = true;

    public bool isCheckpointCounter;
    public int CheckpointsRemaining;
    public int MaxChecks;

    string MinuteString;
    string SecondString;

	// Update is called once per frame
	void Update () {

        TimeTrialTriggers = FindObjectsOfType<TimerTrigger>();

        foreach (TimerTrigger Trigger in TimeTrialTriggers)
        {
            if (Trigger.IsFirstStartTrigger)
            {
                FirstTTT = Trigger;
            }
            if (Trigger.IsSecondStartTrigger)
            {
                SecondTTT = Trigger;
            }
            if (Trigger.IsFinish)
            {
                FinishTTT = Trigger;
            }
        }

        // Both start triggers must report InTrigger in the same frame to restart the clock.
        if (FirstTTT.InTrigger && SecondTTT.InTrigger)
        {
            TimeStop = false;
        }

        if (FinishTTT != null)
        {
            if (FinishTTT.InTrigger)
            {
                TimeStop = true;
            }
        }
            
        if (Input.GetKeyDown("r") || Input.GetKeyDown("joystick button 1"))
        {
            TimeStop = true;
            TimerTime = 0;
        }

        if (isCheckpointCounter)
        {
            TimerString.text = "Checkpoints: " + CheckpointsRemaining.ToString() + "/" + MaxChecks.ToString();
        }

        if (!Countdown)
        {
            if (!TimeStop)
            {
                TimerTime += Time.deltaTime;
            }

            // For example, 75.4321 s gives minutes 1, seconds 15.43 and mseconds 432, which is
            // displayed as Time:01:15.432.
            float minutes = Mathf.Floor(TimerTime / 60);
            float seconds = TimerTime % 60;
            float mseconds = ((int)(TimerTime * 1000)) % 1000;

            if (minutes < 10)
            {
                MinuteString = "0" + minutes;
            }
            else
            {
                MinuteString = "" + minutes;
            }

            if(seconds < 10)
            {
                SecondString = "0" + (int)seconds;
            }
            else
            {
                SecondString = "" + (int)seconds; 
            }
            TimerString.text = "Time:" + MinuteString + ":" + SecondString + "." + mseconds.ToString("000");
        }
        else
        {
            if (!TimeStop)
            {
                CountdownTime -= Time.deltaTime;
                // The lower bound keeps the countdown from going below zero; the upper bound is
                // the value itself.
                CountdownTime = Mathf.Clamp(CountdownTime, 0, CountdownTime);

                // Starting from 5, the display truncates to 4, 3, 2, 1, and at 1 or below it shows
                // GO!.
                if (CountdownTime > 1)
                {
                    TimerString.text = ((int)CountdownTime).ToString();
                }
                else
                {
                    TimerString.text = "GO!";
                }
            }
           

        }
	}

    /// <summary>
    /// Flips TimeStop, which pauses or resumes whichever mode is active.
    /// </summary>
    public void StopWatch()
    {
        TimeStop = !TimeStop;
    }
}
