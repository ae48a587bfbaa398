/*
 * Fires hitscan shots and throws blade projectiles for the player's weapon. Fire plays the fire
 * sound, shows the muzzle flash and raycasts from fireRaycastOrigin, damaging the hit object
 * through EnemyAI or NPCScript depending on its tag. ThrowBladeAttack launches one blade and, when
 * slowmoa_active is set, hands it to the GameManager's slow-motion camera. ThorwBladesOnDance
 * throws repeated fans of blades around the player. Start looks up the GameManager by object name,
 * so it must run before any slow-motion throw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

public class PlayerWeaponScript : MonoBehaviour {

	public List<string> enemyTags;
	public int damage;
	public AudioClip fireSound;
	public GameObject muzzleFlash;
	GameManager gm;
	public GameObject hitMark;
	public GameObject bladeMesh;
	public Transform fireRaycastOrigin;
	[HideInInspector]public bool slowmoa_active = false;
	public bool RandumThrow;
	public int count = 5;
		
	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}		
		
	public void Fire () {
		GetComponent<AudioSource>().PlayOneShot(fireSound);
		muzzleFlash.SetActive(true);
		RaycastHit hit;
		// The ray has no length limit, so the nearest collider anywhere along the forward line is
		// hit.
		if (Physics.Raycast(fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit)) {				

			// A tag must be listed in enemyTags and also match one of the branches below to deal
			// damage.
			if (enemyTags.Contains(hit.collider.tag)) {
				if (hit.collider.CompareTag ("Enemy")) {
					EnemyAI enemy = hit.collider.gameObject.GetComponent<EnemyAI> ();
					enemy.GetHit (damage, true);
				} else if (hit.collider.CompareTag ("Pedestrian")) {
					
				} else if (hit.collider.CompareTag ("NPC")) {
					hit.collider.gameObject.GetComponent<NPCScript> ().GetHit (damage, true);
				}
			} 
			else if(!hit.collider.isTrigger){
			}
		}			
	}

	public void ThrowBladeAttack() {
		if(fireSound)
		gameObject.GetComponent<AudioSource>().PlayOneShot(fireSound);
		GameObject BladeActivated = Instantiate (bladeMesh, fireRaycastOrigin.transform.position, fireRaycastOrigin.transform.rotation);
		BladeActivated.GetComponent<Rigidbody> ().velocity = BladeActivated.transform.forward * 20;
		if (slowmoa_active) {
			gm.slowmoCamera.GetComponent<SmoothFollow> ().target = BladeActivated.transform;
			gm.SlowMoActive ();
			// Starts the GameManager's Slowmofalse coroutine by name with the argument 4.
			gm.StartCoroutine ("Slowmofalse", 4);
		}			
	}

	/// <summary>
	/// Waits one second, throws three blades, then starts itself again, so it keeps throwing one
	/// volley per second.
	/// </summary>
	public IEnumerator ThorwBladesOnDance()	{
		yield return new WaitForSeconds (1);

		for (int i = 0; i < 3; i++) {
			Debug.Log (count);
			// Each blade spawns at the player's x and z and the origin's height, turned count
			// degrees about y. Count persists between volleys, so from 5 the turns are 5, 95 and
			// 185, then 275, 365 and 455.
			GameObject newBlade = Instantiate (bladeMesh, new Vector3(transform.position.x ,fireRaycastOrigin.transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0f, count, 0f)));
			newBlade.GetComponent<NinjaBlades> ().damageAmnt = 1000;	

			if (RandumThrow)
				count = count + 90 + UnityEngine.Random.Range(-20, 20);
			else
				count = count + 90;

			newBlade.GetComponent<Rigidbody> ().velocity = newBlade.transform.forward * 20;
		}

		StartCoroutine(ThorwBladesOnDance ());	
	}
}
