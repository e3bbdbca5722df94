/*
 * Signs the local user in at start and forwards scores and leaderboard display to Social, ignoring
 * the result of both calls.
 */
using UnityEngine;

public class GameCenterManager : MonoBehaviour {
	public static GameCenterManager instance;
	public string leaderboardId;

	void Awake () {
		instance = this;
	}

	void Start () {
		Social.localUser.Authenticate (success => { });
	}

	public void PostScoreOnLeaderBoard (int score) {
		Social.ReportScore (score, leaderboardId, success => { });
	}

	public void OpenLeaderBoard () {
		Social.ShowLeaderboardUI ();
	}
}
