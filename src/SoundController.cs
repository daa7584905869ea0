using UnityEngine;

/// <summary>
/// Plays the menus' select and message effects on the AudioSource beside it.
/// </summary>
public class SoundController : MonoBehaviour {

	public AudioClip selectSound;
	public AudioClip messageSound;

	private AudioSource audioSource;

	private void Awake() {
		audioSource = GetComponent<AudioSource>();
	}

	public void ApplySelectSound() {
		audioSource.PlayOneShot(selectSound);
	}

	public void ApplyMessageSound() {
		audioSource.PlayOneShot(messageSound);
	}
}
