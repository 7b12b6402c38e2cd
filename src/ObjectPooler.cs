using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ObjectPooler : MonoBehaviour {

	public static ObjectPooler instance;

	public GameObject[] objectsToPool;
	public int amountToPool;

	List<GameObject> pooledObjects = new List<GameObject>();

	void Awake () {
		instance = this;
		foreach (GameObject prefab in objectsToPool){
			for (int i = 0; i < amountToPool; i++){
				GameObject obj = Instantiate(prefab);
				obj.name = prefab.name;
				obj.SetActive(false);
				obj.transform.SetParent(transform);
				pooledObjects.Add(obj);
			}
		}
	}

	/// <summary>
	/// An inactive object of that name, or null when none is free.
	/// </summary>
	public GameObject GetPooledObject(string name){
		return pooledObjects.FirstOrDefault(obj => !obj.activeSelf && obj.name == name);
	}
}
