/*
 * Keeps the score and the best score as statics, loading the best at start and showing the score
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scoring : MonoBehaviour {
	public static int scoreValue;
	public static int highScoreValue;

	void Start () {
		highScoreValue = PlayerPrefs.GetInt ("HighScore", 0);
	}

	void Update () {
		GetComponent<Text> ().text = scoreValue.ToString ();
	}
}
