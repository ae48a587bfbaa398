using UnityEngine;

// Base class for the behaviours that BasicBehaviour runs (AimBehaviour, FlyBehaviour).
public class GenericBehaviour : MonoBehaviour
{
	protected BasicBehaviour behaviourManager;      // The behaviour manager on the same object.
	protected int behaviourCode;                    // Unique per behaviour class.
	protected Animator anim;
	protected Rigidbody rbody;
	protected ThirdPersonOrbitCam camScript;
	protected bool canSprint = true;                // Set false to veto sprinting.

	// Everything is read from components and inspector fields, never from what another Awake
	// sets, so the order in which Awake runs does not matter.
	protected void Awake ()
	{
		behaviourManager = GetComponent<BasicBehaviour> ();
		anim = GetComponent<Animator> ();
		rbody = GetComponent<Rigidbody> ();
		camScript = behaviourManager.playerCamera.GetComponent<ThirdPersonOrbitCam> ();
		behaviourCode = this.GetType ().GetHashCode ();
	}

	// Called by the behaviour manager in the fixed step while this behaviour is the current one.
	public virtual void LocalFixedUpdate ()
	{
	}

	public int GetBehaviourCode ()
	{
		return behaviourCode;
	}

	public bool AllowSprint ()
	{
		return canSprint;
	}
}
