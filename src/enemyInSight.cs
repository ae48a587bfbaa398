/*
 * A trigger volume that wakes enemies as they enter and puts them back to sleep as they leave,
 * keeping PlayerScript.enemiesInSight in step. An entering enemy gets its animator, nav agent,
 * character controllers and EnemyAI enabled and its physics turned on. A leaving enemy that has
 * not detected the player is switched back off. Entering pedestrian nodes are passed to
 * PedestrianManager, and leaving pedestrians are deactivated and detached from their nodes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class enemyInSight : MonoBehaviour {
	
	public PlayerScript playerscript;
	private PedestrianManager pm;
	void Start () {
		if (GameObject.Find ("PedestrianManager")) {
			pm = GameObject.Find ("PedestrianManager").GetComponent<PedestrianManager> ();
		}
		playerscript = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript> ();
	}
	
	void OnTriggerEnter(Collider col)
	{
		
		if (col.gameObject.CompareTag ("Enemy")) {
			// Enemies that have a RunCirclesNavMesh keep their components as they are.
			if (!col.GetComponent<RunCirclesNavMesh> ()) {
				col.GetComponent<Animator> ().enabled = true;
				col.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = true;
				col.GetComponent<ThirdPersonCharacter> ().enabled = true;
				col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl> ().enabled = true;
				col.GetComponent<EnemyAI> ().enabled = true;
				col.GetComponent<Rigidbody> ().isKinematic = false;
			}

			// Every Enemy-tagged collider needs an EnemyAI. Dead enemies are never
			// added, and duplicates are skipped.
			if (playerscript.enemiesInSight.Contains (col.gameObject) == false && col.gameObject.GetComponent<EnemyAI> ().isDead == false) {
				playerscript.enemiesInSight.Add (col.gameObject);
			}
		}
			
		if (col.CompareTag ("PedestrianNode")) {
			// Each PedestrianNode that enters the range is handed to PedestrianManager.Shoot.
			pm.Shoot (col.gameObject);
		}

	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag ("Enemy")) {
			// An enemy that has detected the player keeps its components enabled after leaving,
			// but the code below still removes it from the list.
			if (!col.GetComponent<EnemyAI> ().playerDetected) {
				if (!col.GetComponent<RunCirclesNavMesh> ()) {
					col.GetComponent<Animator> ().enabled = false;
					col.GetComponent<NavMeshAgent> ().enabled = false;
					col.GetComponent<ThirdPersonCharacter> ().enabled = false;
					col.GetComponent<AICharacterControl> ().enabled = false;
					col.GetComponent<EnemyAI> ().enabled = false;
					col.GetComponent<Rigidbody> ().isKinematic = true;
				}
			}

			if (playerscript.enemiesInSight.Contains (col.gameObject) == true) {
				playerscript.enemiesInSight.Remove (col.gameObject);
			}
		}

		if (col.gameObject.CompareTag ("Pedestrian")) {
				col.gameObject.SetActive(false);
				// Both node references are cleared after deactivation, so a reused pedestrian
				// starts with no parent or target node.
				col.gameObject.GetComponent<PedestrianBehaviour> ().ParentNode = null;
				col.gameObject.GetComponent<PedestrianBehaviour> ().currentTargetNode = null ;
		}

	}

}
