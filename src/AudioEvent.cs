using UnityEngine;

[CreateAssetMenu (menuName = "Audio Event")]
public class AudioEvent : ScriptableObject {

	public AudioClip[] clips;
	public RangedFloat volume;

	[MinMaxRange(0, 2)]
	public RangedFloat pitch;

	public void Play(AudioSource source){
		source.clip = clips[Random.Range(0, clips.Length)];
		source.volume = Random.Range(volume.minValue, volume.maxValue);
		source.pitch = Random.Range(pitch.minValue, pitch.maxValue);
		source.Play();
	}
}
