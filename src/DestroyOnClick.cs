/*
 * A clickable item that spawns an explosion where it stood and costs one stored life. When lives
 * reach zero, a higher score is saved as HiScore.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour {
	public GameObject explosion;



	void OnTriggerEnter2D (Collider2D other){
		if (other.gameObject.tag == "Sound")
			audio.Play ();

		if (other.gameObject.tag == "Destroyer")
			GameObject.Destroy (gameObject);
	}

	void OnMouseDown(){
		// Pausing sets timeScale to 0, so clicks are ignored while the game is paused.
		if (Time.timeScale == 1) {
			GameObject.Destroy (gameObject);
			Instantiate (explosion, gameObject.transform.position, Quaternion.identity);

			PlayerPrefs.SetInt ("Lives", PlayerPrefs.GetInt ("Lives") - 1);
			if (PlayerPrefs.GetInt ("Lives") == 0) {
				if (PlayerPrefs.GetInt ("HiScore") < PlayerPrefs.GetInt ("Score")) {
					PlayerPrefs.SetInt ("HiScore", PlayerPrefs.GetInt ("Score"));			
				}
			}
		}
	}
}
