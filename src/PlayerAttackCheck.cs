/*
 * A melee hitbox that, on entering a collider with a listed tag while the player is mid melee hit,
 * applies damage to an EnemyAI or NPCScript there.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerAttackCheck : MonoBehaviour {


	public void ApplyDamage(Collider col)
	{

		// EnemyAI is checked before NPCScript, so an object with both only gets the enemy hit.
		if (col.gameObject.GetComponent<EnemyAI>())
		{
			// Damage only lands while the target reports canBeHit, and SetCanBeHit is called on it
			// before GetHit.
			if (col.gameObject.GetComponent<EnemyAI>().canBeHit)
            {
                col.gameObject.GetComponent<EnemyAI>().SetCanBeHit();

				col.gameObject.GetComponent<EnemyAI>().GetHit( damage, showBlood);	

			}
		}
        else if (col.gameObject.GetComponent<NPCScript>())
        {
            if (col.gameObject.GetComponent<NPCScript>().canBeHit)
            {
                col.gameObject.GetComponent<NPCScript>().SetCanBeHit();

                col.gameObject.GetComponent<NPCScript>().GetHit(damage, showBlood);

            }

        }
		else if (col.gameObject.CompareTag("Tree"))
		{		

		} 
		else if (col.gameObject.CompareTag("Rock"))
		{
		
		}
		else if (col.gameObject.CompareTag("Animal"))
		{
          
		}
		
	}


	public enum HittingObject{rightHand, leftHand, rightFoot, leftFoot, specialMelee};
	public HittingObject hittingObject;
	public PlayerScript ps;
	public List<string> targetTags;
	public bool activateRagdoll;
	public int damage = 50;
	public bool showBlood = true;

	void OnTriggerEnter (Collider col)
	{
		// Of the slots, only specialMelee deals damage here.
		if (targetTags.Contains (col.gameObject.tag) && hittingObject == HittingObject.specialMelee && ps.meleeHitting)
		{
            ApplyDamage(col);
		}		
	}
}
