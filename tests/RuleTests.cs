/*
 * Pins down single rules behind the job tests: the sign of each track's wheel axis, which touches
 * drive the mobile orbit, when the gun can hit, and the order of the tutorial stages. Play and
 * Find come from JobTests through using static, and each test loads its scene afresh.
 */
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// With full input both axes take the sign of Vertical. A Vertical of ±0.1 with full steering
    /// turns in place, so the right axis is minus the sign of Vertical times Horizontal: 0.1 and 1
    /// give -1, and the left axis is its opposite.
    /// </summary>
    [Theory]
    [InlineData("0.5", "0.5", 1, 1)]
    [InlineData("-0.5", "0.5", -1, -1)]
    [InlineData("0.1", "1", -1, 1)]
    [InlineData("0.1", "-1", 1, -1)]
    [InlineData("-0.1", "1", 1, -1)]
    [InlineData("-0.1", "-1", -1, 1)]
    public void WheelAxisFollowsDirectionAndInPlaceTurning(string vertical, string horizontal, float right, float left)
    {
        Program.Load("Tutorial", false);
        Play("frames 1", "send Tutorial StartTutorial", "axis Vertical " + vertical, "axis Horizontal " + horizontal, "frames 3");
        Assert.Equal(right, Find<WheelJoint>("Right Wheel").WheelRigidbody.GetComponent<HingeJoint>().axis.x);
        Assert.Equal(left, Find<WheelJoint>("Drive Wheel").WheelRigidbody.GetComponent<HingeJoint>().axis.x);
    }

    [Fact]
    public void MobileOrbitYieldsToTheSteeringPadButNotToASecondFinger()
    {
        // Loaded with the second argument true and driven by touch lines; a one-finger drag of 100
        // pixels turns the yaw by 0.5 degrees.
        Program.Load("Demo", true);
        Transform camera = GameObject.Find("Main Camera").transform;
        Play("frames 2", "touch 600 300", "frames 1", "touch 700 300", "frames 1");
        Assert.Equal(0.5f, camera.eulerAngles.y, 3);
        // While a mouse press holds the steering pad, the same one-finger drag leaves the yaw at
        // 0.5. Moving a second finger 100 pixels still orbits by 0.5 and leaves the distance at
        // 10.
        Play("touch", "mouse 140 140 1", "frames 1", "mouse 165 140 1", "touch 600 300", "frames 1", "touch 700 300", "frames 1");
        Assert.Equal(0.5f, camera.eulerAngles.y, 3);
        Play("touch 600 300 700 300", "frames 1", "touch 600 300 800 300", "frames 1");
        Assert.Equal(1f, camera.eulerAngles.y, 3);
        Assert.Equal(10f, Find<MouseOrbit>("Main Camera").distance);
        // Once the pad is released, two fingers spreading from 200 to 400 pixels apart turn the
        // yaw by 0.5 and pull the distance from 10 to 9.6.
        Play("touch", "mouse 165 140 0", "frames 2", "touch 500 300 700 300", "frames 1", "touch 400 300 800 300", "frames 1");
        Assert.Equal(1.5f, camera.eulerAngles.y, 3);
        Assert.Equal(9.6f, Find<MouseOrbit>("Main Camera").distance, 3);
    }

    [Fact]
    public void GunNeedsFireModeAndShootsThroughOtherLayers()
    {
        Program.Load("Tutorial", false);
        // Fire sent straight after StartTutorial, before the 60-frame lead-in, shows no Muzzle and
        // does no damage.
        Play("frames 1", "send Tutorial StartTutorial", "send Gun fire", "frames 30");
        Assert.Null(GameObject.Find("Muzzle"));
        Assert.Equal(10f, Find<Damage>("Enemy").health);
        Play("frames 30");
        // On layer 2 the crate no longer stops shots: health drops from 10 to 3 in 30 frames,
        // while the crate and the box count survive.
        GameObject.Find("Crate").layer = 2;
        Play("send Gun fire", "frames 30");
        Assert.Equal(3f, Find<Damage>("Enemy").health);
        Assert.NotNull(GameObject.Find("Crate"));
        Assert.Equal(1, GameController.boxes);
    }

    [Fact]
    public void TutorialStagesRunInOrder()
    {
        Program.Load("Tutorial", false);
        // With the enemy gone from the start, 300 frames of driving still leave objective 0. The
        // destroy stage waits for reached and then completes within 100 frames.
        Object.Destroy(GameObject.Find("Enemy"));
        Play("frames 1", "axis Horizontal1 1", "send Tutorial StartTutorial", "frames 300");
        Assert.Equal(0, ObjectiveTextPrint.objectiveNum);
        Assert.Contains("objective: Destroy the enemy tank", Play("send Tutorial reached", "frames 3"));
        Assert.Contains("Complete Panel", Play("frames 100"));
    }
}
