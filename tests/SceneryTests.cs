/*
 * Checks the example scene's moving parts against exact numbers: the menu keys, the map camera,
 * the NPC car, the cross-road cars and the ferris wheel. Each test first calls Example.Build,
 * which clears the one static scene, and then drives it with Example.Frames and Example.Press at
 * 1/64 s a frame. Elapsed time in each test is therefore its frame count divided by 64.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene and input are one for the whole process, as a game's are.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneryTests
{
    /// <summary>
    /// Absolute dot product of two unit quaternions: it is 1 when they are the same rotation,
    /// whichever sign each one carries.
    /// </summary>
    static float Dot(Quaternion a, Quaternion b) => System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);

    /// <summary>
    /// A 0.01 tolerance, far looser than Vector3 ==.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");

    static bool[] Canvases => Example.Menu.MenuCanvas.Select(canvas => canvas.activeSelf).ToArray();

    [Fact]
    public void MenuKeysToggleTheCanvasesAndTheCursorWhileTimeRuns()
    {
        Example.Build();
        Example.Press("m");
        Assert.Equal(new[] { true, true }, Canvases);
        Assert.True(Cursor.visible);
        Example.Press("m");
        Assert.Equal(new[] { false, false }, Canvases);
        Assert.False(Cursor.visible);
        Example.Press("joystick button 5");
        // After joystick button 5, one frame at timeScale 0 is expected to leave the menu flagged
        // active with the cursor shown but both canvases hidden.
        Time.timeScale = 0;
        Example.Frames(1);
        Assert.True(Example.Menu.MenuActive && Cursor.visible);
        Assert.Equal(new[] { false, false }, Canvases);
        Time.timeScale = 1;
        Example.Menu.HideMenu();
        Example.Frames(1);
        Assert.Equal(new[] { false, false }, Canvases);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void MapCameraShowsTheWholeTrackWithTheMenuAndFollowsTheMainCameraWithout()
    {
        Example.Build();
        Example.AwaitTrack();
        Example.Press("m");
        Example.Frames(300);
        Vector3 start = Example.Pieces()[0].transform.position, finish = Example.Pieces().Last().transform.position;
        Camera map = Example.SpawnerCamera.GetComponent<Camera>();
        Near(new Vector3((start.x + finish.x) / 2, 20, (start.z + finish.z) / 2), map.transform.position);
        // The map's size is the start-to-finish distance held within 100 to 1100.
        Assert.Equal(Mathf.Clamp(Vector3.Distance(start, finish), 100, 1100), map.orthographicSize, 2);
        Assert.Equal(1, map.rect.width, 3);
        Example.Press("m");
        Example.Frames(300);
        Vector3 main = Example.MainCamera.transform.position;
        Near(new Vector3(main.x, 20, main.z), map.transform.position);
        Assert.Equal(Example.MainCamera.transform.eulerAngles.y, map.transform.eulerAngles.y, 2);
        Assert.Equal(100, map.orthographicSize, 3);
        Assert.Equal(0.25f, map.rect.height, 3);
    }

    [Fact]
    public void NpcCarDrivesToEachWaypointInOrderTurningTowardItThenStartsAgain()
    {
        Example.Build();
        List<Vector3> path = new List<Vector3>();
        List<float> headings = new List<float>();
        Example.Frames(450, () =>
        {
            path.Add(Example.Car.transform.position);
            headings.Add(Example.Car.transform.eulerAngles.y);
            return false;
        });
        Vector3[] waypoints = Example.Car.Waypoints.Select(waypoint => waypoint.position).ToArray();
        Assert.Equal(new Vector3(0, 0, 10 / 64f), path[0]);
        // Entry i is the position after i+1 frames. Waypoint 0 is 20 units away, so at 10/64 a
        // frame it is reached after 128 frames, at index 127. Each later leg takes 129 frames, one
        // more than its 20 units need at that speed.
        Assert.Equal(new[] { 127, 256, 385 }, waypoints.Select(waypoint => path.IndexOf(waypoint)));
        Assert.Equal(90, headings[256], 1);
        Assert.Equal(180, headings[385], 1);
        Assert.Equal(waypoints[0], path[path.LastIndexOf(waypoints[2]) + 1]);
    }

    [Fact]
    public void CrossRoadCarsDriveAlongZAtTheirSpeedsAndWrapAt55()
    {
        Example.Build();
        Transform[] cars = { Example.Traffic.CarsPos[0], Example.Traffic.OpposingCarsPos[0], Example.Traffic.OpposingCarsPos2[0] };
        Example.Frames(64);
        // After 64 frames, one second, the cars have moved -10, +20 and +5 along z from 0.
        Assert.Equal(new[] { -10f, 20f, 5f }, cars.Select(car => car.localPosition.z));
        Example.Frames(320);
        Assert.Equal(new[] { 50.15625f, 9.6875f, 30f }, cars.Select(car => car.localPosition.z));
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 180)]
    public void FerrisWheelTurnsAboutSpinDirAtSpinSpeed(bool flipped, float turnAboutY)
    {
        Example.Build();
        Example.Wheel.flipedwheels = flipped;
        Example.Frames(128);
        // 128 frames are two seconds, giving 20° about x, plus 180° about y when flipped.
        Assert.Equal(1, Dot(Quaternion.Euler(20, turnAboutY, 0), Example.Wheel.transform.localRotation), 4);
    }
}
