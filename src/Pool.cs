/*
 * Creates a fixed number of inactive copies of one prefab and hands out the first inactive copy
 * after activating it. CreatePool must run before GetObject.
 */
using UnityEngine;

public class Pool : MonoBehaviour {

	private GameObject[] ObjectPool;
	private GameObject ObjectToPool;

	public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
	{
		ObjectPool = new GameObject[numberOfObjects];
		this.ObjectToPool = ObjectToPool;

		for (int i = 0; i < ObjectPool.Length; i++)
		{
			ObjectPool[i] = Instantiate(ObjectToPool) as GameObject;
			ObjectPool[i].SetActive(false);
		}
	}
	
	public GameObject GetObject()
	{
		for (int i = 0; i < ObjectPool.Length; i++)
		{
			if (ObjectPool[i])
			{
				if (!ObjectPool[i].activeSelf)
				{
					ObjectPool[i].SetActive(true);
					return ObjectPool[i];
				}
			}
			else
			{
				// A destroyed slot is refilled with an inactive copy, but that copy is not
				// returned in this pass.
				ObjectPool[i] = Instantiate(ObjectToPool) as GameObject;
				ObjectPool[i].SetActive(false);
			}
		}
		
		// Null when no inactive copy was found, even if a slot was just refilled.
		return null;
	}
}
