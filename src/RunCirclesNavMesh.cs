using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Walks a NavMesh agent through waypoint in order by setting AICharacterControl's target.
/// </summary>
public class RunCirclesNavMesh : MonoBehaviour {
	public bool destroy;
	public float speed;
	public bool repeatWaypoints = true;
	public bool allowStop = false;
	public GameObject[] waypoint;	
	public int previousWaypoint;
	public int currentWaypoint;
	public int stopWaypoint;
	public bool triggerHit;
	public UnityEngine.AI.NavMeshAgent nma;
	public AICharacterControl aicc;
	[HideInInspector]public float nmaStoppingDistance;

	void Start () {
		destroy = false;
		previousWaypoint = 0;
		currentWaypoint = 0;
		nma.speed = speed;
		gameObject.GetComponent<Animator> ().SetBool ("StartAnim", false);
		aicc.target = waypoint [currentWaypoint].transform;        
    }

	public void isStop(bool no){
		allowStop = no;
	}

	public void SetStopPoint(int no){
		stopWaypoint = no;
	}

	void OnEnable(){
		previousWaypoint = 0;
		currentWaypoint = 0;
		nma.speed = speed;
		nmaStoppingDistance = nma.stoppingDistance;
		// Forced to 1 on enable. The previous value is kept in nmaStoppingDistance.
		nma.stoppingDistance = 1f;
		aicc.target = waypoint [currentWaypoint].transform;
		gameObject.GetComponent<Animator> ().SetBool ("StartAnim", false);
	}

	void FixedUpdate(){
		// If reached last waypoint go back to waypoint 0 to repeat circle
		if (nma.remainingDistance <= nma.stoppingDistance) {
			if (repeatWaypoints) {
				// Run one time on trigger touch and wait two seconds then reset triggerhit to false.
				if (!triggerHit) {						
					// triggerHit blocks further advances for two seconds, so one arrival moves the
					// target only once.
					triggerHit = true;												

					// If it hasn't reached the end element of array increase WP counter by 1
					if (currentWaypoint < waypoint.Length - 1) {
						previousWaypoint = currentWaypoint;

						currentWaypoint++;
					}									
					// If it has reached the end of array set WP counter back to 0
					else {
						if (destroy) {
							// Destroy takes effect at the end of the frame, so the rest of this
							// block still runs.
							Destroy (gameObject);
						}
						previousWaypoint = waypoint.Length - 1;
						// Wraps around the waypoints. For example, three waypoints are visited 0,
						// 1, 2, 0.
						currentWaypoint = 0;
					}	

					// This gets called everytime and assigns the currentWaypoint to target
					aicc.target = waypoint [currentWaypoint].transform;
					StartCoroutine(ResetTriggerHit());
				}
			} else {				
				// Run one time on trigger touch and wait two seconds then reset triggerhit to false.
				if (!triggerHit) {						
					triggerHit = true;							
		
					// If it hasn't reached the end element of array increase WP counter by 1
					if (currentWaypoint < waypoint.Length - 1) {
						if (!allowStop) {
							previousWaypoint = currentWaypoint;
							currentWaypoint++;
							// This gets called everytime and assigns the currentWaypoint to target
							aicc.target = waypoint [currentWaypoint].transform;
							StartCoroutine(ResetTriggerHit());
						} else if (allowStop) {							
							// currentWaypoint is not advanced. The agent is sent to stopWaypoint
							// and this script disables itself, so no further waypoints are
							// followed.
							previousWaypoint = currentWaypoint;
							// This gets called everytime and assigns the currentWaypoint to target
							aicc.target = waypoint [stopWaypoint].transform;
							StartCoroutine(ResetTriggerHit());
							this.enabled = false;
						}
					} 
					// If it has reached the end of array stop following waypoints
					else {
						if (destroy) {
							Destroy (gameObject);
						}
						// A non-repeating route ends at the last waypoint: the target is cleared,
						// the script is disabled and the rigidbody is made kinematic.
						aicc.target = null;
						StartCoroutine(ResetTriggerHit());
						this.enabled = false;
						GetComponent<Rigidbody> ().isKinematic = true;
					}
				}
			}
		}
	}

	IEnumerator ResetTriggerHit() {	
		yield return new WaitForSeconds (2.0f);
		triggerHit = false;
	}
}
