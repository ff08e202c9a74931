/*
 * Plays one AudioSource's clip at pitch 1 for accepted clicks, or at the inspector-set deniedPitch
 * for refused ones.
 */
using UnityEngine;

public class MainMenuAudioManager : MonoBehaviour {

	[Range(0, 1)]
	public float deniedPitch;
	
	private AudioSource audioSource;

	// Use this for initialization
	void Start () {
		audioSource = this.GetComponent<AudioSource>();
	}
	
	public void PlayButtonClick(){
		// Reset each time because a denied click leaves the shared source at deniedPitch.
		audioSource.pitch = 1;
		audioSource.Play();
	}

	public void PlayDeniedButtonClick(){
		audioSource.pitch = deniedPitch;
		audioSource.Play();
	}

}
