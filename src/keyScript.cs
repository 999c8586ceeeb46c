/*
 * Turns touches, and the mouse in the editor, into lane presses, releases and vertical swipes,
 * which it passes to the stageScript on the object named system. getTarget maps a screen point to
 * lanes 0 to 4, and fingers keeps each finger's last point and swipe direction between frames.
 * Centre lanes spawn a beam on a press and edge lanes on a swipe, and drags on the edge lanes turn
 * the two handles.
 */
using System.Collections.Generic;
using UnityEngine;

public class keyScript : MonoBehaviour {
	public GameObject redBeam;
	public GameObject whiteBeam;
	public GameObject blueBeam;
	public Transform leftHandle;
	public Transform rightHandle;
	/// <summary>
	/// Lane x positions; lane and laneEffect wrap the index modulo 5.
	/// </summary>
	private static float[] laneArray = new float[5]
	{
		-70.5f, -35, 0, 35, 70.5f
	};
	private static float[] laneEffectArray = new float[5]
	{
		-50, -25, 0, 25, 50
	};
	private GameObject[] objectList = new GameObject[5];
	private stageScript script;

	/// <summary>
	/// Fraction of screen height that a vertical drag must travel to count as a swipe.
	/// </summary>
	public static float sensitivity; //slide判定の繊細さ

	Vector3 leftRot = new Vector3(0, 0, 225);
	Vector3 rightRot = new Vector3(0, 0, 135); //この角度は適当

	struct Finger {
		/// <summary>
		/// y is the swipe anchor, and lastSwipe is 0 for up, 1 for down and -1 for none.
		/// </summary>
		public float x, y;
		public int lastSwipe;
		public Finger(float x, float y) {
			this.x = x;
			this.y = y;
			this.lastSwipe = -1;
		}
	};
	Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();
	void getTouch() {
		if (Application.isEditor) { //editor限定
			int pos = getTarget(Input.mousePosition.x, Input.mousePosition.y);
			if (Input.GetMouseButtonDown(0)) {
				makeTouch(0, pos);
				// A click also sends an upward swipe, so the edge lanes react to the mouse.
				makeSwipe(0, pos, 0);
			}
			if (Input.GetMouseButtonUp(0)) {
				makeTouchUp(0, pos);
			}
		}
		bool lHandled = false;
		bool rHandled = false;
		foreach (Touch touch in Input.touches) {
			int pos = getTarget(touch.position.x, touch.position.y);
			if (touch.phase == TouchPhase.Began) {
				fingers.Add(touch.fingerId, new Finger(touch.position.x, touch.position.y));
				makeTouch(touch.fingerId, pos);
			}
			Finger finger = fingers[touch.fingerId];
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				fingers.Remove(touch.fingerId);
				makeTouchUp(touch.fingerId, pos);
			}
			if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
				int lastPos = getTarget(finger.x, finger.y);
				// Sliding into a new lane presses it before releasing the old one, and forgets the
				// last swipe.
				if (pos != lastPos) {
					makeTouch(touch.fingerId, pos);
					makeTouchUp(touch.fingerId, lastPos);
					finger.lastSwipe = -1;
				}
				// After a swipe, the anchor follows further motion in the same direction, so a
				// reversal is measured from the turning point.
				switch (finger.lastSwipe) {
					case 0:
						if (finger.y < touch.position.y) {
							finger.y = touch.position.y;
						}
						break;
					case 1:
						if (finger.y > touch.position.y) {
							finger.y = touch.position.y;
						}
						break;
				}
				// With sensitivity 0.05 and a height of 1080, a rise of 54 pixels fires a swipe.
				if (touch.position.y - finger.y > Screen.height * sensitivity) {
					makeSwipe(touch.fingerId, pos, 0);
					finger.lastSwipe = 0;
					finger.y = touch.position.y;
				}
				if (touch.position.y - finger.y < -Screen.height * sensitivity) {
					makeSwipe(touch.fingerId, pos, 1);
					finger.lastSwipe = 1;
					finger.y = touch.position.y;
				}

				if (pos == 0) {
					// The left handle turns with vertical drag on lane 0, and the right one turns
					// the opposite way on lane 4.
					leftRot.z += touch.deltaPosition.y;
					lHandled = true;
				}
				if (pos == 4) {
					rightRot.z -= touch.deltaPosition.y;
					rHandled = true;
				}
				finger.x = touch.position.x;
				fingers[touch.fingerId] = finger;
			}
		}
		if (!lHandled) {
			// With no drag, the angle eases 10% toward 180 each frame.
			leftRot.z = leftRot.z * 0.9f + 180 * (1 - 0.9f);
		}
		if (!rHandled) {
			rightRot.z = rightRot.z * 0.9f + 180 * (1 - 0.9f);
		}
		// Both angles stay within 135 to 225.
		if (leftRot.z < 135) {
			leftRot.z = 135;
		}
		if (leftRot.z > 225) {
			leftRot.z = 225;
		}
		if (rightRot.z < 135) {
			rightRot.z = 135;
		}
		if (rightRot.z > 225) {
			rightRot.z = 225;
		}
		leftHandle.localRotation = Quaternion.Euler(leftRot);
		rightHandle.localRotation = Quaternion.Euler(rightRot);
		
		//editor用
		if (Input.touches.Length == 0) {
			// Clearing when no touches remain drops any leftover entries.
			fingers.Clear();
		}
	}
	void makeTouch(int finger, int target) {
		script.touch(finger, target);
		switch (target) {
			case 1:
			case 2:
			case 3:
				makeBeam(target);
				break;
		}
	}
	void makeTouchUp(int finger, int target) {
		script.touchUp(finger, target);
	}
	void makeSwipe(int finger, int target, int direction) {
		script.swipe(finger, target, direction);
		switch (target) {
			case 0:
			case 4:
				makeBeam(target);
				break;
		}
	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = true;
        objectList[0] = redBeam;
		objectList[1] = whiteBeam;
		objectList[2] = blueBeam;
		objectList[3] = whiteBeam;
		objectList[4] = redBeam;
		script = (stageScript)GameObject.Find("system").GetComponent("stageScript");
	}
	
	// Update is called once per frame
	void Update () {
		getTouch();
	}

	//画面端で終わらせる
	public static int getTarget(float x, float y) {
		int result = -1;
		float screenHeight = Screen.height;
		float relativeX = x - Screen.width / 2;
		if (cameraScale.ratio <= 1) {
			screenHeight = Screen.height * cameraScale.ratio;
			float relativeY = y - cameraScale.offsetY * Screen.height;
			if (relativeY < 0) {
				relativeY = 0;
			}
			if (relativeY > screenHeight) {
				relativeY = screenHeight;
			}
			// Dividing by 1 - 0.5·y/height undoes the narrowing toward the top, so at the top edge
			// a touch 100 pixels off centre counts as 200.
			relativeX = (x - Screen.width / 2) / (1 - (0.5f * relativeY / screenHeight));
		} else {
			relativeX = (x - Screen.width / 2) / (1 - (0.5f * y / screenHeight));
		}
		// The boundaries sit at ±17.5% and ±52.5% of the viewport height: with a height of 1000,
		// relativeX -400 gives lane 1.
		if (relativeX <= -(screenHeight * 52.5f / 100)) {
			result = 0;
		} else if (relativeX <= -(screenHeight * 17.5f / 100)) { 
			result = 1;
		} else if (relativeX >= (screenHeight * 52.5f / 100)) { 
			result = 4;
		} else if (relativeX >= (screenHeight * 17.5 / 100)) { 
			result = 3;
		} else {
			result = 2;
		}
		return result;
	}

	void makeBeam(int target) {
		// Beams spawn at the lane's x, at a z equal to stageScript.lift.
		Instantiate(objectList[target], new Vector3(lane(target), 0, stageScript.lift), Quaternion.identity);
	}

	public static float lane(int x) {
		return laneArray[x % 5];
	}
	public static float laneEffect(int x) {
		return laneEffectArray[x % 5];
	}
}
