// The host's part for the scripts in src/, which Unity does in the game, and no more: on the
// engine stand-in in stubs/UnityEngine it builds in code the objects that each level's scripts
// need (scenes are not written), runs frames, and turns lines of input into the player's actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	const float FrameTime = 0.02f;
	static readonly string[] fallingTags = { "Good", "Bad", "Powerup" };

	public static void Main () {
		Console.WriteLine (Start ());
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Console.WriteLine (Do (line));
	}

	/// <summary>Loads level 0, as the game starts.</summary>
	public static string Start () {
		Application.LoadLevel (0);
		Settle ();
		return Show ();
	}

	/// <summary>Follows one line of input and tells what the game shows after it.</summary>
	public static string Do (string line) {
		var words = line.Trim ().Split (' ', 2);
		var arg = words.Length > 1 ? words [1] : "";
		var item = Engine.scene.FirstOrDefault (obj => fallingTags.Contains (obj.tag));
		var done = true;
		switch (words [0]) {
		case "click":
			done = Click (arg);
			break;
		case "key":
			done = arg == "Escape";
			if (done)
				Engine.Frame (FrameTime, KeyCode.Escape);
			break;
		case "wait":
			done = float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0;
			for (var frames = done ? Math.Round (seconds / FrameTime) : 0; frames > 0 && !Engine.quit; frames--) {
				Engine.Frame (FrameTime);
				Settle ();
			}
			break;
		case "type":
			var game = Find<MainGame> ();
			done = game != null;
			if (done)
				game.NameText.text = arg;
			break;
		case "touch":
			var target = Engine.scene.LastOrDefault (obj => obj.name == arg);
			done = item != null && target != null;
			if (done)
				Engine.Touch (item, target);
			break;
		case "tap":
			done = item != null;
			if (done)
				Engine.Tap (item);
			break;
		default:
			done = false;
			break;
		}
		if (!done)
			return "can't follow: " + line;
		Settle ();
		return Engine.quit ? "quit" : Show ();
	}

	/// <summary>A button: calls that public method of the level's script of that type.</summary>
	static bool Click (string button) {
		var names = button.Split ('.');
		var script = names.Length == 2 ? Scripts.FirstOrDefault (c => c.GetType ().Name == names [0]) : null;
		var method = script?.GetType ().GetMethod (names [1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
		method?.Invoke (script, null);
		return method != null;
	}

	/// <summary>Every script in the scene.</summary>
	static IEnumerable<Component> Scripts => Engine.scene.SelectMany (obj => obj.components);

	public static T Find<T> () where T : Component {
		return Scripts.OfType<T> ().FirstOrDefault ();
	}

	/// <summary>Ends the call; after a level load, builds the level and runs its first frame.</summary>
	static void Settle () {
		Engine.End ();
		while (Engine.loadPending) {
			Engine.loadPending = false;
			Build (Application.loadedLevel);
			Engine.Frame (0);
		}
	}

	/// <summary>The level, every Text that is not empty, and the names of the active objects.</summary>
	static string Show () {
		var texts = Scripts.OfType<Text> ().Where (t => t.text != "").Select (t => t.text.Replace ("\n", " / "));
		var shown = Engine.scene.Where (obj => obj.activeSelf).Select (obj => obj.name);
		return string.Join (" | ", texts.Prepend ("level " + Application.loadedLevel).Append (string.Join (" ", shown)));
	}

	static void Build (int level) {
		if (level == 3)
			BuildGame ();
		else
			Add<MainMenu> ("Menu");
		if (level == 4)
			Add<Board> ("Board");
		Add<SoundManager> ("Music");
	}

	static void BuildGame () {
		Camera.main = new GameObject ("Camera").AddComponent<Camera> ();
		var poof = Prefab ("Poof", "Untagged");
		poof.AddComponent<PoofAttribute> ();
		var good = Prefab ("Good", "Good");
		good.AddComponent<DestroyOnClick> ().explosion = poof;
		var bad = Prefab ("Bad", "Bad");
		bad.AddComponent<Explosion> ().explosion = poof;
		var powerup = Prefab ("Powerup", "Powerup");
		powerup.AddComponent<Explosion> ().explosion = poof;

		var game = Add<MainGame> ("Spawner");
		game.transform.position = new Vector3 (0, 6, 0);
		game.items = new [] { good, bad, powerup };
		foreach (var field in typeof (MainGame).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where (f => f.FieldType == typeof (GameObject))) {
			var part = new GameObject (field.Name);
			part.SetActive (field.Name == "PauseBtn" || field.Name == "score" || field.Name == "hiscore");
			field.SetValue (game, part);
		}
		game.Powerup2.AddComponent<PowerUp2> ().time = 50;

		var player = Add<Score> ("Player");
		player.gameObject.tag = "Destroyer";
		player.itemValue = 1;
		new GameObject ("Ground") { tag = "Destroyer" }.AddComponent<DestroyOnContact> ();
		Add<Restart> ("Restart");
	}

	/// <summary>An object of that name with the script, each of the script's Text fields a Text of its own.</summary>
	static T Add<T> (string name) where T : Component, new () {
		var script = new GameObject (name).AddComponent<T> ();
		foreach (var field in typeof (T).GetFields ().Where (f => f.FieldType == typeof (Text)))
			field.SetValue (script, script.gameObject.AddComponent<Text> ());
		return script;
	}

	/// <summary>An object that is only ever instantiated: it stays out of the scene.</summary>
	static GameObject Prefab (string name, string tag) {
		var prefab = new GameObject (name) { tag = tag };
		Engine.scene.Remove (prefab);
		prefab.renderer.bounds.extents.x = 0.5f;
		return prefab;
	}
}
