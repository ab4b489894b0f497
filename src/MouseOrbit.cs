/*
 * Orbits the camera around target at a distance, rebuilding its rotation from accumulated yaw x
 * and pitch y in each LateUpdate. On mobile, one touch rotates only while the steering button
 * reports zero, a second finger rotates from its own drag, and two fingers also pinch to zoom. On
 * desktop, mouse movement rotates and the scroll wheel zooms unless Space is held. Pitch is
 * clamped to yMinLimit..yMaxLimit and distance to minDistance..maxDistance. The target is assigned
 * from outside, and the camera does not move while it is null.
 */
using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float minDistance = 1.5f;
    public float maxDistance = 15f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    private float x = 0.0f;
    private float y = 0.0f;
    private bool isMobilePlatform;
    private float touchStartDistance;
    private Vector2 touchStartPosition;
    private Vector2 touchSpeed;
    [SerializeField] private ControlButton steering; 
    private bool control = true;

    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        // Seeding from the current rotation keeps the camera from snapping on the first frame.
        y = angles.x;
        isMobilePlatform = Application.isMobilePlatform;
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void LateUpdate()
    {
        if (isMobilePlatform)                                                                                                                                   //if it is possible run the camera 
        {
            // && binds tighter than ||, so two touches enter even when the steering button is in
            // use, while one touch enters only when it is idle.
            if (steering.value == Vector3.zero && Input.touchCount == 1 || Input.touchCount == 2)                                                               // steering not used and one touch, or two touches
            {
                if (Input.touchCount == 1)                                                                                                                      //input touch 1
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)                                                                                                        // a finger has touched the screen
                    { 
                        touchStartPosition = touch.position;                                                                                                    //get touch position
                    }
                    Vector2 touchPosition = touch.position;                                                                                                     
                    // Rotation speed depends on how far the finger sits from where it began, not
                    // on its movement this frame, so a held finger keeps turning the view; a
                    // 100-pixel offset at deltaTime 0.02 gives 2, adding 0.5 degrees of yaw per
                    // frame at xSpeed 250.
                    touchSpeed = (touchPosition - touchStartPosition) * Time.deltaTime;                                                                         //calculatetouch position
                    x += touchSpeed.x * xSpeed * 0.001f;
                    y -= touchSpeed.y * ySpeed * 0.001f; 
                }
                else if (Input.touchCount == 2)                                                                                                                 // input touch 2
                {
                    Touch touch = Input.GetTouch(1);
                    if (touch.phase == TouchPhase.Began)
                    {
                        touchStartPosition = touch.position;
                    }
                    Vector2 touchPosition = touch.position;
                    touchSpeed = (touchPosition - touchStartPosition) * Time.deltaTime;
                    x += touchSpeed.x * xSpeed * 0.001f;
                    y -= touchSpeed.y * ySpeed * 0.001f;
                }
            }
            if (steering.value == Vector3.zero && Input.touchCount > 1)                                                                                         // steering not used and more than 1 touch: pinch zoom
            {
                Touch touch1 = Input.GetTouch(0);
                Touch touch2 = Input.GetTouch(1);
                if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
                {
                    // The reference spread is reset whenever either finger lands, so zoom is
                    // measured from that moment.
                    touchStartDistance = Vector2.Distance(touch1.position, touch2.position);
                }
                float distanceTouch = Vector2.Distance(touch1.position, touch2.position);
                // Spreading the fingers 200 pixels wider than at the start, at deltaTime 0.02,
                // lowers distance by 0.4 and moves the camera closer.
                distance += -0.1f * (distanceTouch - touchStartDistance) * Time.deltaTime;
            }
            else
            {
                touchSpeed = Vector2.zero;
            }
            if (target)
            {
                y = ClampAngle(y, yMinLimit, yMaxLimit);
                Quaternion rotation = Quaternion.Euler(y, x, 0);
                Vector3 position = rotation * new Vector3(0f, 0f, -distance) + target.position;
                transform.rotation = rotation;
                transform.position = position;
            }
            // Clamping runs after the camera is placed, so one frame may use a distance just
            // outside the range before it is pulled back.
            if (distance < minDistance)
            {
                distance = minDistance;
            }
            else if (distance > maxDistance)
            {
                distance = maxDistance;
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.Space))                                                                    //space
            {
                // Holding Space freezes rotation, positioning and zoom, leaving the camera where
                // it last was.
                control = false;
            }
            else
            {
                control = true;
            }
            if (control)
            {
                if (target)
                {
                    x += Input.GetAxis("Mouse X") * xSpeed * 0.01f;
                    y -= Input.GetAxis("Mouse Y") * ySpeed * 0.01f;
                    y = ClampAngle(y, yMinLimit, yMaxLimit);

                    Quaternion rotation = Quaternion.Euler(y, x, 0);

                    Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

                    transform.rotation = rotation;
                    transform.position = position;
                }
                // A scroll value of 0.1 at deltaTime 0.02 subtracts 0.6 from distance, so positive
                // scroll zooms in.
                distance += -300.0f * Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime;

                if (distance < minDistance)
                {
                    distance = minDistance;
                }
                else if (distance > maxDistance)
                {
                    distance = maxDistance;
                }
            }
        }
    }

    /// <summary>
    /// Wraps the angle by a single turn only when it is beyond ±360, then clamps it; with the
    /// default limits a pitch of 95 becomes 80.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }
}
