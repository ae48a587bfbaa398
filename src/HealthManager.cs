using UnityEngine;

// Health of an enemy, a civilian or a target; the scripts that hit it lower it.
public class HealthManager : MonoBehaviour
{
	public float health = 100;
}
