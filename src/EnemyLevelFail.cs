using UnityEngine;

public class EnemyLevelFail : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Every Enemy-tagged entry starts another LevelFailed coroutine with argument 2.
	/// </summary>
	void OnTriggerEnter (Collider col)
	{
		Debug.Log("collidedbbbb");
		if (col.gameObject.CompareTag("Enemy"))
		{
			Debug.Log("collided");
			GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 2);
		}
	}

}
