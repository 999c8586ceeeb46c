/*
 * Fits the camera's viewport to 16:9 every frame, letterboxing or pillarboxing, and publishes the
 * viewport ratio and margins as statics for touch mapping.
 */
using UnityEngine;

public class cameraScale : MonoBehaviour {
	static public float offsetX, offsetY;
	static public float ratio = 1.0f;

	void Start() {
		GetComponent<Camera>().transparencySortMode = TransparencySortMode.Perspective;
	}
	void Update() {
		float realRatio = 1.0f * Screen.width / Screen.height;
		// A 4:3 screen gives ratio 0.75, so offsetY is 0.125.
		ratio = realRatio / (16.0f / 9.0f);
		if (ratio <= 1) {
			offsetX = 0;
			offsetY = (1 - ratio) / 2;
			GetComponent<Camera>().rect = new Rect(0, offsetY, 1, ratio);
		} else {
			offsetX = (1 - 1 / ratio) / 2;
			offsetY = 0;
			GetComponent<Camera>().rect = new Rect(offsetX, 0, 1 / ratio, 1);
		}
	}
}
