using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Orbits the camera around the player on mouse input and pulls it in toward the pivot when
/// geometry blocks the view of the player.
/// </summary>
public class ThirdPersonOrbitCam : MonoBehaviour
{
	public Transform player;													//Public variable to store a reference to the player game object

	public Vector3 pivotOffset = new Vector3(0.0f, 1.0f, 0.0f);					//Offset to repoint the camera
	public Vector3 camOffset = new Vector3(0.0f, 0.7f, -3.0f);					//Offset to relocate the camera related to the player position 
	public float smooth = 10f;													//Camera responsiveness
	public float horizontalAimingSpeed = 400f;									//Horizontal aiming speed
	public float verticalAimingSpeed = 400f;									//Vertical aiming speed
	public float maxVerticalAngle = 30f;										//Camera max clamp angle
	public float minVerticalAngle = -20f;										//Camera min clamp angle
	public float angleH = 0;													//Float to store camera horizontal angle related to mouse movement
	public float angleV = 0;													//Float to store camera vertical angle related to mouse movement

	private Transform cam;														//Store the transform of the camera
	private Vector3 relCameraPos;												//Current camera position relative to the player
	private float relCameraPosMag;												//Current camera distance to the player

	private Vector3 smoothPivotOffset;											//Camera current pivot offset on interpolation
	private Vector3 smoothCamOffset;											//Camera current offset on interpolation
	private Vector3 targetPivotOffset;											//Camera pivot offset target to iterpolate
	private Vector3 targetCamOffset;											//Camera offset target to interpolate

	private float defaultFOV;													//Default camera Field of Wiew
	private float targetFOV;													//Target camera Field of View to iterpolate
	private float targetMaxVerticalAngle;										//Custom camera max vertical clamp angle

	/// <summary>
	/// Pitch, in degrees, applied to the pivot rotation in place of the camera pitch; posz is not
	/// read in this class.
	/// </summary>
	public float posx;
	public float posz;

	// Use this for initialization
	void OnEnable()
	{
		// The script must sit on the camera object itself, because cam is this transform and needs
		// a Camera component.
		cam = transform;

		angleH = transform.eulerAngles.y;										//Set camera current horizontal angle
		angleV = -Mathf.DeltaAngle(0, transform.eulerAngles.x);					//Set camera current vertical angle

		cam.rotation = Quaternion.identity;										//Set camera initial rotation to be the same that the world
		relCameraPos = transform.position - player.position;					//Define current camera position relative to the player
		// Checks from the camera stop half a unit short of the starting distance. For example, a
		// start 3 units away gives 2.5.
		relCameraPosMag = relCameraPos.magnitude - 0.5f;						//Define current camera distance from the player

		smoothPivotOffset = pivotOffset;										//Set up the camera pivot to be applied on interpolation
		smoothCamOffset = camOffset;											//Set up the camera offset to be applied on interpolation

		defaultFOV = cam.GetComponent<Camera>().fieldOfView;					//Set up the default camera Field of View

		ResetTargetOffsets ();													//Set the initial target pivot and camera offsets
		ResetFOV ();															//Set the initial target Field of View
		ResetMaxVerticalAngle ();												//Set the initial value for vertical angle clamp
	}

	//Care with this function. Unlike update function, it's called just after all other active objects updates (avoiding the annoying childrens jiggling due to line orders)
	void LateUpdate()
	{
		//Mouse input for camera angle calc, and Improved usability using Clamp to avoid mouse input peaks due to low fps
		angleH += Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse X"), -1, 1) * horizontalAimingSpeed * Time.deltaTime;
		// Clamping each axis to [-1, 1] caps a frame's turn at speed times deltaTime. At 400 and
		// 30 fps, that is about 13.3 degrees.
		angleV += Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse Y"), -1, 1) * verticalAimingSpeed* Time.deltaTime;

		//Set vertical movement limit, related to initial rotation
		angleV = Mathf.Clamp(angleV, minVerticalAngle, targetMaxVerticalAngle);

		//Calculate new rotation for the player (horizontal axis related) and for the camera (vertical axis related)
		Quaternion xQuaternion = Quaternion.Euler(posx, angleH, 0);
		// The pivot uses posx for pitch, while the camera uses -angleV. Vertical aim therefore
		// swings the camera around the pivot instead of tilting the pivot.
		Quaternion camYQuaternion = Quaternion.Euler(-angleV, angleH, 0);

		cam.rotation = camYQuaternion;											//Apply camera rotation
		cam.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.GetComponent<Camera>().fieldOfView, targetFOV, Time.deltaTime);	//Apply a smoothing on FOV

		// This uses the target pivot offset rather than the smoothed one, so occlusion is tested
		// against where the camera is heading.
		Vector3 smoothPivotPoint = player.position + xQuaternion * targetPivotOffset;	//Calculate the pivot point on the player rotated
		Vector3 smoothCamPoint = targetCamOffset;										//Define a default camera point

		//Loop to avoid camera clipping with other objects
		for (float zOffset = targetCamOffset.z; zOffset <= 0; zOffset += 0.5f)
		{
			// The sweep steps from the full back offset toward the pivot in 0.5 steps. It keeps
			// the first unblocked distance and stops at 0. A positive targetCamOffset.z skips the
			// loop and keeps the target point.
			smoothCamPoint.z = zOffset;
			Vector3 playerFinalPos = smoothPivotPoint + camYQuaternion * smoothCamPoint;
			// The float compare only matches zero if targetCamOffset.z is a multiple of 0.5.
			// Otherwise the loop ends above zero and keeps the last tested offset.
			if (DoubleViewingPosCheck(playerFinalPos, Mathf.Abs(zOffset)) || zOffset == 0f)
				break;
		}
		
		// Smooth and deltaTime are multiplied, so smooth 10 at 60 fps moves about 1/6 of the
		// remaining gap each frame. At frame times of 1/smooth or longer, the value snaps straight
		// to the target.
		smoothPivotOffset = Vector3.Lerp(smoothPivotOffset, targetPivotOffset, smooth * Time.deltaTime);		//Apply a certain smoothing to the targetPivotOffset
		smoothCamOffset = Vector3.Lerp(smoothCamOffset, smoothCamPoint, smooth * Time.deltaTime);			//Apply a certain smoothing to the target Camera Point
		cam.position = player.position + xQuaternion * smoothPivotOffset + camYQuaternion * smoothCamOffset;	//Set the final camera position relative to the player position
	}

	//Set custom pivot and camera offsets to a target value. Can be used to change view point, direction and variate between different cams quickly
	public void SetTargetOffsets(Vector3 newPivotOffset, Vector3 newCamOffset)
	{
		targetPivotOffset = newPivotOffset;										//Update the target offset for the pivot
		targetCamOffset = newCamOffset;											//Update the target offset for the camera
	}

	//Reset pivot and camera offsets to the default ones
	public void ResetTargetOffsets()
	{
		targetPivotOffset = pivotOffset;										//Reset the target offset for the pivot to the default value
		targetCamOffset = camOffset;											//Reset the target offset for the camera to the default value
	}

	//Update only vertical camera offset. Could be used to transit to a gameplay which the vertical offset should change like a FPS or dead view
	public void SetYCamOffset(float y)
	{
		// This changes only the target. A later ResetTargetOffsets call undoes it.
		targetCamOffset.y = y;													//Update only the target pivot Y offset
	}

	//Set the target FOV to a custom value, for example to change the current view and to give it a impression of zoom
	public void SetFOV(float customFOV)
	{
		this.targetFOV = customFOV;												//Set the target FOV to a custom value
	}

	//Set the target FOV to the default one.
	public void ResetFOV()
	{
		this.targetFOV = defaultFOV;											//Set the target FOV to the default FOV
	}

	//Set the max vertical angle as a custom one
	public void SetMaxVerticalAngle(float angle)
	{
		this.targetMaxVerticalAngle = angle;									//Set the target maximum vertical angle as a custom one
	}

	//Reset the max vertical angle to the default one
	public void ResetMaxVerticalAngle()
	{
		this.targetMaxVerticalAngle = maxVerticalAngle;							//Reset the target maximum vertical angle to the default one
	}

	//Double check for collisions: concave objects doesn't detect hit from outside, so check from the player position to the camera direction then inside-out
	private bool DoubleViewingPosCheck(Vector3 checkPos, float offset)
	{
		// Requires the player transform to have a parent with a CapsuleCollider. Half its height
		// is used as the aim height above player.position.
		float playerFocusHeight = player.transform.parent.GetComponent<CapsuleCollider>().height * 0.5f;

		// Both rays must pass, so a hit in either direction rejects the candidate position.
		return ViewingPosCheck (checkPos, playerFocusHeight) && ReverseViewingPosCheck (checkPos, playerFocusHeight, offset);
	}

	//First check inside-out
	private bool ViewingPosCheck(Vector3 checkPos, float deltaPlayerHeight)
	{
		// The ray length is the start distance, not the candidate's distance, so hits past the
		// player can also reject a position.
		RaycastHit hit;

		// If a raycast from the check position to the player hits something...
		if (Physics.Raycast(checkPos, player.position + (Vector3.up * deltaPlayerHeight) - checkPos, out hit, relCameraPosMag))
		    // ... if it is not the player...
			if(hit.transform != player && !hit.transform.GetComponent<Collider>().isTrigger)
				// This position isn't appropriate.
				return false;
		// If we haven't hit anything or we've hit the player, this is an appropriate position.
		return true; 
	}

	//Second check outside-in
	private bool ReverseViewingPosCheck(Vector3 checkPos, float deltaPlayerHeight, float maxDistance)
	{
		// The ray length is |zOffset|, so only obstacles up to the candidate's depth along the ray
		// are checked.
		RaycastHit hit;

		// If a raycast from the check position to the player hits something...
		if(Physics.Raycast(player.position + (Vector3.up * deltaPlayerHeight), checkPos - player.position, out hit, maxDistance))
			// ... if it is not the player...
			if(hit.transform != player && hit.transform != transform && !hit.transform.GetComponent<Collider>().isTrigger)
				// This position isn't appropriate.
				return false;
		// If we haven't hit anything or we've hit the player, this is an appropriate position.
		return true; 
	}

	//Get the magnitude from the camera target offsets as its interpolating to the new value
	public float getCurrentPivotMagnitude(Vector3 finalPivotOffset)
	{
		// Distance from the current smoothed pivot offset to the given target. Callers can use it
		// to tell when the interpolation has nearly finished.
		return Mathf.Abs ((finalPivotOffset - smoothPivotOffset).magnitude);
	}
}
