using UnityEngine;

public class mainScene : MonoBehaviour {
	/// <summary>
	/// A chart to play: its music and BMS files on the server, its scroll speed and its board.
	/// </summary>
	public class Pattern {
		public string caption;
		public int difficulty;
		public int level;
		public float speed;
		public string musicCode;
		public string music;
		public string bms;
		public string boardCode;

		public Pattern(string caption, int difficulty, int level, float speed, string musicCode, string music, string bms, string boardCode) {
			this.caption = caption;
			this.difficulty = difficulty;
			this.level = level;
			this.speed = speed;
			this.musicCode = musicCode;
			this.music = music;
			this.bms = bms;
			this.boardCode = boardCode;
		}
	}
}
