/*
 * Tests the example scene's timer. Each test rebuilds the scene, then either sends trigger
 * messages to TimerTrigger objects or calls EventTimer directly. It then advances frames and
 * checks the text the timer shows.
 */
using UnityEngine;
using Xunit;

public class TimeTrialTests
{
    static string TimerText => Example.Timer.TimerString.text;

    /// <summary>
    /// SendMessage calls the trigger's OnTriggerEnter with the example player as its argument.
    /// </summary>
    static void Enter(TimerTrigger trigger) => trigger.gameObject.SendMessage("OnTriggerEnter", Example.Player);

    [Fact]
    public void TimerRunsInBothStartTriggersStopsAtTheFinishAndJoystickButton1ZeroesIt()
    {
        Example.Build();
        Enter(Example.FirstTrigger);
        // Only the first start trigger has been entered, so the clock still reads zero.
        Example.Frames(32);
        Assert.Equal("Time:00:00.000", TimerText);
        Enter(Example.SecondTrigger);
        Example.Frames(96);
        // 96 frames giving 1.5 s means each example frame advances the timer by 1/64 s.
        Assert.Equal("Time:00:01.500", TimerText);
        Enter(Example.FinishTrigger);
        Example.Frames(32);
        Assert.Equal("Time:00:01.500", TimerText);
        Example.Press("joystick button 1");
        Assert.Equal("Time:00:00.000", TimerText);
    }

    [Fact]
    public void StopWatchTogglesTheTimerAndTheTextPadsMinutesSecondsAndMilliseconds()
    {
        Example.Build();
        Example.Timer.TimerTime = 671.5f;
        Example.Timer.StopWatch();
        Example.Frames(36);
        // 671.5 s plus 36 frames of 1/64 s is 672.0625 s, which is shown as 11 minutes, 12 seconds
        // and 062.
        Assert.Equal("Time:11:12.062", TimerText);
        Example.Timer.StopWatch();
        Example.Frames(32);
        Assert.Equal("Time:11:12.062", TimerText);
    }

    [Fact]
    public void CountdownShowsTheCheckpointLineWhileStoppedThenCountsDownToGo()
    {
        Example.Build();
        EventTimer timer = Example.Timer;
        timer.Countdown = true;
        timer.CountdownTime = 3;
        timer.isCheckpointCounter = true;
        timer.CheckpointsRemaining = 2;
        timer.MaxChecks = 5;
        Example.Frames(1);
        // Before the stopwatch starts, a checkpoint counter shows the remaining checkpoints over
        // the maximum instead of a time.
        Assert.Equal("Checkpoints: 2/5", TimerText);
        timer.StopWatch();
        Example.Frames(64);
        // 64 frames make one second, so a countdown from 3 reads 2.
        Assert.Equal("2", TimerText);
        Example.Frames(64);
        Assert.Equal("GO!", TimerText);
    }

    [Theory]
    [InlineData("Player_Human", true, false, true)]
    [InlineData("Player_Networked", true, false, false)]
    [InlineData("Player_Networked", false, false, true)]
    [InlineData("Player_Networked", false, true, false)]
    [InlineData("CarA", false, false, false)]
    public void TriggersTakeThePlayersAllowedInAndLetThemOut(string root, bool singleplayer, bool finish, bool entered)
    {
        Example.Build();
        TimerTrigger trigger = Example.FirstTrigger;
        trigger.IsSingleplayer = singleplayer;
        trigger.IsFinish = finish;
        Example.Player.transform.root.name = root;
        Enter(trigger);
        Assert.Equal(entered, trigger.InTrigger);
        trigger.gameObject.SendMessage("OnTriggerExit", Example.Player);
        Assert.False(trigger.InTrigger);
    }
}
