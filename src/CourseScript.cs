/*
 * Plays a graded course as a chain of scene loads, keeping its queue in static fields that outlive
 * each load. When Start sees a grade, it downloads that grade's course list, parses each CSV line
 * into a pattern and plays the first one. Each play hands the pattern to stageScript and loads the
 * "download" scene. When this scene starts again with no grade set, play pops the next queued
 * pattern. Once the queue is empty, it posts the grade's XP and loads "hideBar".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CourseScript : MonoBehaviour {
    /// <summary>
    /// Next course
    /// </summary>
    public static int? grade;
    private static int playingGrade;

    private static List<mainScene.Pattern> patterns = null;
    // Use this for initialization
    private void Start() {
        // With no grade pending, this is a return from a played stage, so the queue continues
        // instead of reloading.
        if (!grade.HasValue) { play(); return; }
        playingGrade = grade.Value;
        // Clearing grade makes later returns to this scene take the continue path above.
        grade = null;

        StartCoroutine(loadCourse(playingGrade));
    }
    /// <summary>
    /// Read patterns of course and start routine.
    /// </summary>
    /// <param name="grade">Grade of the course to load</param>
    private IEnumerator loadCourse(int grade) {
        string today = string.Empty;
        patterns = new List<mainScene.Pattern>();

        DownloadScript.Container wwwContainer = new DownloadScript.Container();
        yield return StartCoroutine(DownloadScript.getToday(wwwContainer, grade));
        if (wwwContainer.error) {
            close();
            yield break;
        }

        // Substring(1) drops the first character of the response before splitting.
        if (!wwwContainer.error)
            today = wwwContainer.www.text.Substring(1);

        string[] lines = today.Split('\n');
        if (wwwContainer.www != null)
            wwwContainer.www.Dispose();

        foreach (string rawLine in lines) {
            // Quotes and carriage returns are stripped, and lines under 5 characters, such as a
            // trailing blank line, are skipped.
            string line = rawLine.Replace("\"", string.Empty).Replace("\r", string.Empty);
            if (line.Length < 5)
                continue;
            string[] contents = line.Split(',');

            // Column order is difficulty, level, speed, caption, then musicCode, music, bms and
            // boardCode, so "3,7,1.5,Foo,a,b,c,d" becomes caption "Foo" at level 7.
            addList(patterns,
                contents[3],
                int.Parse(contents[0]),
                int.Parse(contents[1]),
                float.Parse(contents[2]),
                contents[4],
                contents[5],
                contents[6],
                contents[7]
                );
        }

        gaugeEffect.todayGauge = 100f;
        play();
    }
    /// <summary>
    /// Add pattern to list.
    /// </summary>
    private void addList(IList<mainScene.Pattern> list, string caption, int difficulty, int level, float speed, string musicCode, string music, string bms, string boardCode) {
        mainScene.Pattern pattern = new mainScene.Pattern(caption, difficulty, level, speed, musicCode, music, bms, boardCode);

        list.Add(pattern);
    }

    private void play() {
        if (patterns.Count > 0) {
            mainScene.Pattern sp = patterns[0];
            patterns.RemoveAt(0);
            play(sp);
        } else {
            int xp = 0;
            // Grade 0 earns 500 XP, grade 1 earns 700 and grade 2 earns 1200; any other grade
            // posts 0.
            switch (playingGrade) {
                case 0:
                    xp = 500;
                    break;
                case 1:
                    xp = 700;
                    break;
                case 2:
                    xp = 1200;
                    break;
            }
            WWWForm form = new WWWForm();
            form.AddField("xp", xp);
            form.AddField("grade", playingGrade);

            // close runs straight after starting the post, without waiting for it to finish.
            StartCoroutine(DownloadScript.post("getxp.php", form, null));
            close();
        }
    }

    public static void play(mainScene.Pattern pattern) {
        stageScript.musicCode = pattern.musicCode;
        stageScript.boardCode = pattern.boardCode;
        stageScript.level = pattern.level;
        // Level 7 with caption "Foo" gives the title "[7] Foo".
        stageScript.title = "[" + pattern.level + "] " + pattern.caption;
        stageScript.pattern = pattern;

        stageScript.custom = false;
        stageScript.license = string.Empty;

        SceneManager.LoadScene("download");
    }

    private void close() {
        SceneManager.LoadScene("hideBar");
    }
}
