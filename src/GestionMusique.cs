using UnityEngine;

/// <summary>
/// Persistent music player: plays the music asked by the scene (1 menu, 2 game) while the music is
/// on, and stops it when the music is switched off.
/// </summary>
public class GestionMusique : MonoBehaviour {

	public static int askMusique = 0;

	public AudioClip musiqueMenu;
	public AudioClip musiqueJeu;

	// Musique en cours : 0 aucune.
	int musique = 0;

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		int voulue = (StoredData.music == 1) ? askMusique : 0;
		if (voulue != musique) {
			musique = voulue;
			if (musique == 0) {
				audio.Stop();
			}
			else {
				audio.clip = (musique == 1) ? musiqueMenu : musiqueJeu;
				audio.Play();
			}
		}
	}
}
