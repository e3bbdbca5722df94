/*
 * Toggles the left catcher between its bank and the river on taps in the left screen half during
 * play, scores and destroys a touched fish, and raises OnLeftPlayerDeath on a touched NotFish.
 */
using System;
using UnityEngine;

public class LeftPlayer : MonoBehaviour {
	public event Action OnLeftPlayerDeath;
	private Vector3 bankPosition;

	void Start () {
		bankPosition = transform.position;
	}

	void Update () {
		if (Input.GetMouseButtonDown (0) && Input.mousePosition.x < Screen.width / 2 && !GameStateManager.inMenu && !GameStateManager.gameOver) {
			// River x with a 9:16 camera of size 5: -0.5625 * 5 / 4 = -0.703125.
			transform.position = transform.position == bankPosition ? new Vector3 (-Camera.main.aspect * Camera.main.orthographicSize / 4, bankPosition.y, bankPosition.z) : bankPosition;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (GameStateManager.gameOver) {
			return;
		}
		if (other.gameObject.tag == "Fish") {
			Scoring.scoreValue += 1;
			Destroy (other.gameObject);
		} else if (other.gameObject.tag == "NotFish" && OnLeftPlayerDeath != null) {
			OnLeftPlayerDeath ();
		}
	}

	public void OnReset () {
		transform.position = bankPosition;
	}
}
