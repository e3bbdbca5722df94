using UnityEngine;

public class LeftFisher : MonoBehaviour {

	// Horizontal and Vertical scaled game world units coordinate
	private float cameraHeight;
	private float cameraWidth;

	// Use this for initialization
	void Start () {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

		// Calculate orthographic height of camera
		cameraHeight = Camera.main.orthographicSize * 2;
		cameraWidth = Camera.main.aspect * cameraHeight;

		// Initialize points
		transform.position = new Vector3 (-cameraWidth / 4 - cameraWidth / 13, -cameraHeight / 2 + (cameraHeight / 4.5f), transform.position.z);

		// Rescale fisher to scale with camera
		Vector2 fisherSize = spriteRenderer.sprite.bounds.size;
		Vector2 fisherScale = transform.localScale;
		// This multiplies the current scale, so it must run only once (width 5 gives ×0.625).
		fisherScale *= cameraWidth / 8;
		transform.localScale = fisherScale;
	}
	
	// Update is called once per frame
	void Update () {

	}

}
