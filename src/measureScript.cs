using UnityEngine;

/// <summary>
/// A bar line. It moves down the lane in the units of chargeNoteScript, 50 per scroll unit times
/// the time scale, and reaches the judge line, at z = lift, at its time.
/// </summary>
public class measureScript : MonoBehaviour {
	protected float time;
	protected float timeScale;

	public void setMeasure(float time, float timeScale) {
		this.time = time;
		this.timeScale = timeScale;
	}

	public void getUpdate(float musicTime, float postTime) {
		Vector3 position = transform.localPosition;
		position.z = stageScript.lift + (time - postTime) * timeScale * 50;
		transform.localPosition = position;
		removeClipped(musicTime);
	}

	protected virtual void removeClipped(float musicTime) {
		if (time < musicTime) {
			Destroy(gameObject);
		}
	}
}
