using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the tank's input and drive settings, which TankInput writes and every WheelJoint reads
/// </summary>
public class TankController : MonoBehaviour
{
    public float Vertical;
    public float Horizontal;
    public float WheelBreak;
    public float Velocity;
    public float MotorForce;
    public bool canRotateOnTheSpot;
    public Military military;
    public Transform Center;
    // Each WheelJoint adds its wheel colliders in OnEnable.
    public List<Collider> WheelsCollider = new List<Collider>();
}
