/*
 * Shows a FAST or SLOW marker for one second after each show call; setting flag toggles the
 * renderer and starts a timer coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fastSlowScript : MonoBehaviour {
	public enum Flag {SLOW=0, FAST=1, NULL=2}

	const float duration = 1.0f;
	Flag flagProperty;
    public Flag flag {
		set
		{
			flagProperty = value;
			StopCoroutine(timer());
			if (value == Flag.NULL)
			{
				GetComponent<Renderer>().enabled = false;
			}
			else
			{
				GetComponent<Renderer>().enabled = true;
				// FAST (1) selects the texture half at offset 0.5, and SLOW (0) the half at 0.
				GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, ((int)value) * 0.5f);
				StartCoroutine(timer());
			}
		}
		get
        {
			return flagProperty;
        }
    }

	int id;
	// Use this for initialization
	void Start () {
		id = 0;
		flag = Flag.NULL;
	}

	public void show(float dt) {
		if (dt > 0) {
			flag = Flag.FAST;
		} else {
			flag = Flag.SLOW;
		}
	}

	IEnumerator timer() {
		id++;
		// Each timer takes a new id, and only the newest one clears the flag.
		int timerId = id;
		yield return new WaitForSeconds(duration);
		if (timerId == id) {
			flag = Flag.NULL;
		}
	}
}
