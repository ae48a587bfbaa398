/*
 * Builds a pool of inactive vehicles at Start, cycling through objectsToPool so the prefabs
 * alternate. Callers take the first inactive vehicle and either place it in a lane or spread it
 * along the track. SharedInstance is set in Awake, so it is assigned before any Start runs.
 */
using UnityEngine;
using System.Collections.Generic;


public class TrafficPool : MonoBehaviour {
	public static TrafficPool SharedInstance;
	public List<GameObject> pooledObjects;
	public GameObject[] objectsToPool;
	public int amountToPool;
	public GameObject poolStartPos;

	private int prefabIndex;

	void Awake () {
		SharedInstance = this;
	}

	void Start () {

		pooledObjects = new List<GameObject>();
		for (int i = 0; i < amountToPool; i++)
		{
			// Example: with three prefabs and amountToPool 7, the prefabs are used in the order
			// 0,1,2,0,1,2,0.
			GameObject obj = Instantiate(objectsToPool[prefabIndex], transform.position, transform.rotation);
			prefabIndex++;
			if (prefabIndex >= objectsToPool.Length) {
				prefabIndex = 0;
			}
			obj.transform.parent = gameObject.transform;
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}


	public GameObject GetPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			// A vehicle counts as free when it or a parent is inactive. Null means every pooled
			// vehicle is in use.
			if (!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		return null;
	}

	public void Shoot(float moveDelta, float lanePosition)
	{
		GameObject vehicle = GetPooledObject();
		if (vehicle != null)
		{

			// The lane value sets local x and moveDelta sets local z, while y comes from the world
			// height of poolStartPos.
			vehicle.transform.localPosition = new Vector3(lanePosition, poolStartPos.transform.position.y, moveDelta);
			vehicle.SetActive(true);


		}
	}

	public void InitialTracks()
	{
		for (int i = 0; i < 6; i++)
		{
			GameObject vehicle = GetPooledObject ();
			if (vehicle != null) {

				// Each of up to six free vehicles is shifted along world x by 50 more than the
				// last: 50, 100, up to 300.
				vehicle.transform.position = new Vector3 (vehicle.transform.position.x + ((i + 1) * 50), vehicle.transform.position.y, vehicle.transform.position.z);
				vehicle.SetActive (true);
			}
		}
	}

}
