/*
 * Keeps the score and lives in PlayerPrefs, where other scripts read them. Good items add
 * itemValue, bad items subtract twice that and cost a life, and powerups add a life up to five.
 * When lives hit zero, a higher score replaces HiScore. The text fields are refreshed from the
 * stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

	public Text scoreText;
	public Text highScoreText;
	public Text liveText;

	public int itemValue;
	public int score;
	public int saveScore;
	public int highScore;
	// Use this for initialization
	void Start () {
		// Start zeroes Score and sets Lives to 3, so each load of this scene begins a fresh run.
		PlayerPrefs.SetInt ("Score", 0);
		UpdateHighScore ();
		PlayerPrefs.SetInt ("Lives", 3);
		resetScore ();
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Bad") {
			// validateScore clamps the penalty at zero; for example, a score of 3 with itemValue 2
			// becomes 0, not -1.
			score -= itemValue * 2;
			PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives")-1);
			validateScore();
			saveScore = score;
			highScore = score;
			PlayerPrefs.SetInt ("Score", saveScore);
			UpdateScore();
			UpdateLive();

			if (PlayerPrefs.GetInt ("Lives") == 0) {
				if (PlayerPrefs.GetInt ("HiScore") < highScore) {
					PlayerPrefs.SetInt ("HiScore", highScore);			
				}
			}

		}

		// A powerup adds a life only while lives are below five, so lives never rise past 5 this
		// way.
		if (other.gameObject.tag == "Powerup" && PlayerPrefs.GetInt ("Lives") < 5) {
			PlayerPrefs.SetInt ("Lives", PlayerPrefs.GetInt ("Lives") + 1);
			UpdateLive();
		}

		if (other.gameObject.tag == "Good") {
			score += itemValue;
			validateScore();
			saveScore = score;
			highScore = score;
			PlayerPrefs.SetInt ("Score", saveScore);
			UpdateScore();
			
			if (PlayerPrefs.GetInt ("Lives") == 0) {
				if (PlayerPrefs.GetInt ("HiScore") < highScore) {
					PlayerPrefs.SetInt ("HiScore", highScore);			
				}
			}
		}
	}

	void validateScore() {
		if (score < 0)
			score = 0;	
		if (highScore < 0)
			highScore = 0;
	}

	void UpdateLive(){
	
		if (PlayerPrefs.GetInt ("Lives") == 0) {
			PlayerPrefs.SetInt ("Lives", 0);
		}
		if (PlayerPrefs.GetInt ("Lives") < 0) {
			PlayerPrefs.SetInt ("Lives", 0);
		}
		
		
		
		PlayerPrefs.SetInt ("Lives",PlayerPrefs.GetInt ("Lives"));
		liveText.text = "x " + PlayerPrefs.GetInt ("Lives");
	}

	void UpdateScore()
	{
		if (score < 0)
			score = 0;
		scoreText.text = "Score:\n"+PlayerPrefs.GetInt ("Score");
	}
	
	public void resetScore(){
		score = 0;
		UpdateScore ();
		
		highScore = PlayerPrefs.GetInt("HiScore");
		PlayerPrefs.SetInt("HiScore", highScore);
		UpdateHighScore ();
	}
	
	void UpdateHighScore(){
		if (highScore < 0)
			highScoreText.text = "High Score: 0";
		else
			highScoreText.text = "High Score: "+PlayerPrefs.GetInt("HiScore");
			
	}
	void Update() { 
		// The lives text is redrawn every frame, so changes made by other scripts, such as
		// clicking an item, appear here.
		PlayerPrefs.SetInt ("Lives",PlayerPrefs.GetInt ("Lives"));
		liveText.text = "x " + PlayerPrefs.GetInt ("Lives");
	}
}
