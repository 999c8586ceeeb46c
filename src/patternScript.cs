using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chart on the "stage" object. Note times are in scroll units, beats × 60 / base BPM, so they
/// equal seconds until the first BPM event.
/// </summary>
public abstract class patternScript : MonoBehaviour {
	public struct Note {
		public int type;
		public float time;
		public float timeEnd;
	}

	public float _timeScale = 1;
	protected float bpm;
	protected List<Note> notes = new List<Note>();

	public abstract void make();

	public List<Note> getNotes() {
		return notes;
	}
	public float getBpm() {
		return bpm;
	}
	public float getTimeScale() {
		return _timeScale;
	}
	// Every measure is 4 beats long.
	public float tick2Time(int measure, int tick, int div) {
		return (measure + (float)tick / div) * 4 * 60 / bpm;
	}
}
