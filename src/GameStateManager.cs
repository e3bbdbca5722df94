/*
 * Runs the menu, game-over and continue flow. Start subscribes OnGameOver to both players' death
 * events and to the river-edge fish event, and the static inMenu and gameOver flags it sets are
 * what LeftSpawner checks before spawning. OnGameOver counts the play, may show an interstitial,
 * saves a new high score, posts it to the leaderboard and shows the game-over panel. From that
 * panel, OnReset starts a fresh run by clearing spawned blocks and resetting spawners and players.
 * OnContinue does the same without zeroing the score. Panels leave through coroutines that play an
 * exit animation, wait, then deactivate the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Rendering;


public class GameStateManager : MonoBehaviour {
	public GameObject gameOverPanel;
	public GameObject gameStartPanel;
	public GameObject instructionsPanel;
	public GameObject continueButton;
	public GameObject WatchAdPanel;
	public GameObject AdNotReadyPanel;
	/// <summary>
	/// Static so other scripts can read it without a reference. It starts true so the start menu
	/// stays up until StartGame runs, and ResetScene sets it back because static fields outlive a
	/// scene reload.
	/// </summary>
	public static bool inMenu = true;
	public static bool gameOver;

	// Score accounting
	public Text scoreText;
	public Text highScoreText;
	public Text inGameScoreText;

	// Ads
	public static int timesPlayed;
	/// <summary>
	/// OnContinue sets this and OnReset clears it, so a run can be continued only once: OnGameOver
	/// hides the continue button while it is true.
	/// </summary>
	bool rewardVideosWatched;


	void Awake() {
		Application.targetFrameRate = 60; // Set target FPS to 60.
		Screen.fullScreen = false;				
	}

	// Use this for initialization
	void Start () {
		FindObjectOfType<LeftPlayer> ().OnLeftPlayerDeath += OnGameOver;
		FindObjectOfType<RightPlayer> ().OnRightPlayerDeath += OnGameOver;
		FindObjectOfType<RiverEndCollider> ().OnFishHittingEdge += OnGameOver;
		inGameScoreText.enabled = false;
		// The play count is read from PlayerPrefs, so the every-third-game interstitial cadence
		// carries across sessions.
		timesPlayed = PlayerPrefs.GetInt("TimesPlayed", 0);
	}
	
	void Update() {
		// Detect Android back button press.
		if (Application.platform == RuntimePlatform.Android) {
			// Return to start screen.
			if (Input.GetKeyUp(KeyCode.Escape) && gameOver == true) {
				ResetScene ();
			} 	
			// Close the app.
			else if (Input.GetKeyUp(KeyCode.Escape) && inMenu == true) {
				Application.Quit();
			}
		}
	}


	public void OnGameOver() {
		timesPlayed += 1;
		PlayerPrefs.SetInt ("TimesPlayed", timesPlayed);

		// With a saved count of 5, this game makes it 6, and 6 % 3 is 0, so an interstitial shows
		// unless the ads-removed flag is "Yes".
		if (timesPlayed % 3 == 0 && Purchaser.adsRemoved == "No") {
			AdmobManager.instance.ShowInterstitial ();
		}
		gameOver = true;
		// Only a strictly higher score replaces the stored high score; a tie leaves it unchanged.
		if (Scoring.scoreValue > Scoring.highScoreValue) {
			PlayerPrefs.SetInt ("HighScore", Scoring.scoreValue);
			Scoring.highScoreValue = Scoring.scoreValue;
		}
		GameCenterManager.instance.PostScoreOnLeaderBoard (Scoring.highScoreValue);
		gameOverPanel.SetActive (true);
		if (Purchaser.adsRemoved == "Yes") {
			GameObject remAdsBtn = GameObject.Find ("Remove Ads Button");
			if (remAdsBtn != null) {
				remAdsBtn.SetActive (false);
			}
		}
		scoreText.text = Scoring.scoreValue.ToString ();
		highScoreText.text = Scoring.highScoreValue.ToString ();
		inGameScoreText.enabled = false;
		continueButton.SetActive (true);
		print ("reward video watched: " + rewardVideosWatched);
		if (rewardVideosWatched == true) {
			continueButton.SetActive (false);
		}
	}

	// Resets game
	public void OnReset() {
		StartCoroutine (GameOverPanelExit (0.2f));
		Scoring.scoreValue = 0;
		FindObjectOfType<LeftSpawner> ().OnReset ();
		FindObjectOfType<RightSpawner> ().OnReset ();
		FindObjectOfType<LeftPlayer> ().OnReset ();
		FindObjectOfType<RightPlayer> ().OnReset ();
		inGameScoreText.enabled = true;
		gameOver = false;
		rewardVideosWatched = false;
	}

	public void StartGame() {
		inMenu = false;
		StartCoroutine (InstructionPanelExit(0.15f));
		inGameScoreText.enabled = true;
	}

	public void ToInstructions() {
		StartCoroutine (StartPanelTransition(0.2f));
		instructionsPanel.SetActive (true);
	}

	IEnumerator StartPanelTransition(float waitTime) {
		gameStartPanel.gameObject.GetComponent<Animator>().Play("GameStart");
		yield return new WaitForSeconds(waitTime);
		gameStartPanel.SetActive (false);
	}	

	IEnumerator GameOverPanelExit(float waitTime) {
		gameOverPanel.gameObject.GetComponent<Animator>().Play("GameOverExit");
		yield return new WaitForSeconds(waitTime);
		gameOverPanel.SetActive (false);
	}

	IEnumerator InstructionPanelExit(float waitTime) {
		instructionsPanel.gameObject.GetComponent<Animator>().Play("InstructionPanel");
		yield return new WaitForSeconds(waitTime);
		instructionsPanel.SetActive (false);
	}

	public void ResetScene(){
		StartCoroutine (GameOverPanelExit(0.2f));
		Scoring.scoreValue = 0;
		gameOver = false;
		inMenu = true;
		// Reloading the active scene rebuilds its objects, but static fields persist, which is why
		// the score and flags are reset first.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	public void StoreReviewOnClick(){
		Application.OpenURL ("market://details?id=" + Application.identifier);
	}

	public void ShowLeaderboard(){
		GameCenterManager.instance.OpenLeaderBoard ();
	}

	public void OnContinue() {
		StartCoroutine (GameOverPanelExit (0.2f));
		FindObjectOfType<LeftSpawner> ().OnContinue ();
		FindObjectOfType<RightSpawner> ().OnContinue ();
		FindObjectOfType<LeftPlayer> ().OnReset ();
		FindObjectOfType<RightPlayer> ().OnReset ();
		inGameScoreText.enabled = true;
		gameOver = false;
		rewardVideosWatched = true;
	}

	public void ShowRewardedVideoOnClick() {
		if (!AdmobManager.instance.rewardBasedVideo.IsLoaded()) {
			// When no rewarded video is loaded, the not-ready panel shows for two seconds instead;
			// the offer panel closes in both cases.
			StartCoroutine (ShowAdNotReadyPanel (2f));
		}
		else {
			AdmobManager.instance.ShowRewardBasedVideo ();
		}
		WatchAdPanel.SetActive (false);
	}

	public void ShowRewardAdDialogue() {
		WatchAdPanel.SetActive (true);
	}

	public void HideRewardAdDialogue() {
		WatchAdPanel.SetActive (false);
	}

	IEnumerator ShowAdNotReadyPanel(float waitTime) {
		AdNotReadyPanel.SetActive (true);
		yield return new WaitForSeconds(waitTime);
		AdNotReadyPanel.SetActive (false);
	}
}
