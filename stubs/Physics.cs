// Stand-in for the Unity engine: colliders and raycasts, the camera's rays, and rigidbodies and
// hinge joints as plain values. Nothing is simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Always the collider's own transform in this stub, whereas Unity gives the transform of
        /// the attached Rigidbody when the collider has one.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public class Collider : Component
    {
        /// <summary>
        /// The collider is a box of size round center, both in the object's own axes.
        /// </summary>
        public Vector3 center, size = new Vector3(1, 1, 1);

        internal bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            Quaternion back = Quaternion.Inverse(transform.rotation);
            Vector3 o = back * (ray.origin - transform.position) - center, d = back * ray.direction;
            // Since near starts at 0, a ray whose origin lies inside the box hits it at distance 0
            // in this stub, unlike Unity, which does not report colliders that contain the ray's
            // origin.
            float near = 0, far = maxDistance;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float half = size[i] / 2f, t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    axis = i;
                }
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            Vector3 normal = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
            hit.normal = transform.rotation * (Vector3.Dot(normal, d) > 0 ? -normal : normal);
            hit.distance = near;
            hit.point = ray.origin + ray.direction * near;
            hit.collider = this;
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit among the active colliders on the mask's layers.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            foreach (Collider c in GameObject.all.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<Collider>()))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance))
                {
                    maxDistance = hit.distance;
                    hitInfo = hit;
                }
            }
            return !(hitInfo.collider is null);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The ray from the camera through a point of the view, (0, 0) at the bottom left and (1, 1)
        /// at the top right.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 p)
        {
            float t = Mathf.Tan(fieldOfView / 2f * Mathf.Deg2Rad);
            Vector3 d = transform.forward + transform.right * ((2f * p.x - 1f) * t * Screen.width / Screen.height) + transform.up * ((2f * p.y - 1f) * t);
            return new Ray(transform.position, d);
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public Vector3 velocity, angularVelocity;
    }

    public struct JointMotor
    {
        public float targetVelocity, force;
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public struct JointLimits
    {
        public float min, max;
    }

    public class HingeJoint : Component
    {
        public Vector3 axis = Vector3.right;
        public bool useMotor, useSpring, useLimits;
        public JointMotor motor;
        public JointSpring spring;
        public JointLimits limits;
    }
}
