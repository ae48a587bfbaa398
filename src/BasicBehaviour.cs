using System.Collections.Generic;
using UnityEngine;

// Basic behaviour locomotion class.
public class BasicBehaviour : MonoBehaviour
{
	public Transform playerCamera;
	public float turnSmoothing = 3.0f; 
	public float sprintFOV = 100f; 

	private float h;
	private float v;
	private int currentBehaviour;
	private int defaultBehaviour;
	private Vector3 lastDirection;
	private Animator anim;
	public ThirdPersonOrbitCam camScript;
	private bool sprint;
	private int hFloat;                                  
	private int vFloat;                                  
	private List<GenericBehaviour> behaviours;
	private Rigidbody rbody;
	public TouchController joystick;
	private FlyBehaviour Fb;

	// Getters are implemented through the read-only keyword.
	public float GetH {get{ return h; }}
	public float GetV {get{ return v; }}

	// INITIALIZATION:
	void Awake ()
	{
		// Instantiate list of behaviours.
		behaviours = new List<GenericBehaviour>();
		// Reference for the different elements.
		anim = GetComponent<Animator>();
		// Set up the references (increases performance instead of generating a string to be compared).
		hFloat = Animator.StringToHash("H");
		vFloat = Animator.StringToHash("V");
		// camScript is always overwritten from playerCamera, so playerCamera must be assigned
		// before Awake.
		camScript = playerCamera.GetComponent<ThirdPersonOrbitCam>();
		rbody = GetComponent<Rigidbody> ();
		Fb = GetComponent<FlyBehaviour> ();
	}

	// Read the joystick input every frame.
	void Update ()
	{
		// Set input axes variables.
		h = joystick.GetAxis ("Horizontal");
		v = joystick.GetAxis ("Vertical");

		// Set the animator variables too.
		anim.SetFloat(hFloat, h);
		anim.SetFloat(vFloat, v);
	}
	void FixedUpdate ()
	{

		// Behaviours and repositioning run only while FlyBehaviour.fly is true; otherwise this
		// does nothing.
		if (Fb.fly) {
			bool behaviourIsOverriding = false;

			// Get overriding features, if there is one.
			foreach (GenericBehaviour behaviour in behaviours) {
				// Only the enabled behaviour whose code equals currentBehaviour runs. With none
				// matching, gravity is restored and the rotation is eased.
				if (behaviour.isActiveAndEnabled && currentBehaviour == behaviour.GetBehaviourCode ()) {
					behaviourIsOverriding = true;
					behaviour.LocalFixedUpdate ();

				}
			}
			// If there is no overriding.
			if (!behaviourIsOverriding) {
				rbody.useGravity = true;
				Repositioning ();
			}
		}
	}

	// Subscribe a new behaviour for the behaviourManager.
	public void SubscribeBehaviour(GenericBehaviour behaviour)
	{
		behaviours.Add(behaviour);
	}

	// Register a default behviour as the selected one.
	public void RegisterDefaultBehaviour(int behaviourCode)
	{
		defaultBehaviour = behaviourCode;
		currentBehaviour = behaviourCode;
	}

	// Register one behaviour as active.
	public void RegisterBehaviour(int behaviourCode)
	{
		// Only one override at a time: a request is ignored until the active override unregisters.
		if(currentBehaviour == defaultBehaviour)
		{
			currentBehaviour = behaviourCode;
		}
	}

	// Unregister one behaviour as active.
	public void UnregisterBehaviour(int behaviourCode)
	{
		// An unregister from any behaviour other than the current one is ignored.
		if (currentBehaviour == behaviourCode)
		{
			currentBehaviour = defaultBehaviour;
		}
	}
	
	// Confirm if a determined behaviour is active.
	public bool IsCurrentBehaviour(int behaviourCode)
	{
		return this.currentBehaviour == behaviourCode;
	}

	// Fetch the current sprinting status.
	public virtual bool isSprinting()
	{
		// Verify if needed input is active.
		return sprint && IsMoving () && CanSprint ();
	}

	// Check if a certain behaviour allows sprinting.
	public bool CanSprint()
	{
		// A single veto blocks sprinting. An empty list allows it.
		foreach(GenericBehaviour behaviour in behaviours)
		{
			if(!behaviour.AllowSprint())
			{
				return false;
			}
		}
		return true;
	}

	// Check if the player is receiving any horizontal movement input.
	public bool IsHorizontalMoving()
	{
		return Mathf.Abs (h) > 0.1;
	}

	// Check if the player is receiving any move input.
	public bool IsMoving()
	{
		// Dead zone of 0.1 per axis. An axis at exactly 0.1 counts as still.
		return Mathf.Abs (h) > 0.1 || Mathf.Abs (v) > 0.1;
	}

	// Set the last player direction of facing
	public void SetLastDirection(Vector3 direction)
	{
		lastDirection = direction;
	}
		
	// Put the player on the ground and restore its correct rotation by interpolating its current state.
	public void Repositioning()
	{
		// LookRotation needs a non-zero vector, and y is zeroed so the turn is yaw only.
		if(lastDirection != Vector3.zero)
		{
			lastDirection.y = 0;
			Quaternion targetRotation = Quaternion.LookRotation (lastDirection);
			// With turnSmoothing 3 and a 0.02 s step, each step closes 6% of the remaining angle.
			Quaternion newRotation = Quaternion.Slerp(rbody.rotation, targetRotation, turnSmoothing * Time.deltaTime);
			rbody.MoveRotation(newRotation);
		}
	}

}
