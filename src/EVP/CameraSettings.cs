using UnityEngine;

namespace EVP
{
	/// <summary>
	/// Serializable so these fields show and save as a nested group in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class CameraOrbitSettings
	{
		public float distance = 10.0f; 						// default distance to the player
		
		[Space(5.0f)]
		public float horizontalSpeed = 5.0f; 				// horizontal rotation speed
		public float verticalSpeed = 2.5f;								// vertical rotation speed
		public float distanceSpeed = 10.0f;				// scroll speed, if set to '0' - no zoom, mostly useful for split screen
		
		[Space(5.0f)]
		public float minVerticalAngle = -20.0f;							// minimum vertical rotation
		public float maxVerticalAngle = 80.0f;							// maximum vertical rotation
		
		/// <summary>
		/// Zoom bounds; the default distance of 10 sits inside this 5 to 50 range.
		/// </summary>
		public float minDistance = 5.0f;					// min distance from target
		public float maxDistance = 50.0f;					// max distance from target
		[Space(5.0f)]
		public float orbitDamping = 4.0f;				// power of the orbit effect, lesser is smoother, '0' is instant move (rough)
		public float distanceDamping = 4.0f;			// power of the zoom effect, lesser is smoother, '0' is instant move (rough)
	}

	[System.Serializable]
	public class CameraSmoothFollowSettings
	{
		public float distance = 15.0f; 								// distance to target
		public float height = 8.0f;										// height from target
		/// <summary>
		/// Example: with height 8 and ratio 0.5, the camera aims 4 units above the target.
		/// </summary>
		public float viewHeightRatio = 0.5f;								// look-at point height, as a fraction of the height from target 
		[Space(5.0f)]
		public float heightDamping = 2.0f;				
		public float rotationDamping = 3.0f;			
		
		[Space(5.0f)]
		public bool followVelocity = true;								// camera will not follow the direction of the player but its velocity 
		public float velocityDamping = 5.0f;			// the velocity ratio and the rotation will affect on the result
	}
	
}
