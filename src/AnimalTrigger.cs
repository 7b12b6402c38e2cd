/*
 * Ends an animal's life. Touching the object named EndRegion costs one life and removes the
 * animal. A trigger, or a collision with anything not tagged Despawning or Animal, kills it. A
 * kill scores points, feeds the buff meter, achievements and Play Games events, plays sound and
 * explosion effects, and destroys the animal after deathTime.
 */
using UnityEngine;

public class AnimalTrigger : MonoBehaviour
{
	public enum Animal{
		COW,
		RHINO,
		FOX,
		BIRD,
		BEAR,
	}
	public Animal type;
    public float deathTime;
    public int baseScore;

    public GameObject ExplosionPrefabEffect;
	
    [HideInInspector]
	public bool dead;

	Animator anim;
	AudioSource sound;

    public AudioEvent deathEventSound;

    public GameObject MeshRenderChild;

	void Start () {
		sound = GetComponentInChildren<AudioSource>();
	}

	void OnTriggerEnter(Collider other) {
		// dead keeps several contacts from scoring the same animal twice.
		if(dead) return;
        AnimalDeath(other.gameObject);
	}

    void OnCollisionEnter(Collision other){
		if(dead) return;

        if (other.gameObject.name == "EndRegion") {
            GameManager.instance.player.LoseLife(1);
            Destroy(this.gameObject);
            return;
        }
        if (other.gameObject.tag == "Despawning" || other.gameObject.tag == "Animal") return;

        AnimalDeath(other.gameObject);
    }

    void AnimalDeath(GameObject killer){
		dead = true;

		GameManager.instance.buffManager.AddToPoints(1);
        // Distance is measured along z from -12, so z = 3 gives 15.
        float distance = transform.position.z - -12;
        int multiplier = 1;
        if(killer.tag == "Projectile"){
            // Projectile kills use the rock's ComboCounter hitCount as the multiplier; other
            // killers use 1.
            multiplier = killer.GetComponent<ComboCounter>().hitCount;
        }
        int scoreToAdd = ScoreManager.CalculateScore(baseScore, distance, multiplier);
        GameManager.instance.AddScore(scoreToAdd);


        // Popups show only from distance 7 up. Kills at 6 or less count toward
        // RECKLESS_ENDANGERMENT, so distances between 6 and 7 get neither.
        if (distance >= 7){
            GameManager.instance.uiManager.CreateScorePopup(killer.transform.position, scoreToAdd, multiplier);
        }

        GameManager.instance.player.animalsKilled++;

        GameManager.instance.achievementManager.AddToAchievementProgress("MOMENT_OF_SILENCE", 1);
        EventManager.IncrementAchievement("ACHIEVEMENT_ID_ANIMALS_KILLED", 1);

        if (type == Animal.COW){
            GameManager.instance.achievementManager.AddToAchievementProgress("COW_TIPPER", 1);
        }

        EventManager.IncrementEvent("EVENT_ID_ANIMALS_KILLED", 1);

		if(distance <= 6){
            GameManager.instance.achievementManager.AddToAchievementProgress("RECKLESS_ENDANGERMENT", 1);
		}

		PlayDeathSound();

        // The field is overwritten with the spawned instance, so the Destroy below removes that
        // copy after two seconds.
        ExplosionPrefabEffect = Instantiate(ExplosionPrefabEffect, transform.position, Quaternion.identity);
        ExplosionPrefabEffect.GetComponent<ParticleSystem>().Play();
        ExplosionManager.exploder.ExplodeObject(MeshRenderChild);

        Destroy(ExplosionPrefabEffect, 2f);
        Destroy(this.gameObject, deathTime);
	}

	void PlayDeathSound(){
        // Detaching the audio child lets the sound outlive the animal; the child is removed one
        // second later.
        sound.gameObject.transform.parent = null;
        deathEventSound.Play(sound);
        Destroy(sound.gameObject, 1f);
	}
}
