using UnityEngine;

// A pooled pedestrian: the node it was placed at and the node it heads for. enemyInSight clears
// both when the pedestrian leaves the player's sight.
public class PedestrianBehaviour : MonoBehaviour
{
	public GameObject ParentNode;
	public GameObject currentTargetNode;
}
