using UnityEngine;

/// <summary>
/// Flashes the material's _TintColor alpha on each beat of the stage's music: twice defaultAlpha
/// on the beat, fading to defaultAlpha by the next.
/// </summary>
public class beatFlash : MonoBehaviour {
	protected Color color;
	protected float defaultAlpha;
	stageScript stage;
	patternScript pattern;

	protected void Start() {
		color = GetComponent<Renderer>().material.GetColor("_TintColor");
		stage = (stageScript)GameObject.Find("system").GetComponent("stageScript");
		pattern = (patternScript)GameObject.Find("stage").GetComponent("patternScript");
	}

	protected void Update() {
		// Scroll units are beats × 60 / base BPM.
		float beat = stage.getMusicTime() * pattern.getBpm() / 60;
		color.a = defaultAlpha * (2 - (beat - Mathf.Floor(beat)));
		GetComponent<Renderer>().material.SetColor("_TintColor", color);
	}
}
