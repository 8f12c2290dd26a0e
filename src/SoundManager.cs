using UnityEngine;

/// <summary>
/// Plays the scene's clips on its AudioSource when the sound is on.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioClip clic1;
	public AudioClip clic2;
	public AudioClip score;

	static SoundManager instance;

	void Awake () {
		instance = this;
	}

	public static void playClic1 () {
		jouer(instance ? instance.clic1 : null);
	}

	public static void playClic2 () {
		jouer(instance ? instance.clic2 : null);
	}

	public static void playScore () {
		jouer(instance ? instance.score : null);
	}

	static void jouer (AudioClip clip) {
		if (StoredData.sound == 1 && instance) {
			instance.audio.clip = clip;
			instance.audio.Play();
		}
	}
}
