/*
 * Drives the Demo and Tutorial scenes end to end: each test calls Program.Load with a scene name,
 * then feeds text command lines (frames, mouse, key, axis, touch, send) to Program.Run and checks
 * both the returned text and the objects left in the scene. Play is the single path for input, and
 * Find fetches a named object's component once the commands have run. The asserts rely on static
 * state such as GameController.boxes, ObjectiveTextPrint.objectiveNum, PlayerPrefs and
 * Time.timeScale, which is why test parallelization is switched off for the assembly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, through the example's scenes and input lines.
/// </summary>
public class JobTests
{
    public static string Play(params string[] lines)
    {
        // Runs the lines in order and joins whatever Program.Run returns for each, so one search
        // can find text shown on any frame of the sequence.
        return string.Concat(lines.Select(Program.Run));
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // eased values come within float rounding of their goal
    public static void Near(Vector3 expected, Vector3 actual)
    {
        // The 1e-4 limit applies to the straight-line distance, so small drift on each axis passes
        // as long as the total stays under it.
        Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " expected, " + actual + " found");
    }

    [Fact]
    public void TankSelection()
    {
        Program.Load("Demo", false);
        string shown = Play("frames 1");
        TankController first = Object.FindObjectOfType<TankController>();
        Assert.Equal("Light Tank(Clone)", first.name);
        Assert.Equal(new Vector3(0, 0, 5), first.transform.position);
        Assert.Same(first.Center, Find<MouseOrbit>("Main Camera").target);
        Assert.Contains("B - Break", shown);
        Assert.Equal(1, QualitySettings.GetQualityLevel());

        // A click is a press line, one frame, a release line and one frame; the press at (90, 630)
        // replaces the light tank with a heavy one and destroys the first.
        Play("mouse 90 630 1", "frames 1", "mouse 90 630 0", "frames 1");
        TankController second = Object.FindObjectOfType<TankController>();
        // Compared with == rather than Assert.Null, so the object's own equality decides whether
        // the destroyed tank counts as gone.
        Assert.True(first == null);
        Assert.Equal("Heavy Tank(Clone)", second.name);
        Assert.Same(second.Center, Find<MouseOrbit>("Main Camera").target);

        Play("mouse 270 670 1", "frames 1", "mouse 270 670 0");
        Assert.Contains("| Can Rotate On The Spot |", Play("frames 1"));
        Assert.True(second.canRotateOnTheSpot);

        // The button at (270, 630) cycles military: one click gives gunner, and a second click,
        // played after one idle frame, returns it to driver.
        Play("mouse 270 630 1", "frames 1", "mouse 270 630 0");
        Assert.Equal(Military.gunner, second.military);
        Play("frames 1", "mouse 270 630 1", "frames 1", "mouse 270 630 0");
        Assert.Equal(Military.driver, second.military);
    }

    [Fact]
    public void OrbitCamera()
    {
        Program.Load("Demo", false);
        // Two frames come before any input; one frame of Mouse X at 1 then turns the yaw by 2.5
        // degrees while the camera stays 10 units from (0, 1, 5).
        Play("frames 2", "axis Mouse X 1", "frames 1");
        Transform camera = GameObject.Find("Main Camera").transform;
        Assert.Equal(2.5f, camera.eulerAngles.y, 3);
        Assert.Equal(10f, Vector3.Distance(camera.position, new Vector3(0, 1, 5)), 3);

        // Holding Space freezes the orbit, so the yaw stays at 2.5 even though Mouse X is still 1.
        Play("key Space 1", "frames 1");
        Assert.Equal(2.5f, camera.eulerAngles.y, 3);
        // Mouse Y -100 would overshoot, so a pitch of exactly 80 shows the upper clamp;
        // ScrollWheel 1 over three frames takes the distance down to its floor of 1.5, and -10
        // below pushes it to its ceiling of 15.
        Play("key Space 0", "axis Mouse X 0", "axis Mouse Y -100", "axis Mouse ScrollWheel 1", "frames 3");
        Assert.Equal(80f, camera.eulerAngles.x, 3);
        Assert.Equal(1.5f, Find<MouseOrbit>("Main Camera").distance);
        Play("axis Mouse ScrollWheel -10", "frames 1");
        Assert.Equal(15f, Find<MouseOrbit>("Main Camera").distance);
    }

    [Fact]
    public void SteeringPad()
    {
        Program.Load("Demo", false);
        ControlButton pad = Find<ControlButton>("Steering");
        // The press at (140, 140) starts the drag; moving 25 pixels right gives x 0.5, and a far
        // point at (400, 140) is clamped to 1.
        Play("mouse 140 140 1", "frames 1", "mouse 165 140 1", "frames 1");
        Assert.Equal(new Vector3(0.5f, 0, 0), pad.value);
        Play("mouse 400 140 1", "frames 1");
        Assert.Equal(new Vector3(1, 0, 0), pad.value);
        // After release the value holds through the release frame and drops to zero only on the
        // following frame.
        Play("mouse 400 140 0", "frames 1");
        Assert.Equal(new Vector3(1, 0, 0), pad.value);
        Play("frames 1");
        Assert.Equal(Vector3.zero, pad.value);
    }

    [Fact]
    public void DrivingInput()
    {
        Program.Load("Tutorial", false);
        TankController tank = Object.FindObjectOfType<TankController>();
        // Vertical is remapped so that 0.5 becomes 1.5 and -0.19 becomes -1.19, which fits adding
        // 1 in the input's sign; Horizontal ±1 becomes ±0.7.
        Assert.Contains("engine sound on", Play("axis Vertical 0.5", "axis Horizontal 1", "frames 1"));
        Assert.Equal(1.5f, tank.Vertical);
        Assert.Equal(0.7f, tank.Horizontal);
        Assert.False(tank.canRotateOnTheSpot);
        // Rotate-on-the-spot turns on for a small reverse input (-0.19) with full steering. It
        // turns off again at Vertical 0.2, and also at Vertical 0 with Horizontal 0.99.
        Play("axis Vertical -0.19", "axis Horizontal -1", "frames 1");
        Assert.Equal(-1.19f, tank.Vertical, 5);
        Assert.Equal(-0.7f, tank.Horizontal);
        Assert.True(tank.canRotateOnTheSpot);
        Play("axis Vertical 0.2", "frames 1");
        Assert.False(tank.canRotateOnTheSpot);
        Assert.Contains("engine sound off", Play("axis Vertical 0", "axis Horizontal 0.99", "frames 1"));
        Assert.False(tank.canRotateOnTheSpot);

        // Key B sets the brake to 1, and sending brake to Tank afterwards clears it to 0.
        Play("key B 1", "frames 1", "key B 0");
        Assert.Equal(1f, tank.WheelBreak);
        Play("send Tank brake", "frames 1");
        Assert.Equal(0f, tank.WheelBreak);
        // Calling rotateOnSpot directly, with no input lines, sets the flag at once.
        tank.GetComponent<TankInput>().rotateOnSpot();
        Assert.True(tank.canRotateOnTheSpot);
    }

    [Fact]
    public void TrackWheels()
    {
        Program.Load("Demo", false);
        // With Vertical and Horizontal both at 0.5 for two frames, the drive wheel's hinge motor
        // targets 37.5 with force 100 about the x axis.
        Play("frames 1", "axis Vertical 0.5", "axis Horizontal 0.5", "frames 2");
        TankController tank = Object.FindObjectOfType<TankController>();
        WheelJoint drive = Find<WheelJoint>("Drive Wheel"), left = Find<WheelJoint>("Left Wheel"), right = Find<WheelJoint>("Right Wheel");
        Assert.Equal(0.4f, drive.Radius, 5);
        JointMotor motor = drive.WheelRigidbody.GetComponent<HingeJoint>().motor;
        Assert.Equal(37.5f, motor.targetVelocity, 3);
        Assert.Equal(100f, motor.force);
        Assert.Equal(Vector3.right, drive.WheelRigidbody.GetComponent<HingeJoint>().axis);
        // The right wheel's spring hinge has stiffness 60 and target -5, while the drive wheel's
        // has stiffness 10; the limits start at -10.
        HingeJoint spring = right.SpringRigidbody.GetComponent<HingeJoint>();
        Assert.Equal(60f, spring.spring.spring, 3);
        Assert.Equal(-5f, spring.spring.targetPosition, 3);
        Assert.Equal(10f, drive.SpringRigidbody.GetComponent<HingeJoint>().spring.spring, 3);
        Assert.Equal(-10f, spring.limits.min);
        Assert.Equal(4, tank.WheelsCollider.Count);
        // Left Wheel is the case with no child under Wheel and no Spring.
        Assert.Equal(0, left.Wheel.childCount);
        Assert.True(left.Spring == null);

        // Moving the physics wheel and spinning Motor at 1 about x makes the visual Wheel copy
        // that local position and turn by 57.29578 × 2 × 0.02 in one frame, about 2.292 degrees,
        // where 57.29578 is degrees per radian.
        right.WheelRigidbody.transform.localPosition = new Vector3(0, -0.1f, 0.2f);
        tank.GetComponent<TracksController>().Motor.angularVelocity = new Vector3(1, 0, 0);
        Play("frames 1");
        Assert.Equal(new Vector3(0, -0.1f, 0.2f), right.Wheel.localPosition);
        Assert.Equal(57.29578f * 2 * 0.02f, right.Wheel.localEulerAngles.x, 3);

        // With military set to gunner and steering released, the right spring keeps stiffness 60.
        tank.military = Military.gunner;
        Play("axis Horizontal 0", "frames 2");
        Assert.Equal(60f, spring.spring.spring, 3);
    }

    [Fact]
    public void MachineGun()
    {
        Program.Load("Tutorial", false);
        // StartTutorial followed by 60 frames is the lead-in the gun tests use; the rule tests
        // show that firing before it does nothing.
        Play("frames 1", "send Tutorial StartTutorial", "frames 60");
        GameObject crate = GameObject.Find("Crate");
        Damage enemy = Find<Damage>("Enemy");
        AudioSource sound = Find<AudioSource>("Gun Sound");
        Play("send Gun fire");
        Assert.True(GameObject.Find("Muzzle").activeSelf);
        Assert.True(sound.isPlaying);
        Assert.Equal("fire", sound.clip.name);
        // A 40-frame pause, then 90 frames of fire, leaves the crate standing with boxes at 1. It
        // breaks on the next frame, which spawns a Broken Crate at (0, 2.5, 14) and an Explosion
        // and drops boxes to 0.
        Play("send Gun ceaseFire", "frames 40", "send Gun fire", "frames 90");
        Assert.True(crate != null);
        Assert.Equal(1, GameController.boxes);
        Play("frames 1");
        Assert.True(crate == null);
        Assert.Equal(new Vector3(0, 2.5f, 14), GameObject.Find("Broken Crate(Clone)").transform.position);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Equal(0, GameController.boxes);
        // Enemy health falls from 10 to 9 over four frames; once RunningOut.have is set, five more
        // frames take it to 7.
        Play("frames 4");
        Assert.Equal(9f, enemy.health);
        Find<RunningOut>("Gun").have = true;
        Play("frames 5");
        Assert.Equal(7f, enemy.health);
        // After ceaseFire the health stays at 7 and the Muzzle object is gone; twenty frames of
        // renewed fire destroy the enemy.
        Play("send Gun ceaseFire", "frames 20");
        Assert.Equal(7f, enemy.health);
        Assert.Null(GameObject.Find("Muzzle"));
        Play("send Gun fire", "frames 20");
        Assert.True(enemy == null);
    }

    [Fact]
    public void CameraIntoFireMode()
    {
        Program.Load("Tutorial", false);
        // Ten frames in, the intro AnimCam is still running. After StartTutorial and 60 frames it
        // has handed the camera to the vehicle controller in Fire mode at (0, 2.5, 0).
        Play("frames 10");
        AnimCam intro = Find<AnimCam>("Main Camera");
        EVP.VehicleCameraController follow = Find<EVP.VehicleCameraController>("Main Camera");
        Assert.True(intro.enabled);
        Play("frames 1", "send Tutorial StartTutorial", "frames 60");
        Assert.False(intro.enabled);
        Assert.True(follow.enabled);
        Assert.Equal(EVP.VehicleCameraController.Mode.Fire, follow.mode);
        Assert.Equal(new Vector3(0, 2.5f, 0), intro.transform.position);
        Play("send Gun fire");
        Assert.NotNull(GameObject.Find("Muzzle"));
    }

    [Fact]
    public void VehicleCamera()
    {
        Program.Load("Tutorial", false);
        Play("frames 1", "send Tutorial StartTutorial", "frames 60");
        EVP.VehicleCameraController follow = Find<EVP.VehicleCameraController>("Main Camera");
        Transform camera = follow.transform;
        follow.mode = EVP.VehicleCameraController.Mode.SmoothFollow;
        // The camera settles over 400 frames of damping, which is why Near is used instead of
        // exact equality.
        Play("frames 400");
        Near(new Vector3(0, 8, -15), camera.position);
        Near(new Vector3(0, -4, 15).normalized, camera.forward);
        // A sideways velocity of (3, 0, 0) swings the camera round to (-15, 8, 0), trailing the
        // direction of motion.
        follow.target.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
        Play("frames 400");
        Near(new Vector3(-15, 8, 0), camera.position);

        follow.mode = EVP.VehicleCameraController.Mode.Orbit;
        // Zero damping makes one frame of Orbit input take full effect: Mouse X 2 gives 10 degrees
        // of yaw, the pitch clamps at 80, and ScrollWheel 1 brings the distance to 5.
        follow.orbit.orbitDamping = follow.orbit.distanceDamping = 0;
        Play("axis Mouse X 2", "axis Mouse Y -100", "axis Mouse ScrollWheel 1", "frames 1");
        Assert.Equal(10f, camera.eulerAngles.y, 3);
        Assert.Equal(80f, camera.eulerAngles.x, 3);
        Assert.Equal(5f, Vector3.Distance(camera.position, follow.target.position), 3);
    }

    [Fact]
    public void TurretIndicator()
    {
        Program.Load("Tutorial", false);
        Play("frames 1");
        TurretRep rep = Find<TurretRep>("TurretRep");
        Assert.Equal("BodyRep", rep.transform.parent.name);
        // A turret yaw of 30 shows on the indicator as a z rotation of 330, that is -30.
        GameObject.Find("Turret").transform.localRotation = Quaternion.Euler(0, 30, 0);
        Play("frames 1");
        Assert.Equal(330f, rep.transform.eulerAngles.z, 3);
        Vector3 placed = rep.transform.position;
        // changeState reparents the indicator between BodyRep and Canvas while keeping its world
        // position, and a second call moves it back.
        rep.changeState();
        Assert.Equal("Canvas", rep.transform.parent.name);
        Assert.Equal(placed, rep.transform.position);
        rep.changeState();
        Assert.Equal("BodyRep", rep.transform.parent.name);
    }

    [Fact]
    public void Tutorial()
    {
        Program.Load("Tutorial", false);
        // The counter is read first, so later checks are relative to it.
        int taken = PlayerPrefs.GetInt("Tutorial Taken");
        Assert.Contains("panels: Tutorial Panel\n", Play("frames 5"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Tutorial", GoogleAnalyticsV4.getInstance().screens);
        Assert.True(MoPubAds.bannerDestroyed);
        string shown = Play("send Tutorial StartTutorial", "frames 1");
        Assert.Contains("panels: Player Joystick, Direction Panel\nobjective: Drive to the marked point", shown);
        // Each stage message advances the panels, and objectiveNum becomes 1 at reached.
        Assert.Contains("Turret Joystick, Direction Panel", Play("send Tutorial reached", "frames 1"));
        Assert.Equal(1, ObjectiveTextPrint.objectiveNum);
        Assert.Contains("Turret Joystick\n", Play("send Tutorial vanish", "frames 1"));
        // 200 frames of Horizontal1 leave the objective at 1; two more frames bring up the enemy
        // objective.
        Play("axis Horizontal1 0.5", "frames 200");
        Assert.Equal(1, ObjectiveTextPrint.objectiveNum);
        Assert.Contains("objective: Destroy the enemy tank", Play("frames 2"));
        Object.Destroy(GameObject.Find("Enemy"));
        // Once the enemy is destroyed, the Complete Panel appears 100 to 101 frames later, not
        // within 99, and the counter rises by one.
        Assert.DoesNotContain("Complete Panel", Play("frames 99"));
        Assert.Contains("Complete Panel", Play("frames 2"));
        Assert.Equal(taken + 1, PlayerPrefs.GetInt("Tutorial Taken"));
        Play("send Tutorial startMission");
        Assert.Equal("Level1", SceneManager.loaded);
        // loaded is cleared so that the later assert proves skip itself requested Level1; skip
        // also restores time scale 1 and counts as another taken tutorial.
        SceneManager.loaded = null;
        Program.Load("Tutorial", false);
        Play("frames 1", "send Tutorial skip");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(taken + 2, PlayerPrefs.GetInt("Tutorial Taken"));
        Assert.Equal("Level1", SceneManager.loaded);
    }
}
