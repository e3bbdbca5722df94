// The example host: it builds the scene, runs frames and passes on the player's input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Prints the first screen, then runs each console line through Do and prints its result until
	/// input ends or Application.Quit sets the quit flag.
	/// </summary>
	public static void Main () {
		Console.WriteLine (Start ());
		string command;
		while (!Application.quit && (command = Console.ReadLine ()) != null) Console.WriteLine (Do (command));
	}

	public static string Start () {
		// Reload destroys every object and then calls build, so each later reload, including one
		// through SceneManager.LoadScene, rebuilds this same scene.
		Engine.build = BuildScene;
		Engine.Reload ();
		return Show ();
	}

	public static void BuildScene () {
		Add<Camera> ();
		GameStateManager manager = Add<GameStateManager> ();
		manager.gameStartPanel = Panel ("Game Start", true);
		manager.instructionsPanel = Panel ("Instructions");
		manager.gameOverPanel = Panel ("Game Over");
		manager.WatchAdPanel = Panel ("Watch Ad");
		manager.AdNotReadyPanel = Panel ("Ad Not Ready");
		// Parented to the Game Over panel, so it only counts as live, and only shows in Show,
		// while that panel is active.
		manager.continueButton = Panel ("Continue Button", false, manager.gameOverPanel);
		Panel ("Remove Ads Button", true, manager.gameOverPanel);
		(manager.scoreText, manager.highScoreText, manager.inGameScoreText) = (Add<Text> (), Add<Text> (), Add<Text> ());
		manager.inGameScoreText.text = "0";
		manager.inGameScoreText.gameObject.AddComponent<Scoring> ();
		Add<LeftPlayer> (-2, -3).gameObject.AddComponent<BoxCollider2D> ();
		Add<RightPlayer> (2, -3).gameObject.AddComponent<BoxCollider2D> ();
		Add<LeftFisher> ().gameObject.AddComponent<SpriteRenderer> ();
		Add<RightFisher> ().gameObject.AddComponent<SpriteRenderer> ();
		LeftSpawner left = Add<LeftSpawner> ();
		RightSpawner right = Add<RightSpawner> ();
		(left.fishPrefab, left.notFishPrefab) = (right.fishPrefab, right.notFishPrefab) = (Item ("Fish"), Item ("NotFish"));
		Add<RiverEndCollider> (0, -6).gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (10, 1);
		Add<Purchaser> ();
		AdmobManager ads = Add<AdmobManager> ();
		(ads.bannerId, ads.interstitialId, ads.rewardBasedVideoId) = ("banner", "interstitial", "video");
		Add<GameCenterManager> ().leaderboardId = "best-score";
	}

	static GameObject Panel (string name, bool shown = false, GameObject parent = null) {
		// A panel is whatever object carries an Animator, which is how Show finds the panels to
		// list.
		GameObject panel = Add<Animator> ().gameObject;
		(panel.name, panel.active, panel.transform.parent) = (name, shown, parent?.transform);
		return panel;
	}

	static T Add<T> (float x = 0, float y = 0) where T : Component, new () {
		GameObject o = new (typeof (T).Name);
		o.transform.position = new Vector3 (x, y, 0);
		return o.AddComponent<T> ();
	}

	static GameObject Item (string tag) {
		GameObject item = new (tag) { tag = tag, active = false };
		item.AddComponent<BoxCollider2D> ().size = new Vector2 (0.5f, 0.5f);
		item.AddComponent<Rigidbody2D> ().velocity = new Vector2 (0, -3);
		return item;
	}

	public static string Do (string command) {
		string[] words = command.Split ('.');
		MonoBehaviour target = Engine.Live<MonoBehaviour> ().Find (b => b.GetType ().Name == words[0]);
		if (command.StartsWith ("wait ") && float.TryParse (command[5..], out float seconds)) {
			// Sixty frames a second, rounded: wait 0.22 runs 13 frames.
			for (int i = 0; i < Math.Round (seconds * 60); i++) Engine.Step ();
		} else if (command is "tap left" or "tap right" or "back") {
			// Taps hit x 1 or 1079 of the 1080-wide screen and last one frame, since Step clears
			// the button and key at its end.
			Input.mousePosition = new (command == "tap left" ? 1 : Screen.width - 1, 0, 0);
			Input.mouseDown = command != "back";
			Input.keyUp = command == "back" ? KeyCode.Escape : null;
			Engine.Step ();
		} else if (target?.GetType ().GetMethod (words[^1]) is { } method) {
			// Called with no arguments, so only parameterless public methods can be reached this
			// way.
			method.Invoke (target, null);
		} else {
			return "commands: wait S, tap left, tap right, back, Type.Method";
		}
		return Show ();
	}

	public static string Show () {
		GameStateManager manager = Engine.Live<GameStateManager> ()[0];
		// Lists every live Animator panel by name, spelling out the game-over panel with its score
		// and best texts.
		var shown = Engine.Live<Animator> ().Select (a => a.gameObject == manager.gameOverPanel ? $"Game Over (score {manager.scoreText.text}, best {manager.highScoreText.text})" : a.gameObject.name);
		// The in-game score is appended only while its Text is enabled.
		return "screen: " + string.Join (", ", manager.inGameScoreText.enabled ? shown.Append ("score " + manager.inGameScoreText.text) : shown);
	}
}
