using UnityEngine;
using System.Linq;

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

/// <summary>
/// Spawns animals in the spawn region while the game plays, faster as the intervals say.
/// </summary>
public class SpawnManager : MonoBehaviour {

	public AnimalSpawnType[] animals;
	public SpawnInterval[] intervals;
	public float timePlayed;

	float cooldown;

	public void RestartSpawner(){
		timePlayed = 0;
		cooldown = 0;
	}

	void Update () {
		if (!GameManager.instance.playing || GameManager.instance.paused)
			return;

		timePlayed += Time.deltaTime;
		cooldown -= Time.deltaTime;
		if (cooldown > 0)
			return;

		GameObject animal = Instantiate(PickAnimal(), GameManager.instance.spawnRegion.GetRandomLocation(), Quaternion.identity);
		animal.transform.SetParent(GameManager.instance.animalHolder);

		SpawnInterval interval = GetInterval();
		cooldown = Random.Range(interval.minInterval, interval.maxInterval);
	}

	GameObject PickAnimal(){
		// An animal of weight 2 comes twice as often as one of weight 1.
		int roll = Random.Range(0, animals.Sum(animal => animal.weight));
		foreach (AnimalSpawnType animal in animals){
			roll -= animal.weight;
			if (roll < 0)
				return animal.animalType;
		}
		return animals[animals.Length - 1].animalType;
	}

	SpawnInterval GetInterval(){
		// Past the last interval, the last one holds.
		foreach (SpawnInterval interval in intervals){
			if (timePlayed >= interval.startTime && timePlayed <= interval.endTime)
				return interval;
		}
		return intervals[intervals.Length - 1];
	}
}
