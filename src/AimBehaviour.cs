using UnityEngine;

// This class overrides Locomotion while aiming and controls everything related with the aim mode.
public class AimBehaviour : GenericBehaviour
{
	public Texture2D crosshair;                                     // Crosshair texture when aiming.
	public float aimTurnSmoothing = 15f;							// Speed of turn response when adjusting to match camera facing in aim mode.
	public Vector3 aimPivotOffset = new Vector3(0f, 1.7f, -0.3f);	// Offset to repoint the camera when aiming.
	public Vector3 aimCamOffset = new Vector3(0.8f, 0f, -1f);		// Offset to relocate the camera when aiming.

	private int aimBool;											// Animator variable related to aiming.
	private bool aim;

	// INITIALIZATION:
	void Start ()
	{
		// Reference the unique variable from the Animator component.
		aimBool = Animator.StringToHash("Aim");
		// Subscribe this behaviour to the behaviourManager:
		behaviourManager.SubscribeBehaviour(this);
	}

	// Update is used to set features regardless the active behaviour.
	void Update ()
	{
		// Activate or deactivate SimpleAim by input:
		aim = Input.GetButton("Aim");
		// Registration only succeeds while the default behaviour is current. Repeating it each
		// frame is harmless, and it is ignored while another override is active.
		if(aim)
		{
			behaviourManager.RegisterBehaviour(this.behaviourCode);
		}
		else if(behaviourManager.IsCurrentBehaviour(this.behaviourCode))
		{
			// Camera offsets are reset only when aim was the current behaviour, so offsets set by
			// another behaviour are left alone.
			camScript.ResetTargetOffsets();
			camScript.ResetMaxVerticalAngle();
			behaviourManager.UnregisterBehaviour(this.behaviourCode);
		}

		// Sprinting is not allowed while aiming.
		canSprint = !aim;
		// Switch the aim camera to the other shoulder.
		if(aim && Input.GetButtonDown("Fire3"))
		{
			// Mirrors the shoulder, e.g. 0.8 becomes -0.8.
			aimCamOffset.x = aimCamOffset.x * -1;
		}

		// Set boolean related state.
		anim.SetBool(aimBool, aim);
	}

	// LocalFixedUpdate overrides the virtual function of the base class.
	public override void LocalFixedUpdate()
	{
		// Set aiming pivot and cam offsets.
		camScript.SetTargetOffsets(aimPivotOffset, aimCamOffset);

		// Aiming Managament.
		AimManagement();
	}
	
	// Handle aiming rules.
	void AimManagement()
	{
		// Handles independent rotation for the character in Aim mode.
		Rotating();
	}
	
	// Handles independent rotation for the character in Aim mode.
	void Rotating()
	{
		// Forward vector relative to the camera along the x-z plane
		Vector3 forward = behaviourManager.playerCamera.TransformDirection(Vector3.forward);
		forward.y = 0;

		// Flattening shortens the vector, so it is renormalised. The slerp below closes 15 times
		// deltaTime of the remaining angle, i.e. 0.3 per 0.02 s physics step.
		forward = forward.normalized;

		// Determine the rotation we want for the character Mecanim.
		Quaternion targetRotation = Quaternion.LookRotation(forward);
		// While in aim mode we override any additional behaviour rotation.
		Quaternion newRotation = Quaternion.Slerp(rbody.rotation, targetRotation, aimTurnSmoothing * Time.deltaTime);
		// Apply the new rotation.
		rbody.MoveRotation(newRotation);
		// Set the last direction.
		behaviourManager.SetLastDirection(forward);
	}

	// Draw the crosshair when aiming.
	void OnGUI()
	{
		// Get the current pivot magnitude.
		float magnitude = camScript.getCurrentPivotMagnitude(aimPivotOffset);
		// The crosshair appears only once the camera pivot has nearly settled on the aim offset.
		if (magnitude < 0.05f) 
		{
			// Subtracting half the texture size centres it on screen.
			GUI.DrawTexture(new Rect(Screen.width/2 - crosshair.width * 0.5f, Screen.height/2 - crosshair.height * 0.5f, crosshair.width, crosshair.height), crosshair);
		}
	}

}
