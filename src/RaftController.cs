/*
 * Steers a raft from a touch stick. Vertical input pushes it forward and sets the player's Speed
 * animation, horizontal input turns it, and splash clips play while it moves. Touching a
 * LevelCompleteTarget trigger completes the level.
 */
using UnityEngine;

public class RaftController : MonoBehaviour {

	public TouchController leftStick;
	public int inputMultiplier = 100; 
	public GameObject player;
	Animator playerAnimator;
	public AudioClip[] splashAudio;
	float speed;
	Rigidbody myRigidbody;
	AudioSource myAudio;
	bool onShore = false;

	void  Start  () 
	{
		myAudio = GetComponent<AudioSource> ();
		playerAnimator = player.GetComponent<Animator> ();
		myRigidbody = GetComponent<Rigidbody> ();
	}

	void  Update  () 
	{
		if (player.activeInHierarchy) {
			// ACCELERATION
			speed = leftStick.GetAxis ("Vertical");
			playerAnimator.SetFloat ("Speed", speed);
			// The force is scaled by frame time since it is applied each Update; full stick with
			// the default multiplier of 100 gives 12000 times deltaTime.
			myRigidbody.AddRelativeForce (0, 0, speed * 120 * inputMultiplier * Time.deltaTime, ForceMode.Force);

			// TURNING
			myRigidbody.AddRelativeTorque (0, leftStick.GetAxis ("Horizontal") * 25 * inputMultiplier * Time.deltaTime, 0, ForceMode.Force);

			// SPLASHING
			if (!myAudio.isPlaying && speed != 0) {				
				// A new clip starts only when none is playing, and the integer Range excludes its
				// upper bound, so the index stays valid.
				myAudio.PlayOneShot (splashAudio [UnityEngine.Random.Range(0, splashAudio.Length)]);
			}
		}
	}

	void  OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag ("LevelCompleteTarget")) {			
			GameObject.Find("GameManager").GetComponent<GameManager>().LevelComplete_Direct(1);
			col.gameObject.SetActive (false);
		}
	}
}
