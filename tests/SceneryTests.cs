using UnityEngine;
using Xunit;

// The stand-in's scene and input are one for the whole process, as a game's are.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneryTests
{
    static float Dot(Quaternion a, Quaternion b) => System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);

    [Fact]
    public void FerrisWheelTurnsAboutSpinDirAtSpinSpeedAndFlipsHalfATurn()
    {
        PlayerLoop.Clear();
        FerrisWheel wheel = new GameObject("FerrisWheel").AddComponent<FerrisWheel>();
        wheel.flipedwheels = true;
        wheel.SpinDir = new Vector3(0, 0, 1);
        for (int i = 0; i < 8; i++)
        {
            PlayerLoop.Frame(0.25f);
        }
        Assert.Equal(1, Dot(Quaternion.Euler(0, 180, 20), wheel.transform.localRotation), 5);
    }
}
