/*
 * Plays a random death clip at a pitch between 0.95 and 1.05 so repeated deaths sound different.
 */
using UnityEngine;

public class SoundHolder : MonoBehaviour {

	public AudioClip[] deathSounds;
	AudioSource audioSource;

	float minPitch = .95f;
	float maxPitch = 1.05f;

	void Start () {
		audioSource = GetComponent<AudioSource>();
	}

	public void PlayDeathSound(){
		// Integer Range excludes Length, so any clip may be picked.
		audioSource.clip = deathSounds[Random.Range(0, deathSounds.Length)];
		audioSource.pitch = Random.Range(minPitch, maxPitch);
		audioSource.Play();
	}
}
