/*
 * A short-lived effect that plays its sound, destroys anything entering its trigger and removes
 * itself half a second after starting.
 */
using UnityEngine;
using System.Collections;

public class PoofAttribute : MonoBehaviour {
	void Start(){
		audio.Play ();
		StartCoroutine (Appear ());
	}

	void Update() { 
		Appear ();
	}

	IEnumerator Appear(){
		yield return new WaitForSeconds(0.5f);
		GameObject.Destroy (gameObject);
	}

	void OnTriggerEnter2D(Collider2D other){
		GameObject.Destroy (other.gameObject);
	}
}
