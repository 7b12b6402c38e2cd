using UnityEngine;

public class Player : MonoBehaviour {

	public int lives;
	public int animalsKilled;
	public RockInventory rockInventory;

	public void InitializePlayer(int lives){
		this.lives = lives;
		animalsKilled = 0;
		rockInventory.rocksThrown = 0;
	}

	public void LoseLife(int amount){
		lives -= amount;
	}

	public float GetAccuracy(){
		// 0 before the first throw.
		if (rockInventory.rocksThrown == 0)
			return 0;
		return (float)animalsKilled / rockInventory.rocksThrown;
	}
}
