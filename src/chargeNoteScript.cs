/*
 * Implements a held note on top of noteScript through a three-state machine. A press judged above
 * zero moves DEFAULT to CHARGING and remembers the finger. Releasing with that finger is judged
 * against timeEnd and destroys the note, while a failed press or a late release moves to FINISH
 * and greys the note. removeClipped, given the music time, reports a poor once a window passes
 * 0.25 s unanswered and deletes the note after its end.
 */
using UnityEngine;

public class chargeNoteScript : noteScript {
	protected enum ChargeState {
		DEFAULT, CHARGING, FINISH
	}

	private Color colorFail = new Color(0.25f, 0.25f, 0.25f, 1);

	public GameObject chainParticle;
	public GameObject shaft;
	public GameObject cap;
	public GameObject underCap;
	protected ChargeState state;
	protected int nowFinger = -1;
	protected GameObject nowParticle;
	protected int nowJudge;
	void Awake() {
		virtualStart();
	}
	void Start() {
		chargeStart();
	}
	protected void chargeStart() {
		// Length follows duration: a 0.5 s hold at timeScale 2 gives len 50, so the shaft is
		// centred at z 25 and the cap sits at z 52.
		float lag = timeEnd - time;
		float len = lag * timeScale * 50.0f;
		Vector3 capPosition = cap.transform.localPosition;
		Vector3 shaftPosition = shaft.transform.localPosition;
		Vector3 shaftScale = shaft.transform.localScale;
		capPosition.z = len + 2;
		shaftPosition.z = len / 2;
		shaftScale.z = len;
		cap.transform.localPosition = capPosition;
		shaft.transform.localPosition = shaftPosition;
		shaft.transform.localScale = shaftScale;
		state = ChargeState.DEFAULT;
	}
	protected override void deleteThis() {
		// FINISH has already reported its failure, so only the other states add a poor here.
		if (state != ChargeState.FINISH) {
			judgeScript.poor();
		}
		Destroy(gameObject);
	}

	protected override void removeClipped(float musicTime) {
		float dt = time - musicTime;
		float dtEnd = timeEnd - musicTime;
		switch (state) {
			case ChargeState.DEFAULT:
				if (dt < -0.25f) {
					judgeScript.poor();
					chainFinish();
				}
				break;
			case ChargeState.CHARGING:
				if (dtEnd < -0.25f) {
					Destroy(nowParticle);
					deleteThis();
				} else {
					// While the hold is in progress, the last judgement keeps being re-shown.
					judgeScript.show();
				}
				break;
			case ChargeState.FINISH:
				if (dtEnd < -0.25f) {
					deleteThis();
				}
				break;
		}
	}

	public override int getInput(int finger, float musicTime) {
		float dt = time - musicTime;
		// Dividing by stageScript.nowJudge scales every timing window by that factor.
		dt /= stageScript.nowJudge;
		switch (state) {
			case ChargeState.DEFAULT:
				if (dt < timeMiss) {
					nowJudge = judgeScript.hit(dt);
					if (nowJudge > 0) {
						nowParticle = makeParticle(chainParticle);
						nowFinger = finger;
						chainStart();
					} else {
						chainFinish();
					}
					return 0;
				}
				return 0;
			case ChargeState.CHARGING:
				return 0;
			case ChargeState.FINISH:
				return -1;
			default:
				return 0;
		}
	}
	public override int getTouchUp(int finger, float musicTime) {
		float dt = timeEnd - musicTime;
		dt /= stageScript.nowJudge;
		// Only the finger that started the charge can release it.
		if (nowFinger != finger) {
			return 0;
		}
		if (state == ChargeState.DEFAULT) {
			return 0;
		}
		if (state == ChargeState.FINISH) {
			return -1;
		}
		// A release at or above timeMiss breaks the charge as a poor instead of being judged.
		if (dt < timeMiss) {
			makeParticle(particle);
			judgeScript.hit(dt);
			Destroy(nowParticle);
			Destroy(gameObject);
			return 1;
		} else {
			Destroy(nowParticle);
			judgeScript.poor();
			chainFinish();
		}
		return 0;
	}
	//判定が取られた=Changeの受付開始の通知のために
	protected void chainStart() {
		state = ChargeState.CHARGING;
	}
	//chainが終了する
	//= Changeの受付を再度停止
	protected void chainFinish() {
		state = ChargeState.FINISH;
		cap.GetComponent<Renderer>().material.SetColor("_Color", colorFail);
		underCap.GetComponent<Renderer>().material.SetColor("_Color", colorFail);
		shaft.transform.GetChild(0).GetComponent<Renderer>().material.SetColor("_Color", colorFail);
		shaft.transform.GetChild(1).GetComponent<Renderer>().material.SetColor("_Color", colorFail);
	}
}
