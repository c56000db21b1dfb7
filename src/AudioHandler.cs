using UnityEngine;
using System.Collections;

/// <summary>
/// Survives scene loads as the one shared instance. It plays the music and, on the effects source,
/// one clip per E_SoundType (sounds is indexed by the enum).
/// </summary>
public class AudioHandler : MonoBehaviour {
	public static AudioHandler ah;

	public AudioSource music;
	public AudioSource effects;
	public AudioClip[] sounds;

	void Awake() {
		if (ah == null) {
			DontDestroyOnLoad(gameObject);
			ah = this;
		} else if (ah != this) {
			Destroy(gameObject);
			return;
		}
		music.Play();
	}

	public void PlaySound(E_SoundType type) {
		effects.PlayOneShot(sounds[(int)type]);
	}

	public void EnableSound(bool on) {
		music.mute = !on;
		effects.mute = !on;
	}

	public void SetVolume(float volume) {
		music.volume = volume;
	}

	public void FadeSoundOut() {
		StartCoroutine(FadeOut());
	}

	/// <summary>
	/// Each scene's start puts back what a fade took and applies the saved sound setting.
	/// </summary>
	public void UpdateSounds() {
		music.volume = 1f;
		EnableSound(PlayerPreferences.pp.soundOn);
	}

	IEnumerator FadeOut() {
		float startVolume = music.volume;
		float curTime = 0f;
		while (curTime < 1f) {
			music.volume = startVolume * (1f - curTime);
			yield return null;
			curTime += Time.deltaTime;
		}
		music.volume = 0f;
	}
}
