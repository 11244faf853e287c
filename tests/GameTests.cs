/*
 * Drives the game's scripts through the example host's text commands and checks the scene,
 * PlayerPrefs and Text fields after each one. The constructor puts the engine back to level 0
 * before every test, and the helpers build on one another: StartGame enters level 3, Fall narrows
 * the spawner to one prefab and runs frames until a copy appears, and Catch touches each new item
 * to the Player. Lookups such as Game and Named search the scene again on every call, so after a
 * level load they find the rebuilt objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so all tests stand in this one class, which runs them one at a
// time, each from an empty scene, cleared PlayerPrefs and time running, through the example's host.
public class GameTests {
	/// <summary>
	/// The spawner's full item array, saved by StartGame before Fall replaces Game.items with a
	/// single prefab.
	/// </summary>
	static GameObject[] prefabs;

	public GameTests () {
		// Reset must come first: Start loads level 0, and Settle builds that level into the
		// emptied scene.
		Engine.Reset ();
		Program.Start ();
	}

	static MainGame Game => Program.Find<MainGame> ();
	static int Lives => PlayerPrefs.GetInt ("Lives");
	/// <summary>
	/// Prefabs are taken out of the scene when they are built, so only spawned copies are counted
	/// here.
	/// </summary>
	static GameObject[] Items => Engine.scene.Where (obj => obj.tag is "Good" or "Bad" or "Powerup").ToArray ();
	/// <summary>
	/// LastOrDefault, as in the host's touch command, so the newest object of a name wins, such as
	/// the latest Poof.
	/// </summary>
	static GameObject Named (string name) => Engine.scene.LastOrDefault (obj => obj.name == name);
	/// <summary>
	/// Keeps the order of the names given; every name must be in the scene, or Named returns null.
	/// </summary>
	static string Active (params string[] names) => string.Join (" ", names.Where (name => Named (name).activeSelf));

	static void StartGame () {
		// Without this flag the first StartGame loads level 5 instead of 3, as the menu test
		// shows.
		PlayerPrefs.SetInt ("FirstTimePlaying", 1);
		Program.Do ("click MainMenu.StartGame");
		prefabs = Game.items;
	}

	// Narrows the spawner to one of the example's prefabs (0 Good, 1 Bad, 2 Powerup) and waits for one more item.
	static void Fall (int kind) {
		Game.items = new [] { prefabs [kind] };
		// Runs one 0.02 s frame per command until the item count changes; after StartGame the
		// first item takes about 3 s, or 150 frames.
		for (var count = Items.Length; Items.Length == count;)
			Program.Do ("wait 0.02");
	}

	static void Catch (params int[] kinds) {
		foreach (var kind in kinds) {
			Fall (kind);
			// The host touches the first falling item in the scene, so this only hits the new item
			// if nothing earlier is left.
			Program.Do ("touch Player");
		}
	}

	[Fact]
	public void MenuStartsTheGameAfterTheFirstTimeAndLoadsItsLevels () {
		foreach (var (button, level) in new [] { ("HowTo", 1), ("Encyclopedia", 2), ("Options", 4), ("BackToMain", 0) }) {
			// Each click loads a level, and Settle builds it, so the next click finds a fresh
			// MainMenu.
			Program.Do ("click MainMenu." + button);
			Assert.Equal (level, Application.loadedLevel);
		}
		Assert.Equal ("quit", Program.Do ("click MainMenu.ExitGame"));
		// Cleared so that the next command is not reported as "quit" and its wait loop still runs.
		Engine.quit = false;
		Assert.Equal ("quit", Program.Do ("key Escape"));
		Engine.quit = false;

		// Kept from before the click, because the level load removes the old objects while their
		// audio can still be read.
		var menu = Program.Find<MainMenu> ();
		Program.Do ("click MainMenu.StartGame");
		Assert.True (menu.audio.isPlaying);
		Assert.Equal (5, Application.loadedLevel);
		Assert.Equal ("Anon", PlayerPrefs.GetString ("Champion"));
		PlayerPrefs.SetString ("Champion", "Ann");
		Program.Do ("click MainMenu.StartGame");
		Assert.Equal (3, Application.loadedLevel);
		Assert.NotNull (Game);
		Assert.Equal ("Ann", PlayerPrefs.GetString ("Champion"));
	}

	[Fact]
	public void BoardShowsTheHighScoreAndGoesBackToLevel4 () {
		PlayerPrefs.SetInt ("HiScore", 7);
		PlayerPrefs.SetString ("Champion", "Ann");
		Program.Do ("click MainMenu.Options");
		var board = Program.Find<Board> ();
		Assert.Equal ("High Score: 7\n By: Ann", board.boardText.text);
		Program.Do ("click Board.BackToMain");
		Assert.True (board.audio.isPlaying);
		Assert.Equal (4, Application.loadedLevel);
		// The left argument is read before the assignment, so this compares the old Board with the
		// new one and keeps the new one.
		Assert.NotSame (board, board = Program.Find<Board> ());
		Program.Do ("key Escape");
		Assert.Equal (4, Application.loadedLevel);
		Assert.NotSame (board, Program.Find<Board> ());
	}

	[Fact]
	public void ItemsFallAfterThreeSecondsWithinTheCameraAtTheSpawnersHeight () {
		StartGame ();
		Assert.True (Named ("BG1").activeSelf);
		Program.Do ("wait 2.9");
		Assert.Empty (Items);
		Program.Do ("wait 3");
		// Screen x 800 maps to (1600 - 800) * 5 / 480 ≈ 8.33, and with the prefab's half width of
		// 0.5 that gives about 7.83, inside the 7.84 bound.
		Assert.Equal (4, Items.Length);
		foreach (var item in Items) {
			Assert.InRange (item.transform.position.x, -7.84f, 7.84f);
			Assert.Equal (6, item.transform.position.y);
		}
	}

	[Fact]
	public void ScorePicksTheDelayAndBackground () {
		StartGame ();
		// Both rows with score 15 expect the delay set by the row before, so 15 alone does not
		// change it.
		foreach (var (score, delay, background) in new [] { (20, 0.5f, "BG2"), (15, 0.5f, "BG2"), (10, 0.8f, "BG1"), (15, 0.8f, "BG1"), (31, 0.3f, "BG3"), (51, 0.28f, "BG4"), (81, 0.23f, "BG5") }) {
			PlayerPrefs.SetInt ("Score", score);
			Program.Do ("wait 4");
			Assert.Equal (delay, Game.spawnTime);
			Assert.Equal (background, Active ("BG1", "BG2", "BG3", "BG4", "BG5"));
		}
	}

	[Fact]
	public void CatchingScoresAndCostsLives () {
		StartGame ();
		var score = Program.Find<Score> ();
		Assert.Equal ("Score:\n0 x 3 High Score: 0", score.scoreText.text + " " + score.liveText.text + " " + score.highScoreText.text);
		Catch (0);
		Assert.Equal ("Score:\n1", score.scoreText.text);
		Catch (1);
		// One more frame runs before the score and lives are read.
		Program.Do ("wait 0.02");
		Assert.Equal ("Score:\n0 x 2", score.scoreText.text + " " + score.liveText.text);
		Catch (2);
		Assert.Equal (3, Lives);
		Assert.Empty (Items);
	}

	[Fact]
	public void LivesStopAt5AndTheHighScoreIsSavedOnlyAtExactly0 () {
		StartGame ();
		PlayerPrefs.SetInt ("Lives", 5);
		Catch (2);
		Assert.Equal (5, Lives);
		PlayerPrefs.SetInt ("Lives", 2);
		Catch (0, 0, 0, 1);
		Assert.Equal (0, PlayerPrefs.GetInt ("HiScore"));
		Catch (0, 0, 1);
		Assert.Equal (1, PlayerPrefs.GetInt ("HiScore"));

		Program.Do ("click MainGame.RestartGame");
		PlayerPrefs.SetInt ("Lives", 1);
		Catch (0, 0);
		Fall (0);
		Program.Do ("tap");
		Assert.Equal (2, PlayerPrefs.GetInt ("HiScore"));
	}

	[Fact]
	public void TappingAGoodItemCostsALifeAndABadOneNothing () {
		StartGame ();
		Fall (0);
		Program.Do ("tap");
		Assert.Empty (Items);
		Assert.NotNull (Named ("Poof"));
		Assert.Equal (2, Lives);
		Fall (1);
		Program.Do ("tap");
		Assert.Empty (Items);
		Assert.NotNull (Named ("Poof"));
		Assert.Equal (2, Lives);

		// With the Sound tag, touching the logo plays the item's audio without removing it.
		Named ("logo").tag = "Sound";
		foreach (var kind in new [] { 0, 1 }) {
			Fall (kind);
			var item = Items [0];
			Program.Do ("touch logo");
			Assert.True (item.audio.isPlaying);
			Program.Do ("touch Player");
			Assert.DoesNotContain (item, Engine.scene);
		}
	}

	[Fact]
	public void PoofGroundAndPowerUp2RemoveWhatTouchesThem () {
		StartGame ();
		Fall (1);
		Fall (1);
		Program.Do ("tap");
		var poof = Named ("Poof");
		Program.Do ("touch Poof");
		Assert.Empty (Items);
		// 0.4 s is 20 frames, and the Poof is still in the scene; 0.2 s more, 30 frames in all,
		// removes it.
		Program.Do ("wait 0.4");
		Assert.True (poof.audio.isPlaying);
		Assert.Contains (poof, Engine.scene);
		Program.Do ("wait 0.2");
		Assert.DoesNotContain (poof, Engine.scene);

		Named ("Ground").tag = "Untagged"; // the item's own rule for a Destroyer stays out of it
		Fall (0);
		Program.Do ("touch Ground");
		Assert.Empty (Items);

		Program.Do ("click MainGame.powerup2");
		var shield = Named ("Powerup2");
		Assert.True (shield.activeSelf);
		Fall (0);
		Program.Do ("touch Powerup2");
		Assert.Empty (Items);
		// PowerUp2's time is 50 from BuildGame: 49 frames keep the shield, and the 50th frame, 1 s
		// in all, removes it.
		Program.Do ("wait 0.98");
		Assert.Contains (shield, Engine.scene);
		Program.Do ("wait 0.02");
		Assert.DoesNotContain (shield, Engine.scene);
	}

	[Fact]
	public void PauseStopsTimeSpawningAndTaps () {
		StartGame ();
		foreach (var kind in new [] { 0, 1 }) {
			Fall (kind);
			Program.Do ("click MainGame.pauseGame");
			Assert.Equal (0, Time.timeScale);
			Assert.Equal ("PauseTxt ResumeBtn exitGamebtn", Active ("PauseBtn", "PauseTxt", "ResumeBtn", "exitGamebtn"));
			// With timeScale 0, Frame adds no time, so the 250 frames here move no coroutine and
			// spawn nothing.
			Program.Do ("wait 5");
			Program.Do ("tap");
			Assert.Single (Items);
			Assert.Equal (3, Lives);
			Program.Do ("click MainGame.resumeGame");
			Assert.Equal (1, Time.timeScale);
			Assert.Equal ("PauseBtn", Active ("PauseBtn", "PauseTxt", "ResumeBtn", "exitGamebtn"));
			// Removes the paused item, so the next pass starts with no items and Assert.Single
			// still holds.
			Program.Do ("touch Ground");
		}
	}

	[Fact]
	public void ATieWithTheHighScoreAsksForTheNameUntilOneIsGiven () {
		PlayerPrefs.SetInt ("HiScore", 2);
		StartGame ();
		Catch (0, 0);
		PlayerPrefs.SetInt ("Lives", 1);
		Fall (0);
		Program.Do ("tap");
		Program.Do ("wait 1");
		Assert.Equal ("Powerup2 Placeholder DoneButton YourNameText", Active ("PauseBtn", "ResumeBtn", "Powerup2", "Placeholder", "DoneButton", "YourNameText"));
		Program.Do ("click MainGame.Done");
		Program.Do ("wait 3");
		Assert.True (Named ("error").activeSelf);
		// With no name typed, Done shows the error and leaves the game-over text empty.
		Assert.Equal ("", Game.GOText.text);
		Program.Do ("type Ann");
		Program.Do ("click MainGame.Done");
		Program.Do ("wait 2.1");
		Assert.Equal ("Your Score: 2\nHigh Score: 2", Game.GOText.text);
		Assert.Equal ("Ann", PlayerPrefs.GetString ("Champion"));
		Assert.Equal ("panel gameOverText restartButton menuButton", Active ("score", "hiscore", "panel", "gameOverText", "restartButton", "menuButton", "Placeholder", "DoneButton", "YourNameText", "error"));
	}

	[Fact]
	public void AGameOverBelowTheHighScoreAsksForNoName () {
		PlayerPrefs.SetInt ("HiScore", 9);
		PlayerPrefs.SetString ("Champion", "Old");
		StartGame ();
		PlayerPrefs.SetInt ("Lives", 1);
		Fall (0);
		Program.Do ("tap");
		Program.Do ("wait 1");
		Assert.Equal ("Your Score: 0\nHigh Score: 9", Game.GOText.text);
		Assert.False (Named ("Placeholder").activeSelf);
		Assert.Equal ("Old", PlayerPrefs.GetString ("Champion"));
	}

	[Fact]
	public void TheGameRestartsGoesBackToTheMenuAndQuits () {
		StartGame ();
		var game = Game;
		Program.Do ("click MainGame.RestartGame");
		Assert.True (game.audio.isPlaying);
		Assert.Equal (3, Application.loadedLevel);
		Assert.NotSame (game, game = Game);
		Program.Do ("click MainGame.pauseGame");
		Program.Do ("click MainGame.BackToMain");
		Assert.True (game.audio.isPlaying);
		Assert.Equal (0, Application.loadedLevel);
		// Leaving a paused game for the menu sets time running again.
		Assert.Equal (1, Time.timeScale);

		StartGame ();
		var restart = Program.Find<Restart> ();
		PlayerPrefs.SetInt ("Lives", 0);
		Program.Do ("click Restart.RestartGame");
		Assert.Equal (3, Application.loadedLevel);
		Assert.NotSame (restart, Program.Find<Restart> ());
		// Restarting with 0 lives starts the new game at 3.
		Assert.Equal (3, Lives);
		// Engine.quit stays set here; the next test's Reset clears it.
		Assert.Equal ("quit", Program.Do ("click MainGame.ExitGame"));
	}

	[Fact]
	public void MusicPlaysUnlessMuted () {
		var music = Named ("Music").audio;
		Assert.True (music.isPlaying);
		PlayerPrefs.SetInt ("Mute", 1);
		Program.Do ("wait 0.02");
		// A single frame's Update applies the Mute setting, which is read from PlayerPrefs.
		Assert.False (music.isPlaying);
		PlayerPrefs.SetInt ("Mute", 0);
		Program.Do ("wait 0.02");
		Assert.True (music.isPlaying);
	}
}
