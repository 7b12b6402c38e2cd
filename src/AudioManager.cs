/*
 * Keeps music and sound-effect mute flags, stores them in PlayerPrefs as 1 or 0, and starts
 * background music on load when it is not muted. Click and lose sounds play only while effects are
 * unmuted.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource backgroundMusic;
	public AudioSource clickSFX;
	public AudioSource loseSound;

	public bool musicMute;
	public bool sfxMute;
	
	static string PLAYERPREF_MUSIC_MUTE = "Music_Mute";
	static string PLAYERPREF_SFX_MUTE = "SFX_Mute";

	void Start () {
		LoadSettingsFromPlayerPreferences();
	}

	/// <summary>
	/// The argument means enabled, so on = true sets musicMute false and starts the music. Each
	/// change is saved at once.
	/// </summary>
	public void SetMusicMute(bool on){
		musicMute = !on;
		Debug.Log("AudioManager::SetMusicMute::" + on);
		if(!musicMute) backgroundMusic.Play();
		else backgroundMusic.Stop();
		
		SaveSettingsToPreferences();
	}

	public void SetSFXMute(bool on){
		Debug.Log("AudioManager::SetSFXMute::" + on);
		sfxMute = !on;
		SaveSettingsToPreferences();
	}
	

	void SaveSettingsToPreferences(){
		if (musicMute) {
			PlayerPrefs.SetInt(PLAYERPREF_MUSIC_MUTE, 1);
		} else {
			PlayerPrefs.SetInt(PLAYERPREF_MUSIC_MUTE, 0);
		}
		
		if (sfxMute) {
			PlayerPrefs.SetInt(PLAYERPREF_SFX_MUTE, 1);
		} else {
			PlayerPrefs.SetInt(PLAYERPREF_SFX_MUTE, 0);
		}
		
		PlayerPrefs.Save();
	}

	public void LoadSettingsFromPlayerPreferences(){
		// Keys that were never saved read as 0, so both sounds start unmuted.
		if (PlayerPrefs.GetInt(PLAYERPREF_MUSIC_MUTE) == 1) {
			musicMute = true;
		} else {
			musicMute = false;
		}
		
		if (PlayerPrefs.GetInt(PLAYERPREF_SFX_MUTE) == 1) {
			sfxMute = true;
		} else {
			sfxMute = false;
		}
		
		// Play music
		if(!musicMute && !backgroundMusic.isPlaying){
			backgroundMusic.Play();
		}
	}

	public void PlayClickSFX(){
		if(!sfxMute) clickSFX.Play();
	}

	public void PlayLoseSFX(){
		if(!sfxMute) loseSound.Play();
	}
}
