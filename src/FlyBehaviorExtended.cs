/*
 * Extends the player's physics step in two ways. While flying with forward input above 0.7, a
 * raycast from TopRayCast against layer 14 sends a down-then-up press to the fly button handler.
 * While airborne without flying, it records the vertical velocity each step. On landing it applies
 * fall damage based on the last recorded value.
 */
using UnityEngine;


public class FlyBehaviorExtended : MonoBehaviour
{
	private PlayerScript PS;
	public TouchController TC;
	public GameObject FlyButton;
	private UnityStandardAssets.CrossPlatformInput.ButtonHandler BH;
	public GameObject TopRayCast;
	public float RC_Distance = 0.5f;
	private float PlayerVerticalVelocity;
	
	/// <summary>
	/// A mask that hits only layer 14.
	/// </summary>
	int layerMask = 1 << 14;

	void Start ()
	{
		
		PS = GetComponent<PlayerScript>();
		BH = FlyButton.GetComponent<UnityStandardAssets.CrossPlatformInput.ButtonHandler>();
	}

	void FixedUpdate ()
	{
		
		if (GetComponent<FlyBehaviour>().fly)
		{
			
			if (TC.GetAxis ("Vertical") > 0.7f)
			{
				
				Vector3 fwd = TopRayCast.transform.TransformDirection(Vector3.forward);
				if (Physics.Raycast(TopRayCast.transform.position, fwd, RC_Distance, layerMask))
				{
					BH.SetDownState();
					BH.SetUpState();

				}
				
				
			}
			
			
		}
		else if (!GetComponent<Invector.CharacterController.vTopDownController>().onGround)
		{
			
			// Overwritten on every airborne step, so the value used at landing is the last one
			// sampled before ground contact.
			PlayerVerticalVelocity = GetComponent<Invector.CharacterController.vTopDownController>().GetPlayerVerticalVelocity();
			
		}
		else
		{
			if (PlayerVerticalVelocity < 0)
			{
				GetFallDamage(PlayerVerticalVelocity);
				// Cleared so the same fall is not charged twice.
				PlayerVerticalVelocity = 0;
			}
		}
		

	}

	void GetFallDamage (float FallVelocity)
	{

		// Damage bands: from -12 down to just above -14 costs 1, from -14 down to just above -25
		// costs 2, and -25 or lower costs 5. For example, -20 deals 2. Anything above -12 deals
		// nothing.
		if (FallVelocity <= -12  && FallVelocity > -14)
		{
			GetComponent<Invector.CharacterController.vTopDownController>().CustomDamage_NoRecoil(1);
		}
		else if (FallVelocity <= -14f && FallVelocity > -25f)
		{
			GetComponent<Invector.CharacterController.vTopDownController>().CustomDamage_NoRecoil(2);
		}
		else if (FallVelocity <= -25)
		{
			GetComponent<Invector.CharacterController.vTopDownController>().CustomDamage_NoRecoil(5);
		}
	}
}
