using UnityEngine;

/// <summary>
/// Background music. Its object is tagged "MusicManager" and lives across scene loads.
/// </summary>
public class MusicManager : MonoBehaviour {

	public AudioClip selectPlayerMusic;
	public AudioClip gameMusic;

	private AudioSource audioSource;

	private void Awake() {
		DontDestroyOnLoad(gameObject);
		audioSource = GetComponent<AudioSource>();
	}

	public void SetSelectPlayerMusic() {
		Play(selectPlayerMusic);
	}

	public void PlayGameMusic() {
		Play(gameMusic);
	}

	/// <summary>
	/// A clip that is already playing goes on rather than restarting.
	/// </summary>
	private void Play(AudioClip music) {
		if (audioSource.clip == music)
			return;

		audioSource.clip = music;
		audioSource.Play();
	}
}
