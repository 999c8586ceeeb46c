using UnityEngine;

/// <summary>
/// Draws a number with one sprite per digit, each showing a column of a sheet of ten digits. The
/// score always shows; the combo shows for duration after its judge, and hides at 0.
/// </summary>
public class numberScript : MonoBehaviour {
	public float duration = 1.0f;
	/// <summary>
	/// The digit sprites, ones first.
	/// </summary>
	public Renderer[] digits;

	int number;
	float startTime;
	bool pg;
	bool visible;
	bool combo;

	public void showScore(int score) {
		number = score;
		visible = true;
		combo = false;
	}

	public void showCombo(int combo, float startTime, bool pg) {
		showCombo(combo, startTime, pg, combo > 0);
	}

	public void showCombo(int combo, float startTime, bool pg, bool visible) {
		number = combo;
		this.startTime = startTime;
		this.pg = pg;
		this.visible = visible;
		this.combo = true;
	}

	void Update() {
		bool shown = visible && !(combo && Time.time - startTime > duration);
		// After a PGREAT the digits flash through 3 texture rows at 30 fps, as the judge does.
		int row = pg ? (int)(Time.time * 30) % 3 : 0;
		int rest = number;
		for (int i = 0; i < digits.Length; i++) {
			// Leading zeros stay hidden; the ones digit always shows.
			digits[i].enabled = shown && (i == 0 || rest > 0);
			digits[i].material.mainTextureOffset = new Vector2(rest % 10 * 0.1f, 0.3333f * row);
			rest /= 10;
		}
	}
}
