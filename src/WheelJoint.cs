/*
 * Drives one road wheel of a tracked vehicle through two hinge joints: one on WheelRigidbody
 * acting as a motor and, for lower wheels, one on SpringRigidbody acting as a limited suspension
 * spring. Awake caches the controllers and the wheel's starting rotation. OnEnable measures the
 * radius, registers the wheel colliders with the controller and configures both joints.
 * FixedUpdate reads the controller's input, rebuilds the joints only when their inputs change, and
 * moves the visual wheel, spring and track points to follow the physics body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// components of the tank
/// </summary>
[AddComponentMenu("Tracked Machines/Wheel Joint")]
public class WheelJoint : MonoBehaviour
{
    public TankController Controller;
    private TankController _Controller;
    public WheelJoint.Parameters WheelParameters;
    public TracksController tracksController;
    private TracksController _tracksController;
    public bool isRight;
    public bool Upper;
    public bool Invisible;
    public float Radius = 0.5f;
    public Rigidbody Motor;
    public WheelJoint MotorWheel;
    public Transform Spring;
    public Rigidbody SpringRigidbody;
    public Transform TrackPoints;
    public Transform Wheel;
    public Rigidbody WheelRigidbody;
    private float oldVelocity;
    private float oldMotorForce;
    private float factor = 1f;
    private float wheelLocalPositionX;
    private float trackPointsLocalPositionX;
    private float damper;
    private float wheelBreak;
    private float vertical;
    private float horizontal;
    private float oldHorizontal;
    private Quaternion wheelRotation;

    /// <summary>
    /// cache controllers and initial wheel rotation
    /// </summary>
    private void Awake()
    {
        _Controller = Controller;
        _tracksController = tracksController;
        wheelRotation = WheelRigidbody.transform.localRotation;
    }

    /// <summary>
    /// set up radius, colliders, motor and spring
    /// </summary>
    private void OnEnable()
    {
         
        // Radius is the distance from this wheel to its first track point, so TrackPoints must
        // have at least one child.
        Radius = Vector3.Distance(transform.position, TrackPoints.GetChild(0).position);
        if (MotorWheel)
        {
            // factor stays 1 until the coroutine finishes, since it waits for the end of the frame
            // before reading MotorWheel.Radius.
            StartCoroutine(SetRadius());
        }
        wheelLocalPositionX = Wheel.localPosition.x;
        trackPointsLocalPositionX = TrackPoints.localPosition.x;
        // Lower wheels marked Invisible keep their physics bodies but lose the visual wheel
        // children and the spring object, and FixedUpdate skips those visuals for them.
        if (!Upper && Invisible)
        {
            if (Wheel)
            {
                for (int i = 0; i < Wheel.childCount; i++)
                {
                    Destroy(Wheel.GetChild(i).gameObject);
                }
            }
            if (Spring)
            {
                Destroy(Spring.gameObject);
            }
        }
        Collider[] componentsInChildren = WheelRigidbody.GetComponentsInChildren<Collider>();
        for (int j = 0; j < componentsInChildren.Length; j++)
        {
            _Controller.WheelsCollider.Add(componentsInChildren[j]);
        }
        SetMotorParameters();
        if (!Upper)
        {
            SpringRigidbody.GetComponent<HingeJoint>().useLimits = true;
            JointLimits limits = default(JointLimits);
            // Spring hinge travel is bounded by SpringMin and SpringMax, which are -10 to 10 by
            // default.
            limits.min = WheelParameters.SpringMin;
            limits.max = WheelParameters.SpringMax;
            SpringRigidbody.GetComponent<HingeJoint>().limits = limits;
            SetSpringParameters();
        }
    }

    /// <summary>
    /// set radius
    /// </summary>
    private IEnumerator SetRadius()
    {
        yield return new WaitForEndOfFrame();
        // With a motor wheel radius of 0.6 and this wheel's 0.3, factor is 2, so the smaller
        // wheel's visual spins twice as fast.
        factor = MotorWheel.Radius / Radius;
    }

    /// <summary>
    /// set spring force 
    /// </summary>
    private void SetSpringParameters()
    {
        if (!Upper)
        {
            // Recording horizontal here lets FixedUpdate rebuild the spring only when the turning
            // input changes.
            oldHorizontal = horizontal;
            SpringRigidbody.GetComponent<HingeJoint>().useSpring = true;
            JointSpring spring = default(JointSpring);
            // Turning input stiffens this side's spring and shifts its target: with horizontal 0.5
            // and SpringForce 10, strength is 60 and targetPosition is -5, and with no turn they
            // are 10 and 0.
            spring.spring = (10f * horizontal + 1f) * WheelParameters.SpringForce;
            spring.targetPosition = horizontal * WheelParameters.SpringMin;
            spring.damper = WheelParameters.SpringDamper;
            SpringRigidbody.GetComponent<HingeJoint>().spring = spring;
        }
    }

    /// <summary>
    /// set motor force
    /// </summary>
    private void SetMotorParameters()
    {
        HingeJoint hingeJoint = WheelRigidbody.GetComponent<HingeJoint>();
        oldVelocity = WheelParameters.Velocity;
        oldMotorForce = WheelParameters.MotorForce;
        WheelRigidbody.GetComponent<HingeJoint>().useMotor = true;
        JointMotor motor = default(JointMotor);
        // Speed is always positive here and direction comes from the axis chosen below; Velocity
        // 100 on a 0.5 radius gives a target of 200.
        motor.targetVelocity = Mathf.Abs(WheelParameters.Velocity) / Radius;
        motor.force = WheelParameters.MotorForce;
        hingeJoint.motor = motor;
        WheelRigidbody.transform.localRotation = wheelRotation;
        // Forward or idle spins about right and reverse about left. With spot rotation, a forward
        // right wheel flips to left when Horizontal is positive and a forward left wheel flips
        // when it is negative, and in reverse the same wheels flip to right, so the two tracks run
        // in opposite directions.
        if (_Controller.Vertical >= 0f)
        {
            if (Controller.canRotateOnTheSpot)
            {
                if (isRight)
                {
                    if (_Controller.Horizontal > 0f)
                    {
                        hingeJoint.axis = Vector3.left;
                    }
                    else if (_Controller.Horizontal < 0f)
                    {
                        hingeJoint.axis = Vector3.right;
                    }
                    else
                    {
                        hingeJoint.axis = Vector3.right;
                    }
                }
                else if (_Controller.Horizontal > 0f)
                {
                    hingeJoint.axis = Vector3.right;
                }
                else if (_Controller.Horizontal < 0f)
                {
                    hingeJoint.axis = Vector3.left;
                }
                else
                {
                    hingeJoint.axis = Vector3.right;
                }
            }
            else
            {
                hingeJoint.axis = Vector3.right;
            }
        }
        else if (Controller.canRotateOnTheSpot)
        {
            if (isRight)
            {
                if (_Controller.Horizontal > 0f)
                {
                    hingeJoint.axis = Vector3.right;
                }
                else if (_Controller.Horizontal < 0f)
                {
                    hingeJoint.axis = Vector3.left;
                }
                else
                {
                    hingeJoint.axis = Vector3.left;
                }
            }
            else if (_Controller.Horizontal > 0f)
            {
                hingeJoint.axis = Vector3.left;
            }
            else if (_Controller.Horizontal < 0f)
            {
                hingeJoint.axis = Vector3.right;
            }
            else
            {
                hingeJoint.axis = Vector3.left;
            }
        }
        else
        {
            hingeJoint.axis = Vector3.left;
        }
    }

    /// <summary>
    /// update motor, spring and wheel visuals from the controller input
    /// </summary>
    private void FixedUpdate()
    {
        // Only a driver-controlled tank takes new input; otherwise the last values are kept.
        if (_Controller.military == Military.driver)
        {
            wheelBreak = _Controller.WheelBreak;
            vertical = Mathf.Abs(_Controller.Vertical);
            if (isRight)
            {
                horizontal = Mathf.Clamp01(_Controller.Horizontal);
            }
            else
            {
                horizontal = Mathf.Clamp01(-_Controller.Horizontal);
            }
        }
        // Eases damper toward the throttle magnitude; at a fixedDeltaTime of 0.02 it closes 10
        // percent of the gap each step, so motion starts and stops gradually.
        damper = Mathf.Lerp(damper, vertical, 5f * Time.fixedDeltaTime);
        if (Controller.canRotateOnTheSpot)
        {
            WheelParameters.Velocity = _Controller.Velocity * Mathf.Clamp01(1f - wheelBreak) * damper;
        }
        else
        {
            // Without spot rotation the side with horizontal 1 gets zero velocity, steering by
            // stopping one track; with Velocity 100, no brake, damper 1 and horizontal 0.4 it gets
            // 60.
            WheelParameters.Velocity = _Controller.Velocity * Mathf.Clamp01(1f - wheelBreak) * (1f - horizontal) * damper;
        }
        WheelParameters.MotorForce = 10f * _Controller.MotorForce;
        if (oldVelocity != WheelParameters.Velocity || oldMotorForce != WheelParameters.MotorForce)
        {
            SetMotorParameters();
        }
        if (oldHorizontal != horizontal)
        {
            SetSpringParameters();
        }
        if (!Upper)
        {
            Vector3 localPosition = WheelRigidbody.transform.localPosition;
            if (!Invisible)
            {
                Wheel.localPosition = new Vector3(wheelLocalPositionX, localPosition.y, localPosition.z);
                Spring.LookAt(Wheel.position, -transform.forward);
            }
            // Track points follow the wheel body's suspension height and depth while keeping their
            // original sideways offset.
            TrackPoints.localPosition = new Vector3(trackPointsLocalPositionX, localPosition.y, localPosition.z);
        }
        if (!Invisible)
        {
            // Rad2Deg converts radians per second to degrees. The drive wheel's angular velocity
            // is projected on this wheel's right axis and scaled by factor.
            Wheel.Rotate(Vector3.right, Mathf.Rad2Deg * Vector3.Dot(factor * _tracksController.MotorAngularVelocity, transform.right) * Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// track parameter
    /// </summary>
    [System.Serializable]
    public class Parameters
    {
        /// <summary>
        /// Velocity and MotorForce are overwritten in every FixedUpdate, so these defaults only
        /// apply to the joint set up in OnEnable.
        /// </summary>
        public float Velocity = 100f;
        public float MotorForce = 10f;
        public float SpringForce = 10f;
        public float SpringDamper = 0.8f;
        public float SpringMin = -10f;
        public float SpringMax = 10f;
    }
}
