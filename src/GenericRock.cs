using UnityEngine;

public class GenericRock : MonoBehaviour {

	public float lifeTime;

	float timeLeft;

	/// <summary>
	/// Makes a pooled rock new.
	/// </summary>
	public void Reset(){
		GetComponent<ComboCounter>().hitCount = 0;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		timeLeft = lifeTime;
	}

	void Update () {
		timeLeft -= Time.deltaTime;
		// Back to the pool when its time is up.
		if (timeLeft <= 0)
			gameObject.SetActive(false);
	}
}
