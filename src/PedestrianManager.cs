using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pedestrian pool on the object named "PedestrianManager". enemyInSight calls Shoot for each
/// pedestrian node that enters the player's sight, and deactivates pedestrians that leave it.
/// </summary>
public class PedestrianManager : MonoBehaviour
{
	public List<GameObject> pooledObjects;
	public GameObject[] objectsToPool;
	public int amountToPool;

	private int prefabIndex;

	void Start ()
	{
		pooledObjects = new List<GameObject>();
		// Prefabs are used in turn, as in TrafficPool.
		for (int i = 0; i < amountToPool; i++)
		{
			GameObject obj = Instantiate(objectsToPool[prefabIndex], transform.position, transform.rotation);
			prefabIndex++;
			if (prefabIndex >= objectsToPool.Length)
			{
				prefabIndex = 0;
			}
			obj.transform.parent = gameObject.transform;
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}

	// Returns the first inactive pedestrian, or null when all are out.
	GameObject GetPooledObject ()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			if (!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		return null;
	}

	public void Shoot (GameObject node)
	{
		GameObject pedestrian = GetPooledObject();
		if (pedestrian != null)
		{
			pedestrian.transform.position = node.transform.position;
			pedestrian.GetComponent<PedestrianBehaviour>().ParentNode = node;
			pedestrian.SetActive(true);
		}
	}
}
