using UnityEngine;

/// <summary>
/// Serializable so these can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class AnimalSpawnType{
	public GameObject animalType;
	public int weight;
}

[System.Serializable]
public class SpawnInterval{
	public float startTime;
	public float endTime;

	public float minInterval;
	public float maxInterval;
}
