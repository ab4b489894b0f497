using UnityEngine;

/// <summary>
/// spin of the tracks, read by every WheelJoint
/// </summary>
public class TracksController : MonoBehaviour
{
    // the drive wheel's Rigidbody
    public Rigidbody Motor;

    public Vector3 MotorAngularVelocity
    {
        get { return Motor.angularVelocity; }
    }
}
