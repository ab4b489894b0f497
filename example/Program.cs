// The host's part, which the engine does in the game: builds the scenes in code, as the scene files
// would hold them, and runs the engine stand-in's frame loop with input typed one line at a time.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene builder and input driver. Main picks a scene, Run turns each typed line into engine input
/// or a batch of frames, and Report prints what is visible afterwards.
/// </summary>
public static class Program
{
    /// <summary>
    /// dotnet run --project example -- [Demo|Tutorial] [mobile], then input lines on standard input
    /// </summary>
    public static void Main(string[] args)
    {
        // With no arguments the Demo scene is built for desktop. Only a second argument exactly
        // equal to "mobile" switches to the mobile platform.
        Load(args.Length > 0 ? args[0] : "Demo", args.Length > 1 && args[1] == "mobile");
        string line;
        // Reading stops at end of input, when ReadLine returns null. Piped input therefore ends
        // the program after its last line.
        while ((line = System.Console.ReadLine()) != null)
        {
            // Input commands return an empty string, so output appears only for "frames" lines and
            // unknown input.
            System.Console.Write(Run(line));
        }
    }

    public static void Load(string scene, bool mobile)
    {
        // This is set before Engine.Load builds the scene, so scripts created during the build
        // read the chosen platform.
        Application.isMobilePlatform = mobile;
        // Any scene name other than "Tutorial" builds Demo. The cast gives the conditional a
        // delegate type, and the other method group converts to it.
        Engine.Load(scene == "Tutorial" ? (System.Action)Tutorial : Demo);
    }

    /// <summary>
    /// Applies one input line; "frames N" runs N frames and returns what the player sees.
    /// </summary>
    public static string Run(string line)
    {
        // Empty entries are removed, so doubled spaces do not shift the word positions that the
        // commands index.
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // the words between the first and the last: an axis or object name may hold spaces
        string name = w.Length > 2 ? string.Join(" ", w, 1, w.Length - 2) : "";
        // The joined name is used only by "axis" and "send". For example, "axis Mouse X 0.5" gives
        // the name "Mouse X" and the value 0.5. An empty line matches no case and is reported as
        // unknown input.
        switch (w.Length == 0 ? "" : w[0])
        {
            case "axis":
                Input.SetAxis(name, Number(w[w.Length - 1]));
                return "";
            case "key":
                // The second word must spell a KeyCode member exactly, or Enum.Parse throws. A
                // third word of "1" means held down, and any other word means released.
                Input.SetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), w[1]), w[2] == "1");
                return "";
            case "mouse":
                // Format: mouse x y button, where a button word of "1" means pressed.
                Input.SetMouse(new Vector2(Number(w[1]), Number(w[2])), w[3] == "1");
                return "";
            case "touch":
                // The words after "touch" are read as x y pairs, and a trailing odd word is
                // ignored. For example, "touch 10 20 30 40" gives touches at (10, 20) and (30,
                // 40). "touch" alone clears all touches.
                Input.SetTouches(Enumerable.Range(0, (w.Length - 1) / 2).Select(i => new Vector2(Number(w[2 * i + 1]), Number(w[2 * i + 2]))).ToArray());
                return "";
            case "send":
                // Find returns the first active object with that name. An unknown or inactive name
                // gives null, and SendMessage on it then throws.
                GameObject.Find(name).SendMessage(w[w.Length - 1]);
                return "";
            case "frames":
                // A count of zero or less runs no frame but still returns a report.
                for (int i = int.Parse(w[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
                return Report();
        }
        return "unknown input: " + line + "\n";
    }

    static float Number(string s)
    {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale is.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// What a player would see after the last frame.
    /// </summary>
    public static string Report()
    {
        StringBuilder s = new StringBuilder();
        if (GUI.texts.Count > 0)
        {
            // Runs of whitespace inside each GUI text, such as line breaks, are collapsed to
            // single spaces so every text stays on one report line.
            s.AppendLine("gui: " + string.Join(" | ", GUI.texts.Select(t => Regex.Replace(t, @"\s+", " ").Trim())));
        }
        // FindObjectOfType skips inactive objects. In Demo, the tanks under the inactive Templates
        // object are therefore never reported; only an active tank in the scene is.
        TankController tank = Object.FindObjectOfType<TankController>();
        // The implicit bool conversion is false both for null and for a destroyed object.
        if (tank)
        {
            s.AppendLine(string.Format("tank {0}: vertical {1} horizontal {2} brake {3} rotate on the spot {4} role {5} engine sound {6}", tank.name, tank.Vertical,
                tank.Horizontal, tank.WheelBreak, tank.canRotateOnTheSpot, tank.military, tank.GetComponent<AudioSource>().isPlaying ? "on" : "off"));
            // The wheels are listed in creation order, because the search walks the body's
            // components and then its children depth first.
            foreach (WheelJoint wheel in tank.GetComponentsInChildren<WheelJoint>())
            {
                // Each wheel's hinge sits on the same object as its WheelRigidbody, as Body builds
                // it, so GetComponent finds it there.
                HingeJoint hinge = wheel.WheelRigidbody.GetComponent<HingeJoint>();
                s.AppendLine(string.Format("  {0}: motor {1:F1} force {2:F1} axis {3}", wheel.name, hinge.motor.targetVelocity, hinge.motor.force, hinge.axis));
            }
        }
        // Both scenes create a Main Camera, so a camera is expected here without a null check.
        Camera camera = Object.FindObjectOfType<Camera>();
        s.AppendLine("camera: position " + camera.transform.position + " angles " + camera.transform.eulerAngles);
        Tutorial tutorial = Object.FindObjectOfType<Tutorial>();
        if (tutorial)
        {
            // The panels are listed in this fixed order, and only those whose own active flag is
            // set are named.
            GameObject[] panels = { tutorial.tutorialPanel, tutorial.playerJoy, tutorial.turJoy, tutorial.camBtn, tutorial.directionPanel, tutorial.completePanal };
            s.AppendLine("panels: " + string.Join(", ", panels.Where(p => p.activeSelf).Select(p => p.name)));
            // The Objective element holds the only Text in the tutorial scene, so the first Text
            // found is its line.
            s.AppendLine("objective: " + Object.FindObjectOfType<Text>().text);
            // A destroyed enemy compares equal to null, so it is reported as "destroyed" instead
            // of having its Damage read.
            s.AppendLine("enemy health: " + (tutorial.enimy ? tutorial.enimy.GetComponent<Damage>().health.ToString() : "destroyed"));
            s.AppendLine("crates left: " + GameController.boxes);
            // SceneManager.loaded stays null until a scene load is requested, which is printed as
            // "none".
            s.AppendLine("scene loaded: " + (SceneManager.loaded ?? "none") + ", Tutorial Taken: " + PlayerPrefs.GetInt("Tutorial Taken"));
        }
        return s.ToString();
    }

    /// <summary>
    /// A camera with the tank selection and the orbit, a steering pad and two tank templates.
    /// </summary>
    static void Demo()
    {
        GameObject camera = Child("Main Camera", null, new Vector3(0, 4, -10));
        camera.AddComponent<Camera>();
        MouseOrbit orbit = camera.AddComponent<MouseOrbit>();
        GameGUI gui = camera.AddComponent<GameGUI>();
        // The steering pad covers pixels 40 to 240 on both axes, counted from the bottom left.
        ControlButton steering = Element("Steering", null, new Rect(40, 40, 200, 200)).AddComponent<ControlButton>();
        // steering is a non-public instance field of MouseOrbit, so it is set by reflection. If
        // the field is renamed, GetField returns null and SetValue throws.
        typeof(MouseOrbit).GetField("steering", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(orbit, steering);
        // The pivot is placed 5 units ahead of the origin along z.
        gui.PivotPoint = Child("PivotPoint", null, new Vector3(0, 0, 5)).transform;
        Transform templates = Child("Templates", null, Vector3.zero).transform;
        // Deactivating the parent keeps both tank templates out of activeInHierarchy lookups such
        // as Find and FindObjectOfType.
        templates.gameObject.SetActive(false);
        // The light tank gets velocity 100 and motor force 10, and the heavy tank gets 60 and 25.
        gui.Tanks = new[] { Tank("Light Tank", templates, 100f, 10f), Tank("Heavy Tank", templates, 60f, 25f) };
    }

    /// <summary>
    /// The tutorial with its panels, a tank with its turret, the camera's intro into fire mode, the
    /// gun, a crate in the line of fire and the enemy behind it.
    /// </summary>
    static void Tutorial()
    {
        Transform templates = Child("Templates", null, Vector3.zero).transform;
        // Templates is inactive, so the explosion and broken crate placed under it stay out of the
        // scene's searches.
        templates.gameObject.SetActive(false);
        TankController tank = Tank("Tank", null, 100f, 10f);
        Transform turret = Child("Turret", tank.transform, new Vector3(0, 2, 0)).transform;
        // The fire view ends up at world height 2.5: the turret is 2 above the tank at the origin,
        // and the fire view is 0.5 above the turret.
        Transform fireView = Child("FireView", turret, new Vector3(0, 0.5f, 0)).transform;

        GameObject camera = Child("Main Camera", null, new Vector3(0, 10, -20));
        // The camera starts behind and above the tank, tilted 20 degrees downwards.
        camera.transform.rotation = Quaternion.Euler(20, 0, 0);
        camera.AddComponent<Camera>();
        AnimCam intro = camera.AddComponent<AnimCam>();
        intro.target = fireView;
        intro.speed = 20f;
        intro.angularspeed = 5f;
        EVP.VehicleCameraController follow = camera.AddComponent<EVP.VehicleCameraController>();
        // The follow camera starts disabled, so only the intro moves the camera at first.
        follow.enabled = false;
        follow.target = tank.transform;
        follow.fireView = fireView;

        MachineGunFire gun = Child("Gun", fireView, Vector3.zero).AddComponent<MachineGunFire>();
        gun.muzzle = Child("Muzzle", gun.transform, new Vector3(0, 0, 1));
        // The muzzle object starts hidden.
        gun.muzzle.SetActive(false);
        gun.explosion = Child("Explosion", templates, Vector3.zero);
        gun.brokeBox = Child("Broken Crate", templates, Vector3.zero);
        gun.mainCam = camera;
        gun.isDoublePower = gun.gameObject.AddComponent<RunningOut>();
        GameObject sound = Child("Gun Sound", gun.transform, Vector3.zero);
        sound.AddComponent<AudioSource>();
        gun.audioManager = sound.AddComponent<AudioManager>();
        gun.FireSoundClip = new AudioClip { name = "fire" };
        // Mask 1 selects layer 0, which every object here keeps, since layer is never set.
        gun.myLayerMask = 1;
        follow.fireOn = gun;

        // The crate and the enemy sit at height 2.5, the same as the fire view, and straight ahead
        // along z: the crate at 15 and the enemy at 30. A shot along the view therefore meets the
        // crate first.
        GameObject crate = Child("Crate", null, new Vector3(0, 2.5f, 15));
        crate.tag = "Box";
        crate.AddComponent<Collider>().size = new Vector3(2, 2, 2);
        GameObject enemy = Child("Enemy", null, new Vector3(0, 2.5f, 30));
        enemy.tag = "Enimy";
        // The enemy's box is 3 wide, 2 high and 5 long, centred on its position.
        enemy.AddComponent<Collider>().size = new Vector3(3, 2, 5);
        enemy.AddComponent<Damage>().health = 10f;
        Child("GameController", null, Vector3.zero).AddComponent<GameController>();

        // The canvas spans the whole screen, from (0, 0) to Screen.width by Screen.height.
        Transform canvas = Element("Canvas", null, new Rect(0, 0, Screen.width, Screen.height)).transform;
        canvas.gameObject.AddComponent<Canvas>();
        Transform bodyRep = Element("BodyRep", canvas, new Rect(1120, 40, 120, 120)).transform;
        // Both the body and the turret marker are centred on (1180, 100). The body's rect runs
        // from 1120 to 1240 and from 40 to 160, and the turret's rect runs from 1150 to 1210 and
        // from 70 to 130.
        TurretRep rep = Element("TurretRep", bodyRep, new Rect(1150, 70, 60, 60)).AddComponent<TurretRep>();
        rep.bodyRep = bodyRep;
        rep.canvas = canvas;
        rep.connectedBody = turret;
        GameObject objective = Element("Objective", canvas, new Rect(20, 660, 600, 40));
        objective.AddComponent<Text>();
        objective.AddComponent<ObjectiveTextPrint>().objectives = new[] { "Drive to the marked point", "Turn the turret with the right stick", "Destroy the enemy tank" };

        Tutorial tutorial = Child("Tutorial", null, Vector3.zero).AddComponent<Tutorial>();
        tutorial.tutorialPanel = Panel("Tutorial Panel", canvas);
        tutorial.playerJoy = Panel("Player Joystick", canvas);
        tutorial.turJoy = Panel("Turret Joystick", canvas);
        tutorial.camBtn = Panel("Camera Button", canvas);
        tutorial.directionPanel = Panel("Direction Panel", canvas);
        tutorial.completePanal = Panel("Complete Panel", canvas);
        // The marked point lies 10 units ahead, before the crate at 15.
        tutorial.markPosition = Child("Mark", null, new Vector3(0, 0, 10)).transform;
        tutorial.enimy = enemy;
    }

    /// <summary>
    /// A tank: the body with its Center, TankInput and engine sound, and its wheels: the drive
    /// wheel and an invisible lower wheel on the left, a lower wheel and an upper roller on the
    /// right.
    /// </summary>
    static TankController Tank(string name, Transform parent, float velocity, float motorForce)
    {
        // A null parent puts the tank at the root of the scene. A Transform parent, as in Demo,
        // places it under that object.
        GameObject body = Child(name, parent, Vector3.zero);
        body.AddComponent<Rigidbody>();
        body.AddComponent<AudioSource>().clip = new AudioClip { name = "engine" };
        TankController tank = body.AddComponent<TankController>();
        tank.Velocity = velocity;
        tank.MotorForce = motorForce;
        // Center is placed 1 unit above the body's origin.
        tank.Center = Child("Center", body.transform, new Vector3(0, 1, 0)).transform;
        body.AddComponent<TankInput>().Controller = tank;
        TracksController tracks = body.AddComponent<TracksController>();
        // The drive wheel is the front left wheel, with radius 0.4. It has no motor wheel of its
        // own, so null is passed.
        WheelJoint drive = Wheel(tank, tracks, "Drive Wheel", new Vector3(-1.2f, 0.5f, 1.5f), 0.4f, null);
        // The tracks are driven through the drive wheel's rigidbody.
        tracks.Motor = drive.WheelRigidbody;
        // Every other wheel takes the drive wheel as its motor wheel.
        Wheel(tank, tracks, "Left Wheel", new Vector3(-1.2f, 0.5f, -1.5f), 0.2f, drive).Invisible = true;
        Wheel(tank, tracks, "Right Wheel", new Vector3(1.2f, 0.5f, 0f), 0.2f, drive).isRight = true;
        WheelJoint roller = Wheel(tank, tracks, "Right Roller", new Vector3(1.2f, 1f, 0f), 0.1f, drive);
        roller.isRight = true;
        roller.Upper = true;
        return tank;
    }

    static WheelJoint Wheel(TankController tank, TracksController tracks, string name, Vector3 at, float radius, WheelJoint motorWheel)
    {
        Transform w = Child(name, tank.transform, at).transform;
        WheelJoint wheel = w.gameObject.AddComponent<WheelJoint>();
        wheel.Controller = tank;
        wheel.tracksController = tracks;
        wheel.MotorWheel = motorWheel;
        wheel.WheelParameters = new WheelJoint.Parameters();
        wheel.Wheel = Child("Wheel", w, Vector3.zero).transform;
        Child("Rim", wheel.Wheel, Vector3.zero);
        wheel.Spring = Child("Spring", w, new Vector3(0, 0.5f, 0)).transform;
        wheel.TrackPoints = Child("Track Points", w, Vector3.zero).transform;
        // The single track point lies one radius below the wheel centre. With radius 0.2 it sits
        // at local height -0.2.
        Child("Track Point", wheel.TrackPoints, new Vector3(0, -radius, 0));
        wheel.WheelRigidbody = Body("Wheel Body", w, Vector3.zero);
        // The box is 0.2 thick and 2r high and long. The drive wheel's radius of 0.4 gives 0.2 by
        // 0.8 by 0.8.
        wheel.WheelRigidbody.gameObject.AddComponent<Collider>().size = new Vector3(0.2f, 2 * radius, 2 * radius);
        // The spring body sits at the same local height, 0.5, as the Spring transform.
        wheel.SpringRigidbody = Body("Spring Body", w, new Vector3(0, 0.5f, 0));
        return wheel;
    }

    static Rigidbody Body(string name, Transform parent, Vector3 at)
    {
        GameObject g = Child(name, parent, at);
        // Each hinge goes on the same object as its rigidbody, which Report relies on when it
        // looks it up.
        g.AddComponent<HingeJoint>();
        return g.AddComponent<Rigidbody>();
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject g = new GameObject(name);
        // The parent is set first, so the local position that follows is measured from the parent.
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        return g;
    }

    static GameObject Panel(string name, Transform canvas)
    {
        GameObject g = Element(name, canvas, new Rect(340, 160, 600, 400));
        // Every panel starts hidden, and each covers the centre rect of a 1280 by 720 layout.
        g.SetActive(false);
        return g;
    }

    // a UI element over that rect of the screen
    static GameObject Element(string name, Transform parent, Rect rect)
    {
        // Passing RectTransform makes it the object's transform, so the cast on the next lines
        // holds.
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent;
        // The object is placed at the rect's centre. For example, a panel rect of (340, 160, 600,
        // 400) gives (640, 360, 0).
        g.transform.position = new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0);
        ((RectTransform)g.transform).rect = rect;
        return g;
    }
}
