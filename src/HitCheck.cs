using UnityEngine;
using Invector.CharacterController;

/// <summary>
/// On an enemy's forearm, beside its BoxCollider trigger: a punch lands only while the enemy is
/// hitting (EnemyAI.SetHittingTrue, for 1.5 s).
/// </summary>
public class HitCheck : MonoBehaviour
{
	public int damage = 10;
	private EnemyAI enemy;

	void Start ()
	{
		enemy = GetComponentInParent<EnemyAI> ();
	}

	void OnTriggerEnter (Collider col)
	{
		if (enemy.hitting && col.gameObject.CompareTag ("Player"))
		{
			col.gameObject.GetComponent<vTopDownController> ().CustomDamage_NoRecoil (damage);
		}
	}
}
