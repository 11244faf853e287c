/*
 * Reloads the current scene and resets the stored lives to three.
 */
using UnityEngine;

public class Restart : MonoBehaviour {


	public void RestartGame(){
		Application.LoadLevel (Application.loadedLevel);
		PlayerPrefs.SetInt ("Lives", 3);
	}
}
