/*
 * A clickable item that is replaced by its explosion effect when clicked while unpaused, without
 * touching lives or score.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	public GameObject explosion;

	void OnTriggerEnter2D (Collider2D other){
		if (other.gameObject.tag == "Sound")
			audio.Play ();

		if (other.gameObject.tag == "Destroyer")
			GameObject.Destroy (gameObject);
	}
	
	void OnMouseDown(){
		if (Time.timeScale == 1) {
			GameObject.Destroy (gameObject);
			Instantiate (explosion, gameObject.transform.position, Quaternion.identity);
		}
	}
}
