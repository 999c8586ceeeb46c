/*
 * Builds a stage on the sample with Play.stage, then tests its rule components directly: the chart
 * read from a BMS file written here, the judge's windows and counts, the normal, hard and EX-hard
 * gauges, and the grade steps.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {
	[Fact]
	public void bmsScript_reads_notes_paired_holds_and_bpm_events() {
		Play.stage(Play.sample, false);
		File.WriteAllLines(Build.folder + "rules.bms", new[] {
			"#00111:0100",
			"#BPM 120",
			"#BPM0a 180",
			"#00355:00000100",
			"#00255:01000000",
			"#00303:F0",
			"#00308:000A",
			"#00116:01",
			"#WAV01 a.wav",
		});
		// Pointing the pattern at rules.bms makes make() read the file written above instead of
		// the sample chart.
		stageScript.pattern = new mainScene.Pattern("", 1, 1, 1, "", "", "rules.bms", "");
		bmsScript chart = Engine.prefab("chart").AddComponent<bmsScript>();
		chart.make();

		// One measure is 4 beats of 0.5 at 120 BPM; the hold's end comes on an earlier line.
		List<(int, float, float)> expected = new List<(int, float, float)> {
			(0, 2, 0), (9, 4, 7), (11, 6, 240), (12, 7, 180),
		};
		// For example, 0255 slot 0 of 4 starts the hold at 2 × 2 = 4 s, and 0355 slot 2 of 4 ends
		// it at 6 + 1 = 7 s; F0 on channel 03 read as hex gives 240; 0A on channel 08 takes BPM0a,
		// 180, at 6 + 1 = 7 s; channel 16 adds no note.
		Assert.Equal(expected, chart.getNotes().OrderBy(n => n.time).Select(n => (n.type, n.time, n.timeEnd)).ToList());
		Assert.Equal(120, chart.getBpm());
		// 7.5 is measure 3 at 6 seconds plus three quarters of a 2-second measure at the opening
		// 120 BPM.
		Assert.Equal(7.5f, chart.tick2Time(3, 3, 4));
	}

	[Fact]
	public void judge_windows_combo_score_and_fast_slow() {
		Play.stage(Play.sample, false);
		judgeEffect judge = GameObject.Find("judge").GetComponent<judgeEffect>();

		// hit returns 3, 2, 1 and 0 as the offset widens on either side of zero, and a 1 still
		// keeps the full combo.
		Assert.Equal(3, judge.hit(0.04f));
		Assert.Equal(2, judge.hit(-0.1f));
		Assert.Equal(1, judge.hit(0.2f));
		Assert.True(judge.isFullCombo());
		Assert.Equal(0, judge.hit(-0.21f));
		judge.poor();

		Assert.Equal(3, judge.getResultScore());
		Assert.Equal(1, judge.getFast());
		Assert.Equal(2, judge.getSlow());
		// Both combo breaks come from the 0 result and the poor, and those also end the full
		// combo.
		Assert.Equal(2, judge.getCB());
		Assert.False(judge.isFullCombo());
	}

	[Fact]
	public void gauges_gain_lose_halve_and_fail() {
		Play.stage(Play.sample, false);
		gaugeEffect gauge = GameObject.Find("gauge").GetComponent<gaugeEffect>();
		Assert.Equal(22, gaugeEffect.gauge);

		// 10 notes: a great adds twice 800 / 30, rounded to 13.33.
		gauge.great();
		Assert.Equal(22 + 26.66f, gaugeEffect.gauge, 3);
		gaugeEffect.gauge = 99;
		gauge.great();
		Assert.Equal(100, gaugeEffect.gauge);
		gaugeEffect.gauge = 3;
		gauge.poor();
		Assert.Equal(0, gaugeEffect.gauge);

		// Hard: losses are halved at 33.3 or below, and 0 fails it for good.
		gaugeEffect.hardGauge = 40;
		// At 40 a poor costs 9, giving 31; at 31 the loss is halved to 4.5, giving 26.5.
		gauge.poor();
		Assert.Equal(31, gaugeEffect.hardGauge, 3);
		gauge.poor();
		Assert.Equal(26.5f, gaugeEffect.hardGauge, 3);
		gaugeEffect.hardGauge = 4;
		gauge.poor();
		// From 4, a loss of 9 passes 0, which sets the gauge to -100.
		Assert.Equal(-100, gaugeEffect.hardGauge);

		// EX-hard: no halving.
		gaugeEffect.exHardGauge = 28;
		// A bad costs 10, from 28 to 18; a poor at 18 passes 0 and sets -100.
		gauge.bad();
		Assert.Equal(18, gaugeEffect.exHardGauge, 3);
		gauge.poor();
		Assert.Equal(-100, gaugeEffect.exHardGauge);
	}

	[Fact]
	public void grades_step_by_ninths() {
		Play.stage(Play.sample, false);
		gradeScript grade = GameObject.Find("grade").GetComponent<gradeScript>();
		// With a maximum of 90 each step is a ninth, 10 points: grade 7 needs 8/9 × 90 = 80, so 79
		// falls to 6, and grade 1 needs 2/9 × 90 = 20, so 19 falls to 0.
		grade.setScoreMax(90);
		int[] grades = new[] { 80, 79, 20, 19 }.Select(score => {
			grade.setScore(score);
			grade.getRank();
			return grade.getResultGrade();
		}).ToArray();
		Assert.Equal(new[] { 7, 6, 1, 0 }, grades);
		Assert.Equal(80, grade.getScoreMin(7));
		Assert.Equal(90, grade.getScoreMin(8));
		Assert.Equal(new[] { "MAX", "AAA", "F", "NO PLAY" }, new[] { 8, 7, 0, -1 }.Select(gradeScript.getGradeString));
	}
}
