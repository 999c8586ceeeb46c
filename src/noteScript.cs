using UnityEngine;

/// <summary>
/// A single note, and the base of chargeNoteScript. Input results: -1 passes the input on to the
/// next note, 0 stops there, 1 means the note took it and is gone.
/// </summary>
public class noteScript : measureScript {
	/// <summary>
	/// A note takes no input while it is this many seconds or more ahead.
	/// </summary>
	protected const float timeMiss = 0.25f;

	public GameObject particle;
	protected judgeEffect judgeScript;
	protected float timeEnd;

	void Awake() {
		virtualStart();
	}

	protected void virtualStart() {
		judgeScript = ((stageScript)GameObject.Find("system").GetComponent("stageScript"))._judgeScript;
	}

	public void setNote(int type, float time, float timeEnd, float timeScale) {
		setMeasure(time, timeScale);
		this.timeEnd = timeEnd;
		transform.localPosition = new Vector3(keyScript.lane(type), transform.localPosition.y, transform.localPosition.z);
	}

	protected GameObject makeParticle(GameObject prefab) {
		return Instantiate(prefab, transform.position, Quaternion.identity);
	}

	public virtual int getInput(int finger, float musicTime) {
		float dt = (time - musicTime) / stageScript.nowJudge;
		if (dt < timeMiss) {
			judgeScript.hit(dt);
			makeParticle(particle);
			Destroy(gameObject);
			return 1;
		}
		return 0;
	}

	public virtual int getTouchUp(int finger, float musicTime) {
		return -1;
	}

	// A note more than 0.25 late is a poor.
	protected override void removeClipped(float musicTime) {
		if (time - musicTime < -0.25f) {
			judgeScript.poor();
			deleteThis();
		}
	}

	protected virtual void deleteThis() {
		Destroy(gameObject);
	}
}
