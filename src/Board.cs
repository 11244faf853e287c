/*
 * Shows the stored high score with its champion's name, and loads scene 4 from either the back
 * button or the Escape key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Board : MonoBehaviour {

	public Text boardText;
	public GameObject exitButton;



	// Use this for initialization
	void Start () {
		boardText.text = "High Score: " + PlayerPrefs.GetInt ("HiScore") + "\n By: " + PlayerPrefs.GetString ("Champion");
	}
	public void BackToMain() {
		audio.Play ();
		Application.LoadLevel (4);
	}
	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(4);
		}
	}
}
