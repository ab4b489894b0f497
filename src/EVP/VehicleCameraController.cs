using UnityEngine;

namespace EVP
{
	/// <summary>
	/// Camera on a vehicle: follows it from behind, orbits it with the mouse, or holds the fire view.
	/// </summary>
	public class VehicleCameraController : MonoBehaviour
	{
		public enum Mode { SmoothFollow, Orbit, Fire }

		public Mode mode = Mode.SmoothFollow;
		public Transform target;
		public Transform fireView;								// camera placement in fire mode, on the vehicle
		public MachineGunFire fireOn;
		public CameraSmoothFollowSettings smoothFollow = new CameraSmoothFollowSettings();
		public CameraOrbitSettings orbit = new CameraOrbitSettings();

		private float orbitX, orbitY, orbitDistance, wantedX, wantedY, wantedDistance;

		void Start ()
		{
			orbitDistance = wantedDistance = orbit.distance;
		}

		/// <summary>
		/// from now on the camera holds the fire view
		/// </summary>
		public void FireModeCamera ()
		{
			mode = Mode.Fire;
		}

		void LateUpdate ()
		{
			if (mode == Mode.Fire)
			{
				transform.position = fireView.position;
				transform.rotation = fireView.rotation;
			}
			else if (mode == Mode.Orbit)
			{
				Orbit ();
			}
			else
			{
				SmoothFollow ();
			}
		}

		/// <summary>
		/// Behind the target at distance and height; with followVelocity the heading follows the
		/// target's velocity instead of its facing.
		/// </summary>
		void SmoothFollow ()
		{
			Rigidbody body = target.GetComponent<Rigidbody> ();
			float heading = target.eulerAngles.y, damping = smoothFollow.rotationDamping;
			if (smoothFollow.followVelocity && body && body.velocity.magnitude > 0.1f)
			{
				heading = Mathf.Atan2 (body.velocity.x, body.velocity.z) * Mathf.Rad2Deg;
				damping = smoothFollow.velocityDamping;
			}
			heading = Mathf.LerpAngle (transform.eulerAngles.y, heading, damping * Time.deltaTime);
			float height = Mathf.Lerp (transform.position.y, target.position.y + smoothFollow.height, smoothFollow.heightDamping * Time.deltaTime);
			Vector3 position = target.position - Quaternion.Euler (0, heading, 0) * Vector3.forward * smoothFollow.distance;
			position.y = height;
			transform.position = position;
			transform.LookAt (target.position + Vector3.up * smoothFollow.height * smoothFollow.viewHeightRatio, Vector3.up);
		}

		/// <summary>
		/// Mouse X and Y turn the camera round the target, the scroll wheel zooms.
		/// </summary>
		void Orbit ()
		{
			wantedX += Input.GetAxis ("Mouse X") * orbit.horizontalSpeed;
			wantedY = Mathf.Clamp (wantedY - Input.GetAxis ("Mouse Y") * orbit.verticalSpeed, orbit.minVerticalAngle, orbit.maxVerticalAngle);
			wantedDistance = Mathf.Clamp (wantedDistance - Input.GetAxis ("Mouse ScrollWheel") * orbit.distanceSpeed, orbit.minDistance, orbit.maxDistance);
			orbitX = Ease (orbitX, wantedX, orbit.orbitDamping);
			orbitY = Ease (orbitY, wantedY, orbit.orbitDamping);
			orbitDistance = Ease (orbitDistance, wantedDistance, orbit.distanceDamping);
			transform.rotation = Quaternion.Euler (orbitY, orbitX, 0);
			transform.position = target.position - transform.rotation * Vector3.forward * orbitDistance;
		}

		// damping 0 moves at once
		static float Ease (float from, float to, float damping)
		{
			return damping > 0 ? Mathf.Lerp (from, to, damping * Time.deltaTime) : to;
		}
	}
}
