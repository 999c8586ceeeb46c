/*
 * Plays the course scene with only a back click as input and checks the scene order, the gauge
 * carried between stages and the XP post, then that a failed stage ends the course and that grade
 * 3, which has no course list, returns at once.
 */
using System.Linq;
using Xunit;

public class CourseTests {
	/// <summary>
	/// A single click at 10.5 seconds hits no note, so every note of each stage is missed.
	/// </summary>
	static readonly string[] back = { "10.5 click 40 40" };

	[Fact]
	public void a_course_plays_its_patterns_in_turn_then_posts_the_xp() {
		Game.course(0);
		string output = Play.run("course", back, "hideBar");
		string[] scenes = { "course", "download", "stage", "course", "download", "stage", "course", "hideBar" };
		Assert.Equal(scenes.Select(scene => "scene: " + scene), output.Split('\n').Where(line => line.StartsWith("scene: ")));
		// 100 at the start, then 9 POORs a stage at 2.5 each.
		Assert.Equal(55, gaugeEffect.todayGauge);
		Assert.Contains("server: getxp.php xp=500 grade=0", output);
	}

	[Fact]
	public void a_failed_stage_leaves_the_course() {
		Game.course(0);
		Play.run("course", back, "stage");
		// A carried gauge of 5 is below one stage's loss of 9 × 2.5 = 22.5, so this stage fails.
		gaugeEffect.todayGauge = 5;
		string output = Play.capture(() => Game.runTo("hideBar"));
		Assert.Contains("effect: FAILED", output);
		Assert.DoesNotContain("scene: course", output);
	}

	[Fact]
	public void a_grade_without_a_course_list_goes_back() {
		Game.course(3);
		Assert.Equal("scene: course\nscene: hideBar\n", Play.run("course", back, "hideBar"));
	}
}
