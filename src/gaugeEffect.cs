/*
 * Keeps the life gauges as statics and moves and tints a gauge bar from them. Judgements call
 * great, good, bad or poor, which adjust the normal, hard, ex-hard and today gauges by fixed
 * amounts. Update then shows the normal gauge; in EX mode it shows the today gauge in a course and
 * the ex-hard gauge otherwise.
 */
using UnityEngine;

public class gaugeEffect : beatFlash {
	public Material blue;
	public Material red;
	public Material yellow;

	public static float gauge;
	public static float hardGauge;
	public static float exHardGauge;
	public static float todayGauge;

	Vector3 position;

	bool nowRed;

	void Start () {
		base.Start();
		position = transform.localPosition;
		gauge = 0;
		hardGauge = 0;
		exHardGauge = 0;
		// The normal gauge starts at 22 and the hard gauges start full; todayGauge is not reset
		// here, so it carries over.
		addGauge(22);
		addHardGauge(100);
		addExHardGauge(100);
		addTodayGauge(0);
		nowRed = false;
	}

	public void great() {
		addGauge(2 * a());
		addHardGauge(0.16f);
		addExHardGauge(0.16f);
		addTodayGauge(0.16f);
	}
	public void good() {
		addGauge(a());
		addHardGauge(0);
		addExHardGauge(0);
		addTodayGauge(0.04f);
	}
	public void bad() {
		addGauge(-1.6f);
		addHardGauge(-5);
		addExHardGauge(-10);
		addTodayGauge(-1.5f);
	}
	public void poor() {
		addGauge(-4.8f);
		addHardGauge(-9);
		addExHardGauge(-18);
		addTodayGauge(-2.5f);
	}

	float a() {
		float totalNotes = stageScript.totalNotes;
		float ans;
		if (totalNotes <= 350) {
			ans = 800 / (3 * totalNotes);
		} else {
			ans = 800 / (totalNotes + 700);
		}
		// Half the base rate, rounded to 0.01: 200 notes gives 1.333 and then 0.67, while 1000
		// notes gives 0.47 and then 0.24.
		ans = Mathf.Round(ans * 50) / 100;
		return ans;
	}

	private void addGauge(float dg) {
		gauge += dg;
		if (gauge < 0) {
			gauge = 0;
		}
		if (gauge > 100) {
			gauge = 100;
		}
		if (!stageScript.isEX){
			if (nowRed && gauge < 80) {
				nowRed = false;
				GetComponent<Renderer>().material = blue;
				color = GetComponent<Renderer>().material.GetColor("_TintColor");
			}
			if (!nowRed && gauge >= 80) {
				nowRed = true;
				GetComponent<Renderer>().material = red;
				color = GetComponent<Renderer>().material.GetColor("_TintColor");
			}
		}
	}
	private void addHardGauge(float dg) {
		// Below 33.3, losses are halved, so a poor takes 4.5 instead of 9.
		if (hardGauge <= 33.3f && dg < 0) {
			dg = dg / 2;
		}
		hardGauge += dg;
		// Once it reaches zero it drops to -100, and in-play gains of at most 0.16 can never lift
		// it back above zero.
		if (hardGauge <= 0) {
			hardGauge = -100;
		}
		if (hardGauge > 100) {
			hardGauge = 100;
		}
	}
	private void addExHardGauge(float dg) {
		exHardGauge += dg;
		if (exHardGauge <= 0) {
			exHardGauge = -100;
		}
		if (exHardGauge > 100) {
			exHardGauge = 100;
		}
		if (stageScript.isEX && !stageScript.isCourse && !nowRed) {
			nowRed = true;
			GetComponent<Renderer>().material = yellow;
			color = GetComponent<Renderer>().material.GetColor("_TintColor");
		}
	}
	private void addTodayGauge(float dg) {
		if (todayGauge <= 33.3f && dg < 0) {
			dg = dg / 2;
		}
		todayGauge += dg;
		if (todayGauge <= 0) {
			todayGauge = -100;
		}
		if (todayGauge > 100) {
			todayGauge = 100;
		}
		if (stageScript.isEX && stageScript.isCourse && !nowRed) {
			nowRed = true;
			GetComponent<Renderer>().material = red;
			color = GetComponent<Renderer>().material.GetColor("_TintColor");
		}
	}

	int intGauge() {
		float ans = gauge;
		if (stageScript.isEX) {
			if (stageScript.isCourse) {
				ans = todayGauge;
			} else {
				ans = exHardGauge;
			}
		}
		// Truncates to an even step, so 37.9 shows as 36.
		return (((int)ans) / 2) * 2;
	}

	void Update () {
		int nowGauge = intGauge();
		if (nowGauge <= 0) {
			defaultAlpha = 0;
		} else if (nowGauge < 80) {
			defaultAlpha = nowGauge / 80.0f * 0.25f + 0.25f;
		} else {
			defaultAlpha = 0.5f;
		}
		float lift = stageScript.lift;
		// With lift 0, gauge 100 puts the bar at z 29 and gauge 0 puts it at z -58.
		position.z = nowGauge * (87 - lift / 2) / 100 - 50 - 8 + lift / 2; 
		transform.localPosition = position;
		base.Update();
	}
}
