/*
 * While a game runs and no menu is open, drops a random fish or non-fish clone just above the top
 * edge into the right lane at random intervals, remembering every clone it makes. OnReset and
 * OnContinue destroy those clones. Only OnReset also restores the starting interval range, which
 * otherwise narrows as Scoring.scoreValue rises.
 */
using UnityEngine;
using System.Collections.Generic;

public class RightSpawner : MonoBehaviour {
	public GameObject fishPrefab;
	public GameObject notFishPrefab;
	private float nextSpawnTime;
	Vector2 secondsBetweenSpawnsMinMax = new Vector2 (0.7f, 1.4f);

	private List<GameObject> newBlocks;

	Vector2 screenHalfSizeWorldUnits;

	void Start() {
		screenHalfSizeWorldUnits = new Vector2(Camera.main.aspect * Camera.main.orthographicSize, Camera.main.orthographicSize);
		newBlocks = new List<GameObject> ();
	}

	void Update () {
		// nextSpawnTime starts at 0, so the first running frame spawns at once.
		if (Time.time > nextSpawnTime	&& GameStateManager.gameOver == false 
										&& GameStateManager.inMenu == false) {
			
			// Later checks overwrite earlier ones, so the highest threshold reached wins: a score
			// of 35 gives 0.4 to 1.1 seconds.
			if (Scoring.scoreValue >= 10) {
				secondsBetweenSpawnsMinMax = new Vector2 (0.5f, 1.3f);
			}
			if (Scoring.scoreValue >= 20) {
				secondsBetweenSpawnsMinMax = new Vector2 (0.45f, 1.2f);
			}
			if (Scoring.scoreValue >= 30) {
				secondsBetweenSpawnsMinMax = new Vector2 (0.4f, 1.1f);
			}
			if (Scoring.scoreValue >= 40) {
				secondsBetweenSpawnsMinMax = new Vector2 (0.35f, 0.9f);
			}
			if (Scoring.scoreValue >= 50) {
				secondsBetweenSpawnsMinMax = new Vector2 (0.25f, 0.8f);
			}
			if (Scoring.scoreValue >= 60) {
				secondsBetweenSpawnsMinMax = new Vector2 (0.25f, 0.6f);
			}

			float secondsBetweenSpawns = Random.Range (secondsBetweenSpawnsMinMax.x, secondsBetweenSpawnsMinMax.y);
			nextSpawnTime = Time.time + secondsBetweenSpawns;

			// With a 9:16 camera of size 5, x = 2.8125 / 4 = 0.703125, the right catcher's river
			// x.
			Vector2 spawnPosition = new Vector2(screenHalfSizeWorldUnits.x / 4, screenHalfSizeWorldUnits.y + 1);
			GameObject newBlock = Instantiate(RandomPrefab(), spawnPosition, Quaternion.identity);
			newBlocks.Add (newBlock);
		}
	}

	GameObject RandomPrefab() {
		if (Random.Range (0, 2) == 0) {
			return fishPrefab;
		} else {
			return notFishPrefab;
		}
	}

	public void OnReset() {
		foreach (GameObject currentBlock in newBlocks) {
			Destroy (currentBlock);
		}
		secondsBetweenSpawnsMinMax = new Vector2 (0.7f, 1.4f);
	}

	public void OnContinue() {
		foreach (GameObject currentBlock in newBlocks) {
			Destroy (currentBlock);
		}
	}
}
