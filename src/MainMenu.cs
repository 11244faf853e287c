using UnityEngine;

public class MainMenu : MonoBehaviour {

	public GameObject startButton;
	public GameObject resetButton;
	public GameObject howToButton;
	public GameObject encyButton;
	public GameObject exitButton;

	public void ExitGame(){
		Application.Quit ();
	}

	public void StartGame(){
		audio.Play ();
		// An unset flag reads as 0 and routes to scene 5 with the champion reset, once: it then
		// records that the first time is over. Any value other than 0 or 1 does nothing.
		if (PlayerPrefs.GetInt ("FirstTimePlaying") == 0) {
			Application.LoadLevel(5);
			PlayerPrefs.SetString("Champion", "Anon");
			PlayerPrefs.SetInt ("FirstTimePlaying", 1);
		}
		else if (PlayerPrefs.GetInt ("FirstTimePlaying") == 1) {
			Application.LoadLevel(3);
		}


	}

	public void BackToMain(){
		audio.Play ();
		Application.LoadLevel (0);

	}

	public void Encyclopedia(){
		audio.Play ();
		Application.LoadLevel(2);
	}

	public void HowTo(){
		audio.Play ();
		Application.LoadLevel (1);

	}

	public void Options(){
		audio.Play ();
		Application.LoadLevel (4);
	}

	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
