/*
 * Destroys any object whose 2D trigger collider enters this one.
 */
using UnityEngine;

public class DestroyOnContact : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other){
		GameObject.Destroy (other.gameObject);
	}

}
