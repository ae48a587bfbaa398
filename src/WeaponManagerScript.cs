using UnityEngine;
using Invector.CharacterController;

/// <summary>
/// An armed enemy's gun. EnemyAI fires it while lookingAtEnemy is true.
/// </summary>
public class WeaponManagerScript : MonoBehaviour
{
	public int damage = 10;
	public AudioClip fireSound;
	public GameObject muzzleFlash;
	public Transform fireRaycastOrigin;
	[HideInInspector]public bool lookingAtEnemy;

	// True while the muzzle points at a "Player"-tagged collider, with no range limit.
	void FixedUpdate ()
	{
		RaycastHit hit;
		lookingAtEnemy = Physics.Raycast (fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit) && hit.collider.CompareTag ("Player");
	}

	/// <summary>
	/// Hitscan shot along fireRaycastOrigin.forward, as PlayerWeaponScript.Fire. Only the player
	/// takes damage; anything else in the way stops the shot.
	/// </summary>
	public void FireButton ()
	{
		GetComponent<AudioSource>().PlayOneShot(fireSound);
		muzzleFlash.SetActive(true);
		RaycastHit hit;
		if (Physics.Raycast(fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit))
		{
			if (hit.collider.CompareTag ("Player"))
			{
				hit.collider.gameObject.GetComponent<vTopDownController> ().CustomDamage_NoRecoil (damage);
			}
		}
	}
}
