using UnityEngine;

/// <summary>
/// Counts the animals a rock hits. AnimalTrigger reads it as the score multiplier.
/// </summary>
public class ComboCounter : MonoBehaviour {

	public int hitCount;

	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "Animal")
			hitCount++;
	}
}
