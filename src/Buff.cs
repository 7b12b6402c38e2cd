using UnityEngine;

/// <summary>
/// While it lasts, the player throws with the buff's rock behavior.
/// </summary>
public class Buff : MonoBehaviour {

	public float buffTimeLength;
	public float timeLeft;
	public Sprite buffIcon;
	public RockBehavior rockBehavior;

	RockBehavior previousBehavior;

	void Awake () {
		timeLeft = buffTimeLength;
		RockInventory inventory = GameManager.instance.player.rockInventory;
		previousBehavior = inventory.rockBehavior;
		inventory.rockBehavior = rockBehavior;
	}

	void Update () {
		if (GameManager.instance.paused)
			return;

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
			Destroy(gameObject);
	}

	void OnDestroy(){
		// Also runs when a new round clears the buff holder.
		GameManager.instance.player.rockInventory.rockBehavior = previousBehavior;
	}
}
