/*
 * Moves and turns the camera toward a target each frame, then hands control to the vehicle camera
 * controller in fire mode on arrival.
 */
using UnityEngine;

public class AnimCam : MonoBehaviour {
	public Transform target;
	public float speed, angularspeed;

	private void Update () {
		float step = speed * Time.deltaTime;
		transform.position = Vector3.MoveTowards (transform.position, target.position, step);
		transform.rotation = Quaternion.RotateTowards (transform.rotation, target.rotation, angularspeed);
		// Handover needs the position within 0.1 units and only the z Euler angle within 0.1 of
		// the target's.
		if (Vector3.Distance(transform.position, target.position) < 0.1) {
			if (transform.eulerAngles.z - target.transform.eulerAngles.z < 0.1) {
				if (transform.eulerAngles.z - target.transform.eulerAngles.z > -0.1) {
					GetComponent<EVP.VehicleCameraController> ().enabled = true;
					GetComponent<EVP.VehicleCameraController> ().fireOn.setFireMode (true);
					GetComponent<EVP.VehicleCameraController> ().FireModeCamera ();
					// Disabling itself stops Update, so the handover runs once.
					GetComponent<AnimCam> ().enabled = false;
				}
			}		
		}
	}
}
