/*
 * Drives whole plays from the download scene through Play.run and checks what is printed. The
 * checks cover the download, a full play's judgement, XP, platform reports and share address, the
 * saved best records, EX play on the EX-hard gauge, letterboxing on a 4:3 screen, the leaderboard
 * button, and per-lane note order with misses and cancelled touches. Tests that change Screen or
 * Build.distribute restore them in finally, because that state is static and shared with later
 * tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests {
	static readonly string[] back = { "10.5 click 40 40" };

	[Fact]
	public void download_fetches_the_music_and_chart_then_opens_the_stage() {
		Directory.CreateDirectory(Build.folder);
		// With the chart deleted first, its existence afterwards shows that the download wrote it.
		File.Delete(Build.folder + "sample.bms");
		Game.play(Play.sample, false);
		Assert.Equal("scene: download\nscene: stage\n", Play.run("download", back, "stage"));
		Assert.True(File.Exists(Build.folder + "sample.bms"));
		Assert.Equal(12, DownloadScript.musicAsset.length);
		Game.frame();

		// A chart name the server folder lacks sends the download to hideBar instead of the stage.
		Game.play(Play.sample.Replace("sample.bms", "missing.bms"), false);
		Assert.Equal("scene: download\nscene: hideBar\n", Play.run("download", back, "hideBar"));
	}

	[Fact]
	public void a_play_without_a_break_is_judged_scored_reported_and_shared() {
		Game.play(Play.sample, false);
		string output = Play.run("download", Play.input, "hideBar");
		// With 10 notes the maximum is 20, so 19 is 1 above the AAA step of 8/9 × 20 rounded up to
		// 18, and 1 below MAX.
		Assert.Contains("AAA+1, MAX-1\nSLOW: 1 > FAST: 0\n", output);
		Assert.Contains("effect: CLEAR\neffect: FULL COMBO\n", output);
		Assert.Contains("FULL COMBO : 240XP\nRANK AAA : 140XP\nTOTAL : 400XP", output);
		Assert.Contains("server: getxp.php xp=400", output);
		Assert.Contains("PlayGames: ReportProgress ACHIEVEMENT_ID_HARD1 1", output);
		Assert.Contains("PlayGames: ReportScore 19 BOARD_SAMPLE", output);
		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=%5BFULL%20COMBO%5D%20%5B12%5D%20Sample%20%5BAAA%2019%5D%20%5BCB%200%5D", output);
		Assert.EndsWith("scene: hideBar\n", output);
	}

	[Fact]
	public void records_keep_the_best_and_show_as_old_values_next_time() {
		Play.deleteRecords();
		Game.play(Play.sample, false);
		string first = Play.run("download", back, "hideBar");
		Game.play(Play.sample, false);
		string second = Play.run("download", Play.input, "hideBar");
		Game.play(Play.sample, false);
		Play.run("download", back, "hideBar");

		// A run with no hits ends at grade F with score 0, with no earlier record, and is 5 short
		// of E, which is 2/9 × 20 rounded up.
		Assert.Contains("NO PLAY>F, 0>0, F+0, E-5\n", first);
		Assert.Contains("ComboBreak: 9\n", first);
		Assert.Contains("effect: FAILED", first);
		Assert.Contains("F>AAA, 0>19", second);
		Assert.Contains("ComboBreak: 9 > 0\n", second);
		// The third, failed run leaves the best from the second in place: score 19, grade 7, clear
		// 7 and 0 poors.
		Assert.Equal(new[] { 19, 7, 7, 0 }, new[] { "score:", "grade:", "clear:", "poor:" }.Select(key => EPlayerPrefs.GetInt(key + "sample01", -1)));
	}

	[Fact]
	public void ex_play_is_judged_on_the_ex_hard_gauge() {
		string[] lastThreeMissed = Play.input.Where(line => !line.StartsWith("8.")).ToArray();
		Game.play(Play.sample, false);
		string normal = Play.run("download", lastThreeMissed, "hideBar");
		Game.play(Play.sample, true);
		string ex = Play.run("download", lastThreeMissed, "hideBar");
		Game.play(Play.sample, true);
		string failed = Play.run("download", back, "hideBar");

		// With three notes missed, a normal play still clears on the hard gauge and an EX play on
		// the EX-hard gauge, while a play with every note missed fails EX.
		Assert.Contains("\nHARD CLEAR : 120XP", normal);
		Assert.Contains("effect: CLEAR", normal);
		Assert.Contains("EX HARD CLEAR : 180XP", ex);
		Assert.Contains("effect: CLEAR", ex);
		Assert.Contains("effect: FAILED", failed);
	}

	[Fact]
	public void a_narrower_screen_letterboxes_and_keeps_the_lanes() {
		Screen.width = 1024;
		Screen.height = 768;
		try {
			Play.stage(Play.sample, false);
			Game.frame();
			// The 16:9 view at width 1024 is 576 high, 0.75 of 768, leaving 96 pixels, 0.125,
			// below and above it.
			Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), GameObject.Find("camera").GetComponent<Camera>().rect);
			// 50 pixels into the view, which starts 96 from the bottom.
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { 129, 321, 512, 703, 895 }.Select(x => keyScript.getTarget(x, 146)));
		} finally {
			Screen.width = 1280;
			Screen.height = 720;
		}
	}

	[Fact]
	public void a_build_not_for_distribution_shows_the_leaderboard_button() {
		// Restored in finally so that later tests again run as a distribution build.
		Build.distribute = false;
		try {
			Game.play(Play.sample, false);
			Assert.Contains("PlayGames: ShowLeaderboardUI BOARD_SAMPLE", Play.run("download", Play.input, "hideBar"));
		} finally {
			Build.distribute = true;
		}
	}

	[Fact]
	public void a_miss_or_a_cancelled_touch_in_a_lane_leaves_the_next_note_to_judge() {
		// Lanes 0 and 2: a missed hold from 2.0 to 4.0, which stays in the lane ahead of a missed
		// note at 2.5, then a note swiped or tapped at 3.0. Lane 1: a note at 4.0.
		string[] chart = {
			"#BPM 120", "#00151:01000000", "#00251:01", "#00111:00010100",
			"#00153:01000000", "#00253:01", "#00113:00010100", "#00212:01",
		};
		// Finger 3 is cancelled and begins again while finger 4 stays on the screen.
		string[] input = {
			"2.40 touch 4 began 1060 100", "2.50 touch 3 began 407 100", "2.55 touch 3 canceled 407 100",
			"2.95 touch 1 began 220 100", "3.00 touch 1 moved 220 200", "3.00 touch 2 began 640 100",
			"3.05 touch 1 ended 220 200", "3.05 touch 2 ended 640 100", "4.00 touch 3 began 407 100",
			"4.05 touch 3 ended 407 100", "4.20 touch 4 ended 1060 100", "10.5 click 40 40",
		};
		Play.deleteRecords();
		Game.play(Play.sample, false);
		Play.run("download", input, "stage");
		// The chart is written after the scenes have run up to the stage but before its first
		// frame, so the stage reads this chart, not the sample.
		File.WriteAllLines(Build.folder + "sample.bms", chart);
		// The four breaks are the hold and the 2.5 note in lanes 0 and 2; the 3.0 notes and the
		// lane 1 note at 4.0 are still hit.
		Assert.Contains("ComboBreak: 4\n", Play.capture(() => Game.runTo("hideBar")));
	}
}
