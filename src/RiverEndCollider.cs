/*
 * Destroys anything that reaches it, first raising OnFishHittingEdge when it is a fish arriving
 * during play.
 */
using System;
using UnityEngine;

public class RiverEndCollider : MonoBehaviour {
	public event Action OnFishHittingEdge;

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Fish" && !GameStateManager.gameOver && !GameStateManager.inMenu && OnFishHittingEdge != null) {
			OnFishHittingEdge ();
		}
		Destroy (other.gameObject);
	}
}
