/*
 * Runs the example host through scripted command lists and checks its captured console output.
 * Plays resets shared statics, starts the scene and hands the commands to Run. Run expands
 * shorthands and passes everything else to Program.Do, naming GameStateManager for a bare
 * capitalised word. Debug.Log lines from the engine and services reach the same writer as the
 * screens, so expected fragments can check ads, store and leaderboard calls alongside what is
 * shown.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// One class: its tests share static state and run in turn
public class GameTests {
	// Host commands, bare GameStateManager buttons, and play, lose, drop TAG, score N, approve, apple, state
	static void Run (string commands) {
		// Commands are split on comma and space, and a shorthand calls Run again on its own list,
		// so play and lose expand in place.
		foreach (string command in commands.Split (", ")) {
			string[] words = command.Split (' ');
			// drop retags only inactive tagged objects, the item templates, so clones spawned
			// afterwards carry the new tag while items already falling keep theirs. play therefore
			// makes later items NotFish, and lose sends the left catcher out to the river among
			// them.
			if (command == "play") Run ("ToInstructions, StartGame, drop NotFish");
			else if (command == "lose") Run ("drop NotFish, tap left, wait 4.5");
			else if (words[0] == "drop") Engine.objects.Where (o => !o.active && o.tag != "Untagged").ToList ().ForEach (o => o.tag = words[1]);
			else if (words[0] == "score") Scoring.scoreValue = int.Parse (words[1]);
			else if (command == "approve") ConfigurationBuilder.ApprovePurchasesForTests (true);
			else if (command == "apple") Application.platform = RuntimePlatform.IPhonePlayer;
			else if (command == "state") Console.WriteLine ($"{Application.targetFrameRate} fps, full screen {Screen.fullScreen}, items {Items (-1)} {Items (1)}, catchers {X<LeftPlayer> ().position.x} {X<RightPlayer> ().position.x}, fishers {X<LeftFisher> ().position} {X<RightFisher> ().localScale}");
			else Console.WriteLine (Program.Do (char.IsUpper (command[0]) && !command.Contains ('.') ? "GameStateManager." + command : command));
		}
	}

	/// <summary>
	/// Lane by sign of x, -1 left and 1 right; inactive templates and untagged scene objects are
	/// not counted, so only falling items are.
	/// </summary>
	static int Items (int lane) => Engine.objects.Count (o => o.activeInHierarchy && o.tag != "Untagged" && Math.Sign (o.transform.position.x) == lane);
	/// <summary>
	/// Transform of the first live T; indexing throws if none is live.
	/// </summary>
	static Transform X<T> () where T : Component => Engine.Live<T> ()[0].transform;

	// From the start, the output shows the parts in order; after a !part, never that
	[Theory]
	[InlineData ("state", "screen: Game Start\n60 fps, full screen False")]
	[InlineData ("ToInstructions, wait 0.22, StartGame, wait 0.17", "GameStart\nscreen: Game Start, Instructions\nscreen: Instructions\n|Panel\nscreen: Instructions, score 0\nscreen: score 0\n")]
	// Random's seed fixed: 4 items a lane fall in 3.5 s at the first pace, 9 at score 60's.
	[InlineData ("wait 2, state, play, wait 3.5, state, lose, wait 4, state", "items 0 0|items 4 4|Game Over|items 0 0")]
	[InlineData ("tap left, state, play, tap left, state, tap right, tap left, state", "catchers -2 2|catchers -0.703125 2|catchers -2 0.703125")]
	[InlineData ("play, drop Fish, tap left, tap right, wait 4.1", "screen: score 4\n")]
	[InlineData ("play, wait 4.25, score 3, lose, OnReset, drop Fish, score 2, wait 5, wait 2", "(score 3, best 3), Continue Button, Remove Ads Button\n|(score 2, best 3)|!reported")]
	[InlineData ("play, score 60, wait 3.5, state, lose, OnReset, state, wait 3.5, state", "items 9 9|items 0 0|score 0\n|items 3 4, catchers -2 2")]
	[InlineData ("play, score 4, lose, ResetScene, play, lose", "screen: Game Start\n|(score 0, best 4)")]
	[InlineData ("play, wait 0.2, back, lose, back, back", "score 0\nscreen: score 0\n|watched|!reported|screen: Game Start\nApplication.Quit")]
	[InlineData ("play, lose, ResetScene, play, lose, OnReset, lose", "score 0\nSocial|score 0\nSocial|InterstitialAd shown\nAds: InterstitialAd requested\nSocial")]
	[InlineData ("play, lose, ResetScene, play, score 5, lose, ShowRewardAdDialogue, HideRewardAdDialogue, ShowRewardedVideoOnClick, state, wait 0.22, lose, OnReset, lose",
		"Watch Ad, Continue Button, Remove Ads Button\nscreen: Game Over (score 5, best 5), Continue|shown\nGame Over plays GameOverExit\nAds: RewardBasedVideoAd requested\nscreen|items 0 0, catchers -2 2|score 5\n|best 5), Remove|Continue")]
	[InlineData ("ShowRewardedVideoOnClick, wait 2.02, play, lose, ShowRewardedVideoOnClick, ShowRewardedVideoOnClick", "Start, Ad Not Ready\nscreen: Game Start\n|VideoAd shown|Ad Not Ready")]
	[InlineData ("play, score 99, lose, OnReset, lose, ShowLeaderboard", "99 reported to best-score|99 reported|[best-score, 99]")]
	[InlineData ("StoreReviewOnClick", "OpenURL market://details?id=com.example.placeholder")]
	[InlineData ("play, Purchaser.BuyNonConsumable, lose, OnReset, lose, OnReset, lose", "OnPurchaseFailed|!banner hidden|Remove Ads Button\n|InterstitialAd shown|Remove Ads Button\n")]
	[InlineData ("play, approve, lose, Purchaser.BuyNonConsumable, ResetScene, play, lose, OnReset, lose", "Ads Button\n|hidden\nscreen: Game Over (score 0, best 0), Continue Button\n|!banner shown|!InterstitialAd shown|Continue Button\n")]
	[InlineData ("Purchaser.RestorePurchases, apple, Purchaser.RestorePurchases", "Android|started ...\nStore: restoring 0 purchases\nRestorePurchases continuing: True")]
	[InlineData ("state", "fishers Vector3 { x = -1.8389423, y = -2.7777777, z = 0 } Vector3 { x = 0.703125")]
	public void Plays (string commands, string parts) {
		// Statics outlive each test, so saved prefs, the random seed, menu and game-over flags,
		// score, platform and store approval are reset first; with inMenu true, taps before play
		// move no catcher.
		PlayerPrefs.DeleteAll ();
		UnityEngine.Random.InitState (1);
		(GameStateManager.inMenu, GameStateManager.gameOver, Scoring.scoreValue, Application.platform) = (true, false, 0, RuntimePlatform.Android);
		ConfigurationBuilder.ApprovePurchasesForTests (false);
		var log = new System.IO.StringWriter ();
		Console.SetOut (log);
		Console.WriteLine (Program.Start ());
		Run (commands);
		// at holds where the last fragment started; IndexOf searches from there, so fragments must
		// appear in order and may overlap the previous one's text.
		int at = 0;
		foreach (string part in parts.Split ('|')) {
			// A ! fragment is searched only from the last match onward, so it may still appear
			// earlier in the log.
			if (part[0] == '!') Assert.DoesNotContain (part[1..], log.ToString ()[at..]);
			else Assert.True ((at = log.ToString ().IndexOf (part, at)) >= 0, part + "\n" + log);
		}
	}
}
