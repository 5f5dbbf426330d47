/*
 * Holds three volume levels on a 0 to 10 scale and applies them. The master level goes through the
 * global AudioListener volume, and the SFX and music levels are set on each AudioSource in the two
 * lists. Each setter clamps the level, applies it and saves it to PlayerPrefs. FadeOutSounds
 * lowers only the listener volume and leaves the stored level alone, so RestoreSounds can bring it
 * back.
 */
using UnityEngine;
using System.Collections;

public class GameVolume : MonoBehaviour {
	public ArrayList SFXSources, MusicSources;
	AudioListener listener;
	public int gameMasterVolume = 10, gameSFXVolume = 10, gameMusicVolume = 10;

	void Awake () {
		SFXSources = new ArrayList();
		MusicSources = new ArrayList();
	}

	public void SetMasterVolume (int newVolume) {
		// Only the side the value moved toward is clamped: a lower value is floored at 0 and a
		// higher one capped at 10. So -1 becomes 0 and 12 becomes 10.
		if (newVolume < gameMasterVolume) {
			gameMasterVolume = Mathf.Max(0,newVolume);
		} else {
			gameMasterVolume = Mathf.Min(10,newVolume);
		}

		AudioListener.volume = gameMasterVolume / 10f;

		PlayerPrefs.SetInt("VolumeMaster", gameMasterVolume);
	}

	public void SetSFXVolume (int newVolume) {
		if (newVolume < gameSFXVolume) {
			gameSFXVolume = Mathf.Max(0,newVolume);
		} else {
			gameSFXVolume = Mathf.Min(10,newVolume);
		}

		foreach (AudioSource audiosource in SFXSources) {
			audiosource.volume = (gameSFXVolume / 10f);
		}

		PlayerPrefs.SetInt("VolumeSFX", gameSFXVolume);
	}

	public void SetMusicVolume (int newVolume) {
		if (newVolume < gameMusicVolume) {
			gameMusicVolume = Mathf.Max(0,newVolume);
		} else {
			gameMusicVolume = Mathf.Min(10,newVolume);
		}

		foreach (AudioSource audiosource in MusicSources) {
			audiosource.volume = (gameMusicVolume / 10f);
		}

		PlayerPrefs.SetInt("VolumeMusic", gameMusicVolume);
	}

	public void FadeOutSounds (float duration) {
		StartCoroutine(FadeOutSoundsCoroutine(duration));
	}

	IEnumerator FadeOutSoundsCoroutine (float duration) {
		float progress = duration;

		while (progress > 0f) {
			yield return null;

			// Subtracting at most what remains makes progress land exactly on 0, which ends the
			// loop at silence. With duration 2 and master 10, after 0.5 s the listener volume is
			// 10 × 0.75 / 10 = 0.75.
			progress -= Mathf.Min(Time.deltaTime, progress);

			AudioListener.volume = gameMasterVolume * (progress / duration) / 10f;
		}
	}

	public void RestoreSounds () {
		AudioListener.volume = gameMasterVolume / 10f;
	}
}
