/*
 * Judges note timing and keeps the combo, score, combo breaks and fast/slow counts. hit maps dt to
 * a judgement from 3 down to 0 and updates the combo, score, gauge and fast/slow display along
 * that path, while poor is called directly. show flashes the matching judgement texture, which
 * Update animates and then hides after duration.
 */
using UnityEngine;

public class judgeEffect : MonoBehaviour {
	const float timePGreat = 0.04f;
	const float timeGreat = 0.1f;
	const float timeGood = 0.2f;

	public float duration = 1.0f;
	public numberScript comboNumberScript;
	public numberScript scoreNumberScript;
	public gaugeEffect gaugeEffectScript;
	public fastSlowScript fastSlowScript;
	public gradeScript _gradeScript;
	public int getResultScore() {
		return nowScore;
	}
	public int getCB() {
		return nowCB;
	}
	public int getFast() {
		return nowFast;
	}
	public int getSlow() {
		return nowSlow;
	}

	float startTime;
	int lastShown = -1;
	Vector2 offset;
	int nowCombo;
	int nowScore;
	int nowFast;
	int nowSlow;
	bool nowFullCombo;
	int nowCB;
	bool pg;

	public int hit(float dt) {
		// The windows are ±0.04, ±0.1 and ±0.2: dt -0.07 counts as slow and returns 2, and PGREAT
		// skips the fast/slow count.
		if (-timePGreat <= dt && dt <= timePGreat) {
			fastSlowScript.flag = fastSlowScript.Flag.NULL;
			pgreat();
			return 3;
		}
		checkFastSlow(dt);
		if (-timeGreat <= dt && dt <= timeGreat) {
			great();
			return 2;
		}
		if (-timeGood <= dt && dt <= timeGood) {
			good();
			return 1;
		}
		bad();
		return 0;
	}

	void checkFastSlow(float dt) {
		if (dt > 0) {
			nowFast++;
		} else {
			nowSlow++;
		}
		fastSlowScript.show(dt);
	}

	void pgreat() {
		show(3);
		addCombo();
		// PGREAT scores 2 and GREAT scores 1; GOOD adds no score.
		addScore(2);
		gaugeEffectScript.great();
	}

	public void show(int judge) {
		lastShown = judge;
		startTime = Time.time;
		// The texture has five columns 0.2 wide, picked by judge: 3 gives the first column, and -1
		// gives 0.8, the poor column.
		offset.x = 0.2f * (3 - judge) + 0.002f;
		pg = judge == 3;
		if (judge > 0) {
			// Misses skip this call and leave the combo display to removeCombo.
			comboNumberScript.showCombo(nowCombo, startTime, pg, true);
		}
	}
	public void show() {
		// Assigning the flag to itself reruns its setter, which re-shows the marker with a fresh
		// timer.
		fastSlowScript.flag = fastSlowScript.flag;//evil
		show(lastShown);
	}

	void great() {
		show(2);
		addCombo();
		addScore(1);
		gaugeEffectScript.great();
	}
	void good() {
		show(1);
		addCombo();
		gaugeEffectScript.good();
	}
	public void bad() {
		show(0);
		removeCombo();
		gaugeEffectScript.bad();
	}
	public void poor() {
		fastSlowScript.flag = fastSlowScript.Flag.NULL;
		show(-1);
		removeCombo();
		gaugeEffectScript.poor();
	}
	void addCombo() {
		addCombo(1);
	}
	void addCombo(int add) {
		nowCombo += add;
		comboNumberScript.showCombo(nowCombo, startTime, pg);
	}
	void addScore(int score) {
		nowScore += score;
		scoreNumberScript.showScore(nowScore);
		_gradeScript.setScore(nowScore);
	}
	void removeCombo() {
		nowCombo = 0;
		nowCB++;
		// Only Start sets the full-combo flag, and any bad or poor clears it for good.
		nowFullCombo = false;
		comboNumberScript.showCombo(nowCombo, startTime, pg);
	}

	void Start() {
		// Starting two durations back keeps the judgement hidden until the first show.
		startTime = -duration * 2.0f;
		offset = new Vector2();
		nowFast = 0;
		nowSlow = 0;
		nowCombo = 0;
		nowFullCombo = true;
		nowScore = 0;
		nowCB = 0;
		pg = false;
	}

	void Update() {
		if (Time.time - startTime > duration) {
			GetComponent<Renderer>().enabled = false;
			return;
		}
		GetComponent<Renderer>().enabled = true;
		int showNum = 0;
		if (pg) {
			// Frames switch 30 times a second, cycling through three rows for PGREAT and two
			// otherwise.
			showNum = (int)(Time.time * 30) % 3;
		} else {
			showNum = (int)(Time.time * 30) % 2;
		}
		offset.y = 0.3333f * showNum + 0.002f;
		GetComponent<Renderer>().material.mainTextureOffset = offset;
	}

	public bool isFullCombo() {
		return nowFullCombo;
	}
}
