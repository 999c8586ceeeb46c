/*
 * Turns the running score into a grade in ninths of scoreMax and shows it as a texture slice;
 * after the first getRank, each setScore re-grades.
 */
using UnityEngine;

public class gradeScript : MonoBehaviour {
	int scoreMax, scoreNow;
	bool alreadyRanked;
	float initialX;
	float initialScaleX;
	int nowGrade;
	public int getResultGrade() {
		return nowGrade;
	}
	public void setScoreMax(int score) {
		scoreMax = score;
	}
	public void setScore(int score) {
		scoreNow = score;
		if (alreadyRanked) {
			getRank();
		}
	}
	public void getRank() {
		// setScoreMax has to run first, because the ratio divides by scoreMax.
		float ratio = (float)scoreNow / (float)scoreMax;
		int grade = 0;
		if (ratio >= 8f/9) {
			grade = 7;
		} else if (ratio >= 7f/9) {
			grade = 6;
		} else if (ratio >= 6f/9) {
			grade = 5;
		} else if (ratio >= 5f/9) {
			grade = 4;
		} else if (ratio >= 4f/9) {
			grade = 3;
		} else if (ratio >= 3f/9) {
			grade = 2;
		} else if (ratio >= 2f/9) {
			grade = 1;
		} else {
			grade = 0;
		}
		if (grade >= 5) {
			// Grades 5 to 7 widen the quad and its texture slice: grade 7 shows three slices at
			// triple width, shifted left by initialScaleX.
			GetComponent<Renderer>().material.mainTextureScale = new Vector2((grade - 4) * 0.125f, 1);
			transform.localPosition = new Vector3(initialX - initialScaleX * (grade - 5) / 2, transform.localPosition.y, transform.localPosition.z);
			transform.localScale = new Vector3(initialScaleX * (grade - 4), transform.localScale.y, transform.localScale.z);
		}
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2((7 - grade) * 0.125f, 0);
		GetComponent<Renderer>().enabled = true;
		alreadyRanked = true;
		nowGrade = grade;
	}
	
	public static string getGradeString(int grade) {
		switch(grade) {
			case 8: return "MAX";
			case 7: return "AAA";
			case 6: return "AA";
			case 5: return "A";
			case 4: return "B";
			case 3: return "C";
			case 2: return "D";
			case 1: return "E";
			case 0: return "F";
			default: return "NO PLAY";
		}
	}

	public int getScoreMin(int grade) {
		if (grade <= 0) {
			return 0;
		}
		// Grade g needs (g+1)/9 of the maximum, so scoreMax 900 and grade 6 give 700.
		return Mathf.CeilToInt(scoreMax * (grade + 1) / 9.0f);
	}

	void Start() {
		alreadyRanked = false;
		initialX = transform.localPosition.x;
		initialScaleX = transform.localScale.x;
	}
}
