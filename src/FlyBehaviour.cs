using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Invector;
using Invector.CharacterController;

/// <summary>
/// Jet-pack flight behaviour. While fly is on, it swaps the ground controller, the melee manager
/// and the third-person camera for the orbit camera, and drives the rigidbody with acceleration
/// forces.
/// </summary>
public class FlyBehaviour : GenericBehaviour {

	private int flyBool;
	private int groundedBool;
	public bool fly			= false;
	public float flySpeed 	= 4f;
    private float sprintFactor = 2f;
	public bool canfly = false;
	private GameManager gm;
	private vTopDownController vtdc;
	public bool disableOtherGUI = false;

	// Maximum vertical camera angle while flying.
	public float flyMaxVerticalAngle = 60f; 

	public bool ErraticFlight = false;
	public GameObject Explosion;
	public GameObject Smoke;
	private float LerpSpeed = 1f; // Speed of the vertical oscillation while ErraticFlight is true
	private float tParam = 0.0f;
	private bool LerpFlight = false;
	private float LerpStart = 0f;
	private float LerpEnd = 0f;

	public float HValue = 1f, VValue = 1f; 
	public ParticleSystem[] AfterBurners;
	public GameObject ThrusterAudio;
	AudioSource ThrusterPitch;

	void  Start () 
	{						
		flyBool = Animator.StringToHash ("Fly");		
		groundedBool = Animator.StringToHash ("Grounded");

		behaviourManager.SubscribeBehaviour (this);		 
		vtdc = gameObject.GetComponent<vTopDownController>();
		gm = GameObject.Find ("GameManager").GetComponent<GameManager>();

		ThrusterPitch = ThrusterAudio.GetComponent<AudioSource>();
	}

	void Update()
	{
			// The toggle is ignored while the "LandHigh" animator flag is set. If the behaviour
			// manager has given control to another behaviour, flight is switched off as by the toggle.
			if ((CrossPlatformInputManager.GetButtonDown("Fly") && !anim.GetBool("LandHigh")) || (fly && !behaviourManager.IsCurrentBehaviour (this.behaviourCode))) {
				fly = !fly;

			vtdc.enabled = !fly;
			GetComponent<vMeleeManager>().enabled = !fly;
			gm.player_Cam.GetComponent<v3rdPersonCamera>().enabled = !fly;
			gm.player_Cam.GetComponent<ThirdPersonOrbitCam>().enabled = fly;

			if (disableOtherGUI) {
				GetComponent<PlayerScript> ().DisableUI (!fly);
			}
				// Gravity is off in flight, so only the added forces move the body vertically.
				rbody.useGravity = !fly;

				if (fly)
						behaviourManager.RegisterBehaviour (this.behaviourCode);
				else if (fly == false) {
						camScript.ResetTargetOffsets ();
						// Keeps only the heading, dropping the pitch left by the 90-degree flight
						// tilt.
						transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
						behaviourManager.UnregisterBehaviour (this.behaviourCode);
				}
		}
		
		anim.SetBool(flyBool, fly);
	}

	void FixedUpdate()
	{
		if (fly) {
			vtdc.UpdateHUD ();

			for (int count = 0; count < AfterBurners.Length; count++) {
				AfterBurners [count].Play ();
			}

			ThrusterAudio.GetComponent<TweenVolume> ().enabled = true;
			// Both values are in 0..2, so the pitch is in 0..4 and is 2 with no input. For
			// example, full forward (V=1, H=0) gives 2 + 1 = 3.
			ThrusterPitch.pitch = HValue + VValue;
		} else {		
			for (int count = 0; count < AfterBurners.Length; count++) {
				AfterBurners [count].Stop ();
			}				

			ThrusterAudio.GetComponent<TweenVolume> ().ResetToBeginning ();
			ThrusterAudio.GetComponent<TweenVolume> ().enabled = false;
			ThrusterPitch.pitch = 1f;
		}
	}


	// Called by the behaviourManager in a fixed time step.
	public override void LocalFixedUpdate() 
	{			
			camScript.SetMaxVerticalAngle(flyMaxVerticalAngle);
			camScript.SetYCamOffset (0);
			FlyManagement(behaviourManager.GetH, behaviourManager.GetV);

		// Offset by 1 so that neutral input maps to 1 and full negative input maps to 0.
		HValue = Mathf.Abs (behaviourManager.GetH + 1f);
		VValue = Mathf.Abs (behaviourManager.GetV + 1f);
	}

	// Applies the flight force to the player
	void FlyManagement (float horizontal, float vertical) 
	{
		// Get relative input
		Vector3 relInputAdjusted = Rotating(horizontal, vertical);

		if (ErraticFlight == false) {
			if (fly) {			
				// For example, flySpeed 4 gives an acceleration of 400 per unit of input, or 800
				// while sprinting.
				rbody.AddForce (relInputAdjusted * flySpeed * 100 * (behaviourManager.isSprinting () ? sprintFactor : 1.0f), ForceMode.Acceleration);					
			}
		} 
		else if (ErraticFlight == true) {							
			// tParam climbs from 0 to 1 over 1/LerpSpeed seconds and then snaps back to 0, so the
			// vertical wobble follows a sawtooth.
			if (tParam < 1f) {
				tParam += Time.deltaTime * LerpSpeed;
			}
			else if(tParam >= 1f){
				tParam = 0;
				LerpFlight = false;
			}

			// The bounds are re-rolled every step, so y is pushed to between 1 and 2 below the
			// input and 1 and 2 above it.
			Vector3 newInput = new Vector3(relInputAdjusted.x, Mathf.Lerp (relInputAdjusted.y - UnityEngine.Random.Range(1f, 2f), relInputAdjusted.y + UnityEngine.Random.Range(1f, 2f), tParam), relInputAdjusted.z);

			if (fly) {				
				rbody.AddForce (newInput * flySpeed * 100 * (behaviourManager.isSprinting () ? sprintFactor : 1.0f), ForceMode.Acceleration);					
			}
		}	
	}

	//Look at the right direction for the new state and return the target direction
	private Vector3 Rotating (float horizontal, float vertical) 
	{
		// Get camera forward direction.
		Vector3 forward = behaviourManager.playerCamera.TransformDirection(Vector3.forward);

		forward = forward.normalized;

		// Calculate target direction based on camera forward and direction key.
		Vector3 right = new Vector3(forward.z, 0, -forward.x);  
		Vector3 targetDirection = forward * vertical + right * horizontal;

		// Rotate the player to the correct facing direction
		if (behaviourManager.IsMoving() && targetDirection != Vector3.zero)
		{
			// Rotation we want to go.
			Quaternion targetRotation = Quaternion.LookRotation(targetDirection);	

			// If flying, correct tilt of character so the player doesn't fly too straight.
			if (fly)
				targetRotation *= Quaternion.Euler(90, 0, 0);	

			// Get the current rotation to interpolate.
			Quaternion newRotation = Quaternion.Slerp(rbody.rotation, targetRotation, behaviourManager.turnSmoothing * Time.deltaTime);
			rbody.MoveRotation(newRotation);
			behaviourManager.SetLastDirection(targetDirection);
		}
		// If player is not pushing the input fully, reposition the player.
		if (!(Mathf.Abs(horizontal) > 0.9 || Mathf.Abs(vertical) > 0.9))
		{
			// Runs whenever neither axis exceeds 0.9 in magnitude, including when there is no
			// input.
			behaviourManager.Repositioning();
		}

		// Not normalised, so its length grows with diagonal input.
		return targetDirection;
	}
	
	/// <summary>
	/// Passing false only clears ErraticFlight. The explosion and smoke objects stay active.
	/// </summary>
	public void FlightDamage(bool val){		
		if (val == true) {
			ErraticFlight = val;

			if(Explosion){
				Explosion.SetActive(true);
			}
			if (Smoke) {
				Smoke.SetActive(true);
			}
		} else {
			ErraticFlight = val;
		}	
	}
}
