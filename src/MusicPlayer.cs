/*
 * Plays musicTrack from this object's AudioSource at start, dividing the saved music volume by
 * 100, so a saved 50 plays at 0.5.
 */
using UnityEngine;
using System.Xml.Serialization;

public class MusicPlayer : MonoBehaviour {

    public AudioClip musicTrack;
	public AudioSource audioSource;

	void Start () {
		audioSource = GetComponent<AudioSource>();
        audioSource.volume = GameManager.Instance.savedData.MusicVolume / 100f;
        audioSource.clip = musicTrack;
        audioSource.Play();
	}
	
	void Update () {

	}
}
