/*
 * Sets this AudioSource's volume to the saved music volume divided by 100, once at start and again
 * on each UpdateVolume call.
 */
using UnityEngine;

public class MusicVolumeControl : MonoBehaviour {

	AudioSource audioSource;

	void Start () {
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = GameManager.Instance.savedData.MusicVolume / 100f;
	}
	
	public void UpdateVolume () {
		audioSource.volume = GameManager.Instance.savedData.MusicVolume / 100f;
	}
}
