/*
 * Runs a play session. A coroutine spawns random items across the screen width, and it shortens
 * the interval and switches the background as the stored score rises. FixedUpdate copies the score
 * from PlayerPrefs and ends the spawn loop once lives reach zero. If the final score equals the
 * high score, the coroutine then waits for Done to accept a name, records the champion and shows
 * the game-over panel. Pause and resume toggle Time.timeScale and their buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class MainGame : MonoBehaviour {

	public Camera cam;
	public GameObject[] items;

	private int scorePoint;

	public float timeLeft;

	public GameObject gameOverText;
	public GameObject restartButton;

	public float spawnTime;
	private float maxWidth;
	private Score skor;

	public GameObject menuButton;
	public GameObject Powerup2;

	public GameObject Placeholder;
	public GameObject DoneButton;
	public GameObject YourNameText;

	public GameObject PauseBtn;
	public GameObject PauseTxt;
	public GameObject ResumeBtn;
	public GameObject exitGamebtn;

	public GameObject score;
	public GameObject hiscore;
	public GameObject logo;
	public GameObject panel;

	public GameObject player;
	public GameObject error;
	public Text playerText;
	public Text NameText;
	public Text highScoreText;
	public Text scoreText;
	public Text GOText;

	private bool playing;
	private bool paused;
	private bool nameDone;

	public GameObject BG1;
	public GameObject BG2;
	public GameObject BG3;
	public GameObject BG4;
	public GameObject BG5;
		
	
	void Start () {
		if (cam == null) {
			cam = Camera.main;
		}

		BG1.SetActive(true);

		spawnTime = 0.8f;
		StartCoroutine(Spawn ());

		playing = true;
		nameDone = false;

		Vector3 upperCorner = new Vector3 (Screen.width, Screen.height, 0.0f);
		
		Vector3 targetWidth = cam.ScreenToWorldPoint (upperCorner);
		
		float itemHalfWidth = items [0].renderer.bounds.extents.x;
		
		// Spawn x is drawn from [-maxWidth, maxWidth], where maxWidth is the right screen edge in
		// world units less half the first item's width; for example, an edge of 5.0 and a
		// half-width of 0.4 give 4.6.
		maxWidth = targetWidth.x - itemHalfWidth;	
	}

	//Powerup2
	public void powerup2()
	{
		Powerup2.SetActive (true);
	}

		
	void FixedUpdate(){
		// The score reaches this class only through PlayerPrefs, and scorePoint sets the
		// difficulty tier in Spawn.
		scorePoint = PlayerPrefs.GetInt ("Score");

		if (PlayerPrefs.GetInt ("Lives") == 0 ) {
			// Clearing playing lets Spawn's loop exit after its current wait, which starts the
			// game-over sequence.
			playing = false; 
		}
	}

	public void ExitGame() {
		Application.Quit ();
	}

	public void RestartGame() {
		audio.Play ();
		Application.LoadLevel (3);
	}

	public void BackToMain() {
		// Time.timeScale is global and survives a scene load, so it is reset first; otherwise a
		// game left paused would stay frozen.
		Time.timeScale = 1;
		audio.Play ();
		Application.LoadLevel (0);
	}

	/// <summary>
	/// An empty name keeps the entry fields shown and adds the error. A non-empty name hides them,
	/// stores it as Player and releases Spawn's wait on nameDone.
	/// </summary>
	public void Done() {
		if (NameText.text.Length == 0) {
			nameDone = false;
			Placeholder.SetActive(true);
			DoneButton.SetActive(true);
			YourNameText.SetActive(true);
			error.SetActive(true);
			
		}
		
		if (NameText.text.Length > 0) {
			nameDone = true;
			Placeholder.SetActive(false);
			DoneButton.SetActive(false);
			YourNameText.SetActive(false);
			error.SetActive(false);
			PlayerPrefs.SetString ("Player", NameText.text);
		}
		
	}
	public void pauseGame(){
		Time.timeScale = 0;
		ResumeBtn.SetActive (true);
		PauseBtn.SetActive (false);
		PauseTxt.SetActive (true);
		exitGamebtn.SetActive (true);
	}
	
	public void resumeGame(){
		Time.timeScale = 1;
		PauseBtn.SetActive(true);
		exitGamebtn.SetActive(false);
		ResumeBtn.SetActive(false);
		PauseTxt.SetActive(false);
	}


	IEnumerator Spawn () {
		PlayerPrefs.SetString ("Player", PlayerPrefs.GetString ("Player"));
		yield return new WaitForSeconds (3f);

		while (playing) {
			GameObject item = items [Random.Range (0, items.Length)];
			Vector3 spawnPosition = new Vector3 (Random.Range (-maxWidth, +maxWidth), transform.position.y, 0);
			Quaternion spawnRotation = Quaternion.identity;
			Instantiate (item, spawnPosition, spawnRotation);

			// The tiers are checked in order and the last match wins; for example, a score of 40
			// sets 0.5 and then 0.3 with BG3. A score of exactly 15 matches none, so the previous
			// interval and background are kept.
			if (scorePoint<15){
				spawnTime = 0.8f;
				
				BG1.SetActive(true);
				BG2.SetActive(false);
				BG3.SetActive(false);	
				BG4.SetActive(false);
				BG5.SetActive(false);
			}
			if (scorePoint>15) {
				spawnTime = 0.5f;
				
				BG1.SetActive(false);
				BG2.SetActive(true);
				BG3.SetActive(false);	
				BG4.SetActive(false);
				BG5.SetActive(false);
			}
			
			if (scorePoint>30) {
				spawnTime = 0.3f;
				
				BG1.SetActive(false);
				BG2.SetActive(false);
				BG3.SetActive(true);
				BG4.SetActive(false);
				BG5.SetActive(false);
			}
			
			if (scorePoint>50) {
				spawnTime = 0.28f;
				
				BG1.SetActive(false);
				BG2.SetActive(false);
				BG3.SetActive(false);
				BG4.SetActive(true);
				BG5.SetActive(false);
			}
			if (scorePoint>80) {
				spawnTime = 0.23f;
				
				BG1.SetActive(false);
				BG2.SetActive(false);
				BG3.SetActive(false);
				BG4.SetActive(false);
				BG5.SetActive(true);
			}
			yield return new WaitForSeconds (spawnTime);
		}

		Powerup2.SetActive(true);

		PauseBtn.SetActive (false);
		ResumeBtn.SetActive (false);

		nameDone = false;
		
		playerText.text = PlayerPrefs.GetString ("Player");
		
		// Equality means this run set or tied the high score, since HiScore is raised when lives
		// reach zero. The loop then polls every two seconds until Done sets nameDone.
		if (PlayerPrefs.GetInt("HiScore") == PlayerPrefs.GetInt("Score")){
			Placeholder.SetActive(true);
			YourNameText.SetActive(true);
			DoneButton.SetActive(true);
			while (nameDone == false){
				yield return new WaitForSeconds(2f);
			}
		}

		GOText.text =  ("Your Score: " + PlayerPrefs.GetInt ("Score") + 
		               "\nHigh Score: " + PlayerPrefs.GetInt ("HiScore"));
		playerText.text = PlayerPrefs.GetString ("Player");
		
		// This check runs after name entry, so the champion is the name just typed.
		if (PlayerPrefs.GetInt("Score") == PlayerPrefs.GetInt("HiScore")){
			PlayerPrefs.SetString("Champion", PlayerPrefs.GetString("Player"));
		}
		
		score.SetActive (false);
		hiscore.SetActive (false);
		panel.SetActive (true);
		gameOverText.SetActive (true);
		restartButton.SetActive (true);
		menuButton.SetActive (true);
	}
	
}
