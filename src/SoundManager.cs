using UnityEngine;

public class SoundManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Mute set to 1 stops the music; otherwise, if it isn't playing, it restarts every frame.
		if (PlayerPrefs.GetInt ("Mute") == 1) {
			audio.Stop ();
		}

		if (audio.isPlaying == false && PlayerPrefs.GetInt ("Mute") == 0) {
			audio.Play ();
		}
	}
}
