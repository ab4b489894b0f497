/*
 * Each frame, this reads joystick axes through CnInputManager and writes drive, steering, on-spot
 * rotation and braking values to a TankController. The engine AudioSource plays only while the
 * written vertical drive is nonzero. A brake flag toggled by the B key or brake() decides the
 * wheel brake value on every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CnControls;

public class TankInput : MonoBehaviour
{
    public TankController Controller;
    private TankController _Controller;

    private Canvas canvas;
    private ControlButton steering;
    private bool isMobilePlatform;

    //logic button brake
    public bool pressed;
    public AudioSource source;
    public AudioClip tankEngine;

    // Use this for initialization
    void Start()
    {
        // Replaces any AudioSource assigned in the inspector with the one on this GameObject.
        source = GetComponent<AudioSource>();
    }

    void Awake()
    {
        // The controller is copied once here, so reassigning Controller later does not change
        // which controller Update drives.
        _Controller = Controller;

        pressed = false;
    }

    /// <summary>
    /// Vertical input is pushed one unit away from zero, so 0.5 becomes 1.5 and -0.5 becomes -1.5,
    /// while exactly 0 stays 0.
    /// </summary>
    void Update()
    {
        //*************** tank movement logic
        _Controller.Vertical =  CnInputManager.GetAxis("Vertical") > 0 
            ? CnInputManager.GetAxis("Vertical") + 1 
            : CnInputManager.GetAxis("Vertical") == 0
            ? CnInputManager.GetAxis("Vertical")
            : CnInputManager.GetAxis("Vertical") - 1 ;
        // A full deflection of 1 is written as 0.7, but the on-spot check below reads the raw
        // axis.
        _Controller.Horizontal = Mathf.Clamp(CnInputManager.GetAxis("Horizontal"), -0.7f, 0.7f);

        //rotate on spot
        if (CnInputManager.GetAxis("Horizontal") == 1 || CnInputManager.GetAxis("Horizontal") == -1)
        {
            // Rotation on the spot needs vertical input strictly between -0.2 and 0.2.
            if (CnInputManager.GetAxis("Vertical") < 0.2f && CnInputManager.GetAxis("Vertical") > -0.2f)
            {
                setRotateOnSpot();
            }
            else
            {
                unSetRotateOnSpot();
            }
        }
        else
        {
            unSetRotateOnSpot();
        }

        //sound
        if (_Controller.Vertical != 0) //sound because tank have input moved
        {
            if (!source.isPlaying)
            {
                source.Play();
            }
        }
        else
        {
            if (source.isPlaying)
            {
                source.Stop();
            }
        }

        //if brake button pressed
        if (Input.GetKeyDown(KeyCode.B))
        {
            brake();
        }
        // The flag persists across frames, so one B press keeps braking on until the next press.
        if (pressed)
        {
            _Controller.WheelBreak = 1;
        }
        else
        {
            _Controller.WheelBreak = 0;
        }
    }

    public void brake()
    {
        pressed = !pressed;
    }

    /// <summary>
    /// Update overwrites canRotateOnTheSpot every frame, so this toggle lasts only until then.
    /// </summary>
    public void rotateOnSpot()
    {
        _Controller.canRotateOnTheSpot = !_Controller.canRotateOnTheSpot;
    }

    public void setRotateOnSpot()
    {
        _Controller.canRotateOnTheSpot = true;
    }

    public void unSetRotateOnSpot()
    {
        _Controller.canRotateOnTheSpot = false;
    }
}
