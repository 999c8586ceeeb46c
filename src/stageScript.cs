/*
 * Runs one play of a chart. Start reads notes from patternScript, sorts taps and charge notes into
 * five lanes, converts tempo-change events to sound-time points and starts the audio. Each Update
 * maps the audio clock to a scroll position with getZ, spawns measure lines and notes as they come
 * within reach, and advances them. When every lane is empty, Update runs the finish steps once.
 * touch, touchUp and swipe pass input to the front notes of a lane. The finish keeps best records
 * under per-music keys, builds result and share text, grants XP and reports achievements and a
 * score, which OnGUI shows alongside navigation buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;

public class stageScript : MonoBehaviour {

    /// <summary>
    /// These statics are read here but set from outside before the scene runs; custom makes
    /// saveResult skip both XP and Social reporting.
    /// </summary>
    public static bool custom;

    public static int     level;
    public static float   lift;
    public static string  title = "";
    public static string  musicCode = "";
    public static string  boardCode = "";
    public static string  license = "";
    /// <summary>
    /// When pattern is null, Start leaves the bmsScript time scale unchanged.
    /// </summary>
    public static mainScene.Pattern pattern;

    /// <summary>
    /// Start copies these prefabs into objectList: types 0-4 get tap prefabs and 5-9 get charge
    /// prefabs, with lanes 0 and 4 red, 1 and 3 white, and 2 blue.
    /// </summary>
    public GameObject noteRed;
    public GameObject noteWhite;
    public GameObject noteBlue;
    public GameObject noteChargeRed;
    public GameObject noteChargeWhite;
    public GameObject noteChargeBlue;
    public GameObject measureLine;
    public GameObject FCEffect;
    public GameObject ClearEffect;
    public GameObject FailedEffect;

    public Texture2D backTexture;
    public Texture2D nextTexture;
    public Texture2D boardTexture;
    public Texture2D twitterTexture;

    public judgeEffect _judgeScript;
    public gradeScript _gradeScript;
    private patternScript patternScript;

    private GameObject[] objectList = new GameObject[10];
    /// <summary>
    /// Holds the notes not yet spawned, one list per lane (type % 5); each list is sorted by time
    /// so clipNotes only has to check its head.
    /// </summary>
    private List<patternScript.Note>[] readyList = new List<patternScript.Note>[5];
    /// <summary>
    /// Holds tempo events (types 11 and 12). After setNoteZ their time is on the sound-time scale,
    /// and getZ's forward walk removes each event once the clock passes it.
    /// </summary>
    private List<patternScript.Note> bpmList = new List<patternScript.Note>();
    /// <summary>
    /// Holds the spawned note objects per lane, oldest first; the input handlers and
    /// removeNullObjects remove entries from these lists.
    /// </summary>
    private List<GameObject>[] noteObjectList = new List<GameObject>[5];
    private List<GameObject> measureList = new List<GameObject>();
    /// <summary>
    /// Smallest gap seen between Time.time and the audio clock; it starts at float.MaxValue so the
    /// first sample always replaces it.
    /// </summary>
    private float dTimeMin = float.MaxValue;
    /// <summary>
    /// Speed ratio set by the last passed tempo event; it stays 1 until the first event is reached.
    /// </summary>
    private float nowMultiplier = 1;
    private int measureNowMax;

    public static int totalNotes;

    public Transform liftObject;

    /// <summary>
    /// Update copies nowMultiplier here each frame so other scripts can read the current speed
    /// ratio.
    /// </summary>
    public static float nowJudge;

    private readonly Comparator comparator = new Comparator();

    protected AudioSource sound;

    public Font font;
    private bool styleInitialized = false;
    private GUIStyle labelStyle;
    private GUIStyle labelStyle2;
    private GUIStyle buttonStyle;
    private GUIStyle buttonStyle2;
    private GUIStyle shareStyle;
    private GUIStyle boardStyle;

    /// <summary>
    /// Left column of square buttons, each 7% of screen width: back/next, then board, then share.
    /// The sizes are read from Screen once at construction.
    /// </summary>
    private Rect buttonRect = new Rect(0, 0, Screen.width * 0.07f, Screen.width * 0.07f);
    private Rect boardRect = new Rect(0, Screen.width * 0.07f, Screen.width * 0.07f, Screen.width * 0.07f);
    private Rect twitterRect = new Rect(0, Screen.width * 0.14f, Screen.width * 0.07f, Screen.width * 0.07f);
    private Rect guiRect = new Rect(Screen.width * 0.07f, 0, Screen.width * 0.93f, Screen.height);

    public static bool isEX;

    public static bool isCourse;

    /// <summary>
    /// Filled once by saveResult and only ever appended to; OnGUI shows them after the finish.
    /// </summary>
    private string resultScoreString = "";
    private string resultShareString = "";

    private string XPString = "";

    /// <summary>
    /// State of getZ's forward walk: the time and position of the last passed tempo event.
    /// </summary>
    private float nowTime;
    private float nowZ;
    private float musicTime;

    /// <summary>
    /// Guards finishProc so the finish steps start only once.
    /// </summary>
    private bool finished = false;







    /////////////////////////////
    // テーブル操作
    ///////////////////////
    private List<patternScript.Note> getReadyList(int type)
    {
        // The lane is the type modulo 5, so a tap and a charge note in the same lane share one
        // list; for example, type 7 goes to lane 2.
        return readyList[type%5];
    }
    private List<GameObject> getNoteObjectList(int type)
    {
        return noteObjectList[type%5];
    }
    private GameObject getObjectType(int type)
    {
        // The full type 0-9 is used here rather than the lane, because taps and charge notes use
        // different prefabs.
        return objectList[type];
    }



    ///////////////////////////////
    // タッチ操作
    ////////////////
    public void touch(int finger, int target)
    {
        // Taps are judged only on lanes 1-3; lanes 0 and 4 go through swipe, and -1 means the
        // touch hit no lane.
        if(target == -1 || target == 0 || target == 4)
        {
            return;
        }

        // Walks the lane from its oldest note. A result of -1 passes the touch to the next note, 1
        // drops the current note from the list, and any other value stops the walk with the note
        // kept.
        List<GameObject> noteObjectLine = getNoteObjectList(target);
        int touchResult = -1;
        int i = -1;
        do
        {
            i++;
            if (noteObjectLine.Count <= i)
            {
                return;
            }
            GameObject noteSample = noteObjectLine[i];
            if(noteSample == null)
            {
                // Destroyed objects compare equal to null; after the removal, stepping i back
                // re-reads the same index, which now holds the next entry.
                noteObjectLine.RemoveAt(i--);
            }
            else
            {
                noteScript noteScript = (noteScript)noteSample.GetComponent("noteScript");
                // The touch moment is converted to a scroll position, the unit of note times. This
                // call shares getZ's forward walk with Update, so a touch can also consume a
                // passed tempo event.
                touchResult = noteScript.getInput(finger, getZ(getTouchTime()));
                if (touchResult == 1)
                {
                    noteObjectLine.RemoveAt(i);
                }
            }


        } while (touchResult==-1);
    }

    public void touchUp(int finger, int target)
    {
        // Unlike touch, a release is passed to every lane, 0 and 4 included; only -1 is ignored.
        if(target == -1)
        {
            return;
        }

        List<GameObject> noteObjectLine = getNoteObjectList(target);
        int touchResult = -1;
        int i = -1;
        do
        {
            i++;
            if (noteObjectLine.Count <= i)
            {
                return;
            }
            GameObject noteSample = noteObjectLine[i];
            if(noteSample == null)
            {
                noteObjectLine.RemoveAt(i--);
            }
            else
            {
                noteScript noteScript = (noteScript)noteSample.GetComponent("noteScript");
                touchResult = noteScript.getTouchUp(finger, getZ(getTouchTime()));
                if (touchResult == 1)
                {
                    noteObjectLine.RemoveAt(i);
                }
            }
        } while (touchResult == -1);
    }

    public void swipe(int finger, int target, int direction)
    {
        // Swipes in directions 2 and 3 are ignored, and only the outer lanes 0 and 4 are judged.
        // The judging uses the same getInput call as taps.
        if(direction==2 || direction==3)
        {
            return;
        }
        if(target == -1 || target == 1 || target == 2 || target == 3)
        {
            return;
        }

        List<GameObject> noteObjectLine = getNoteObjectList(target);
        int touchResult = -1;
        int i = -1;
        do
        {
            i++;
            if (noteObjectLine.Count <= i)
            {
                return;
            }
            GameObject noteSample = noteObjectLine[i];
            if(noteSample == null)
            {
                noteObjectLine.RemoveAt(i--);
            }
            else
            {
                noteScript noteScript = (noteScript)noteSample.GetComponent("noteScript");
                touchResult = noteScript.getInput(finger, getZ(getTouchTime()));
                if (touchResult == 1)
                {
                    noteObjectLine.RemoveAt(i);
                }
            }
        } while (touchResult == -1);
    }



    /////////////////////////////
    // ゲームループ
    /////////////////////////////
    private float getSoundTime()
    {
        // Before the clip plays, and after it stops, the clock reads 0.
        if(!(sound.isPlaying))
        {
            return 0;
        }

        // Advances with the frame clock, shifted by the smallest lag seen. For example, Time.time
        // 10.00 with sound.time 2.00 gives 2.00; at the next frame, 10.02 with sound.time still
        // 2.00 gives 2.02. Because dTimeMin <= dTime, the result is never behind sound.time.
        float soundTime = sound.time;
        float systemTime = Time.time;
        float dTime = systemTime - soundTime;
        if(dTimeMin > dTime)
        {
            dTimeMin = dTime;
        }
        float result = systemTime - dTimeMin;
        return result;
    }

    private float getTouchTime()
    {
        return getSoundTime();
    }

    void Start () {
        GameObject stageObject = GameObject.Find("stage");
        bmsScript bmsScript = stageObject.GetComponent<bmsScript>();

        if (pattern != null) {
            bmsScript._timeScale = pattern.speed;
        }
        // The clip is taken from DownloadScript.musicAsset; the same AudioSource is fetched into
        // sound below.
        stageObject.GetComponent<AudioSource>().clip = DownloadScript.musicAsset;

        // オブジェクトと配列の初期化
        objectList[0] = noteRed;
        objectList[1] = noteWhite;
        objectList[2] = noteBlue;
        objectList[3] = noteWhite;
        objectList[4] = noteRed;
        objectList[5] = noteChargeRed;
        objectList[6] = noteChargeWhite;
        objectList[7] = noteChargeBlue;
        objectList[8] = noteChargeWhite;
        objectList[9] = noteChargeRed;

        // The lane lists must exist before the loop below adds notes to them.
        initArray();
        sound = GameObject.Find("stage").GetComponent<AudioSource>();

        // patternScript
        GameObject patternScriptObject = GameObject.Find("stage");
        this.patternScript = (patternScript)patternScriptObject.GetComponent("patternScript");
        this.patternScript.make();
        List<patternScript.Note> notes = this.patternScript.getNotes();
        // Taps score 2 and count as one note, while charge notes score 4 and count as two. For
        // example, 3 taps and 1 charge note give a score maximum of 10 and totalNotes of 5. Types
        // 10 and 13 or higher are ignored.
        int totalValue = 0;
        int numberValue = 0;
        for(int i=0; i<notes.Count; i++)
        {
            patternScript.Note noteSample = notes[i];
            if(0<=noteSample.type && noteSample.type<=4)
            {
                totalValue += 2;
                numberValue++;
                getReadyList(noteSample.type).Add(noteSample);
            }
            else if(5<=noteSample.type && noteSample.type<=9)
            {
                totalValue += 4;
                numberValue += 2;
                getReadyList(noteSample.type).Add(noteSample);
            }
            else if(11<=noteSample.type && noteSample.type<=12)
            {
                bpmList.Add(noteSample);
            }
        }

        // setNoteZ must run before any getZ(time) call, because that walk consumes bpmList;
        // sortNotes lets clipNotes look only at each lane's head.
        setNoteZ();
        sortNotes();
        _gradeScript.setScoreMax(totalValue);
        totalNotes = numberValue;

        finished = false;

        // The lift object is moved along z by the static lift value.
        liftObject.Translate(new Vector3(0,0,lift));
        // Audio starts last; until then getSoundTime returns 0.
        sound.Play();
    }

    private void setNoteZ()
    {
        // Each event time is passed through the getBPM branch, which uses the inverse ratio inBpm
        // / timeEnd; this puts event times on the same scale as the times later given to
        // getZ(time). The work is done on a copy, and bpmList is replaced afterwards.
        bpmList.Sort(comparator);
        List<patternScript.Note> bpmTemporal = new List<patternScript.Note>(bpmList);
        for(int i=0; i<bpmTemporal.Count; i++)
        {
            patternScript.Note noteSample = bpmTemporal[i];
            noteSample.time = getZ(noteSample.time, true);
            bpmTemporal[i] = noteSample;
        }
        bpmList = bpmTemporal;
        bpmList.Sort(comparator);
    }

    private float getZ(float time)
    {
        return getZ(time, false);
    }

    private float getZ(float time, bool getBPM)
    {
        // inBpm is the base tempo; each event's timeEnd is divided by it to get a speed ratio.
        float inBpm = this.patternScript.getBpm();

        if(!getBPM)
        {
            // Consumes, in order, every event earlier than time, adding each segment's length
            // times the ratio then in effect. Example: with base 120, an event at 10 with timeEnd
            // 240, and time 12, the walk gives nowZ 10 and a ratio of 2, and the method returns 10
            // + 2*2 = 14. Calls must move forward in time, because events already removed no
            // longer bound earlier times.
            while (bpmList.Count > 0)
            {
                patternScript.Note noteSample = bpmList[0];
                if (noteSample.time<time)
                {
                    bpmList.Remove(noteSample);

                    nowZ += (noteSample.time - nowTime) * nowMultiplier;
                    nowTime = noteSample.time;
                    if (getBPM)
                    {
                        nowMultiplier = inBpm / noteSample.timeEnd;
                    }
                    else
                    {
                        nowMultiplier = noteSample.timeEnd / inBpm;
                    }
                }
                else
                {
                    break;
                }
            }
            // With no events passed this returns time unchanged, since nowZ is 0, nowTime is 0 and
            // the ratio is 1.
            return nowZ + ((time - nowTime) * nowMultiplier);
        }
        else
        {
            // This branch leaves the walk state untouched and rescans the whole list on each call.
            // Continuing the example, a second event at position 20 maps to 10 + 10*(120/240) =
            // 15, and the forward walk maps 15 back to 10 + 5*2 = 20.
            float tempMultiplier = 1;
            float tempNow = 0;
            float resultZ = 0;

            foreach(patternScript.Note noteSample in bpmList)
            {
                if (noteSample.time < time)
                {
                    resultZ += (noteSample.time - tempNow) * tempMultiplier;
                    tempNow = noteSample.time;
                    if (getBPM)
                    {
                        tempMultiplier = inBpm / noteSample.timeEnd;
                    }
                    else
                    {
                        tempMultiplier = noteSample.timeEnd / inBpm;
                    }
                }
                else
                {
                    break;
                }
            }

            return (resultZ + ((time - tempNow) * tempMultiplier));
        }

    }

    private void initArray()
    {
        for(int i=0; i<5; i++)
        {
            noteObjectList[i] = new List<GameObject>();
            readyList[i] = new List<patternScript.Note>();
        }
    }

    public float getMusicTime()
    {
        return musicTime;
    }

    void Update () {

        ////////////////////////////////////////////////
        // Initialize
        ///////////////////////////////////////////////
        float timeClipping = 5f / this.patternScript.getTimeScale();
        float soundTime = getSoundTime();
        // postTime is taken half a fixed step ahead and is computed first, so the getZ walk has
        // already reached at least that time when musicTime is computed.
        float postTime = getPostTime(soundTime);
        updateMusicTime(soundTime);
        updateNowJudge();
        // Only leading nulls are pruned from each list; nulls further in are skipped by the loops
        // and handlers that reach them.
        removeNullObjects();


        ////////////////////////////////////////////////
        // Measures
        ///////////////////////////////////////////////
        updateMeasures(postTime);
        clipMeasures(timeClipping);


        ////////////////////////////////////////////////
        // Notes
        ///////////////////////////////////////////////
        clipNotes(timeClipping);
        updateNotes(postTime);


        ///////////////////////////////////////////////
        // Finish
        //////////////////////////////////////////////
        finishProc();
    }

    private void updateMusicTime(float soundTime)
    {
        musicTime = getZ(soundTime);
    }

    private float getPostTime(float soundTime)
    {
        return getZ(soundTime + Time.fixedDeltaTime/2);
    }

    private void updateNowJudge()
    {
        nowJudge = nowMultiplier;
    }

    private void removeNullObjects()
    {
        while(measureList.Count > 0 && measureList[0] == null)
        {
            measureList.RemoveAt(0);
        }
        for(int i=0; i<5; i++)
        {
            while(noteObjectList[i].Count > 0 && noteObjectList[i][0] == null)
            {
                noteObjectList[i].RemoveAt(0);
            }
        }
    }

    private void updateMeasures(float postTime)
    {
        foreach(GameObject measureSample in measureList)
        {
            if(measureSample==null)
            {
                continue;
            }

            measureScript measureScript = measureSample.GetComponent("measureScript") as measureScript;
            measureScript.getUpdate(musicTime, postTime);
        }
    }

    private void clipMeasures(float timeClipping)
    {
        // At most one measure line is spawned per frame, when the start of the next measure enters
        // the spawn window.
        if(patternScript.tick2Time(measureNowMax, 0, 1) <= musicTime + timeClipping)
        {
            // The line is created at z 200, and setMeasure then gives it its time and time scale.
            GameObject measureObject = Instantiate(measureLine, new Vector3(0, 0, 200), Quaternion.identity);
            measureScript measureScript = (measureScript)measureObject.GetComponent("measureScript");
            measureScript.setMeasure(patternScript.tick2Time(measureNowMax, 0, 1), patternScript.getTimeScale());
            measureList.Add(measureObject);
            measureNowMax++;
        }
    }

    private void clipNotes(float timeClipping)
    {
        for(int i=0; i<5; i++)
        {
            // Every note whose time falls within the window is spawned in the same frame and taken
            // off the ready list, so each note is created once.
            while(readyList[i].Count > 0 && readyList[i][0].time <= musicTime + timeClipping)
            {
                // 生成
                patternScript.Note noteSample = readyList[i][0];
                GameObject objectType = getObjectType(noteSample.type);
                GameObject noteObjectSample = Instantiate(objectType);
                noteScript noteScript = noteObjectSample.GetComponent("noteScript") as noteScript;
                // setNote receives the full type (0-9) along with the start time, end time and
                // time scale.
                noteScript.setNote(noteSample.type, noteSample.time, noteSample.timeEnd, patternScript.getTimeScale());
                getNoteObjectList(noteSample.type).Add(noteObjectSample);

                // 消去
                readyList[i].RemoveAt(0);
            }
        }
    }

    private void updateNotes(float postTime)
    {
        for(int i=0; i<5; i++)
        {
            foreach(GameObject noteSample in noteObjectList[i])
            {
                if(noteSample == null)
                {
                    continue;
                }
                // Notes are advanced through a measureScript component; objects without one are
                // skipped here.
                measureScript measureScript = noteSample.GetComponent("measureScript") as measureScript;
                if(measureScript == null)
                {
                    continue;
                }
                measureScript.getUpdate(musicTime, postTime);
            }
        }
    }

    private void finishProc()
    {
        // Counts notes still waiting plus spawned entries still listed, so the finish starts only
        // when both are empty in every lane.
        int contentsRest = countNotes();
        if(!finished && contentsRest==0)
        {
            finished = true;
            StartCoroutine(finishProcCoroutine());
        }
    }

    private IEnumerator finishProcCoroutine()
    {
        // The body has no yield before yield break, so all four steps run inside the
        // StartCoroutine call, in this order.
        _gradeScript.getRank();
        finishEffect();
        fullComboEffect();
        saveResult();
        yield break;
    }

    private void fullComboEffect()
    {
        if (_judgeScript.isFullCombo())
        {
            Instantiate(FCEffect);
        }
    }

    private void finishEffect()
    {
        // An EX course run clears when todayGauge is above 0, and any other EX run clears when
        // exHardGauge is above 0.
        if (isEX)
        {
            if (isCourse)
            {
                if (gaugeEffect.todayGauge > 0)
                {
                    Instantiate(ClearEffect);
                }
                else
                {
                    Instantiate(FailedEffect);
                }
            }
            else
            {
                if (gaugeEffect.exHardGauge > 0)
                {
                    Instantiate(ClearEffect);
                }
                else
                {
                    Instantiate(FailedEffect);
                }
            }
        }
        else
        {
            // A normal run clears at a gauge of 80 or more; at 79 the failed effect is shown.
            if (gaugeEffect.gauge >= 80)
            {
                Instantiate(ClearEffect);
            }
            else
            {
                Instantiate(FailedEffect);
            }
        }
    }

    private int countNotes()
    {
        int result = 0;

        for(int i=0; i<5; i++)
        {
            result += readyList[i].Count;
            result += noteObjectList[i].Count;
        }

        return result;
    }

    private void saveResult()
    {
        // An empty musicCode ends saving here, which also skips the result text, XP and reporting.
        if(musicCode!=null && musicCode.Equals(""))
        {
            return;
        }

        // 今までの記録をEPlayerPrefsから取得
        int oldScore = -1;
        int oldRank = -1;
        int oldClear = -1;
        int oldPoor = -1;
        oldScore = EPlayerPrefs.GetInt("score:" + musicCode, -1);
        oldRank  = EPlayerPrefs.GetInt("grade:" + musicCode, -1);
        oldClear = EPlayerPrefs.GetInt("clear:" + musicCode, -1);
        oldPoor = EPlayerPrefs.GetInt("poor:" + musicCode, -1);

        // 新しく獲得した記録
        int newScore = _judgeScript.getResultScore();
        int newRank = _gradeScript.getResultGrade();
        int newClear = getResultClear();
        int newPoor = getPoor();

        // Score, grade and clear code keep only the larger value.
        if (newScore > oldScore)
        {
            EPlayerPrefs.SetInt("score:" + musicCode, newScore);
        }
        if (newRank > oldRank)
        {
            EPlayerPrefs.SetInt("grade:" + musicCode, newRank);
        }
        if (newClear > oldClear)
        {
            EPlayerPrefs.SetInt("clear:" + musicCode, newClear);
        }
        // For poor, lower is better: an old value of -1 takes any new value, while an old 3 with a
        // new 5 keeps 3.
        if (oldPoor < 0 || newPoor < oldPoor)
        {
            EPlayerPrefs.SetInt("poor:" + musicCode, newPoor);
        }

        getResultScoreString(newScore, oldScore, newRank, oldRank, newPoor, oldPoor, newClear);
        // Course runs never grant XP, and custom runs neither grant XP nor report.
        if(!custom && !isCourse)
        {
            getXP(level, newClear, newRank);
        }

        if(!custom)
        {
            reportScore(level, newScore, newClear);
        }
    }

    private void reportScore(int level, int score, int clear)
    {
        if(!Social.localUser.authenticated)
        {
            return;
        }

        // Clear codes follow getResultClear, so clear>=4 means at least a normal clear. A progress
        // of 1.0 reports an achievement as complete.
        if(score>=2000 && clear>=4)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_2000", 1.0, null);
        }
        if(level>=12 && clear>=4)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_HARD2", 1.0, null);
        }

        if(level>=12 && clear>=5)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_HARD3", 1.0, null);
        }
        if(level>=9 && clear>=7)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MEDIUM3", 1.0, null);
        }
        if(level>=10 && clear>=6)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_HARD1", 1.0, null);
        }

        // The score is sent to the leaderboard in boardCode.
        Social.ReportScore(score, boardCode, null);
    }

    private void getXP(int level, int clear, int rank)
    {
        if(musicCode==null || !Social.localUser.authenticated)
        {
            return;
        }

        // XP is 20 for playing, plus (clear - 3) * level * 5 for a clear of 4 or higher, plus rank
        // * 20. For example, level 10 with clear 5 and rank 3 gives 20 + 100 + 60 = 180.
        int xp = 0;

        xp += 20;
        XPString += "PLAY : 20XP\n";

        if(clear>=4)
        {
            xp += (clear - 3) * level * 5;
            XPString += clearState(clear) + " : " + ( (clear - 3) * level * 5) + "XP\n";
        }
        xp += (rank * 20);
        XPString += "RANK " + gradeScript.getGradeString(rank) + " : " + (rank * 20) + "XP\n";
        XPString += "TOTAL : " + xp + "XP";

        WWWForm form = new WWWForm();
        form.AddField("xp", xp);
        // The total is posted as the xp field; no callback handles the reply.
        StartCoroutine(DownloadScript.post("getxp.php", form, null));
    }

    private void getResultScoreString(int newScore, int oldScore, int newGrade, int oldGrade, int newPoor, int oldPoor, int newClear)
    {
        // A missing old score is shown as 0.
        if (oldScore == -1)
        {
            oldScore = 0;
        }

        resultScoreString = "";
        // Builds "old grade>new grade, old score>new score", the margin above the new grade's
        // minimum, and the points needed for the next grade. For example, a score of 1500 with
        // minimums of 1400 and 1600 gives +100 and -100.
        resultScoreString += gradeScript.getGradeString(oldGrade) + ">" + gradeScript.getGradeString(newGrade) 
            + ", " + oldScore + ">" + newScore
            + ", " + gradeScript.getGradeString(newGrade) + "+" + (newScore-_gradeScript.getScoreMin(newGrade));
        resultScoreString += ", " + gradeScript.getGradeString(newGrade+1) + "-" + (_gradeScript.getScoreMin(newGrade+1)-newScore);

        int slow = _judgeScript.getSlow();
        int fast = _judgeScript.getFast();
        resultScoreString += "\nSLOW: " + slow + " ";
        // The sign shows which of the SLOW and FAST counts is larger.
        if (slow>fast)
        {
            resultScoreString += ">";
        }
        if (slow==fast)
        {
            resultScoreString += "=";
        }
        if (slow<fast)
        {
            resultScoreString += "<";
        }
        resultScoreString += " FAST: " + fast + "\n";

        resultScoreString += "ComboBreak: ";
        // The old combo-break count is shown only when a record exists.
        if (oldPoor > -1)
        {
            resultScoreString += (oldPoor + " > ");
        }
        resultScoreString += (newPoor);

        if(Build.distribute && !license.Equals(""))
        {
            resultScoreString += ("\nMusic by: " + license);
        }

        // Twitter
        resultShareString += "[" + clearState(newClear) + "] ";
        resultShareString += (title + " [" + gradeScript.getGradeString(newGrade) + " " + newScore + "] [CB " + newPoor + "]");
        resultShareString += " #eXtremeTechniques #XT ";
    }

    private string clearState(int clear)
    {
        // Codes 2, 3 and any others return an empty label.
        switch (clear)
        {
            case 0:
                return "TODAY MISSION";
            case 1:
                return "FAILED";
            case 4:
                return "CLEAR";
            case 5:
                return "HARD CLEAR";
            case 6:
                return "EX HARD CLEAR";
            case 7:
                return "FULL COMBO";
        }

        return "";
    }

    private int getResultClear()
    {
        // Full combo (7) outranks every gauge result. Because saveResult keeps the larger code, a
        // higher code counts as the better clear.
        if (_judgeScript.isFullCombo())
        {
            return 7;
        }
        else if (isEX)
        {
            if (isCourse)
            {
                // An EX course run returns 0 whatever its gauge.
                return 0;
            }
            else if(gaugeEffect.exHardGauge > 0)
            {
                return 6;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            // hardGauge is checked before gauge, so a run passing both checks gets 5.
            if (gaugeEffect.hardGauge > 0)
            {
                return 5;
            }
            else if (gaugeEffect.gauge >= 80)
            {
                return 4;
            }
            else
            {
                return 1;
            }
        }
    }

    private int getPoor()
    {
        return _judgeScript.getCB();
    }

    private void sortNotes()
    {
        for(int i=0; i<5; i++)
        {
            readyList[i].Sort(comparator);
        }
    }

    private void initStyle()
    {
        // GUI.skin can be read only inside OnGUI, so the styles are built on the first OnGUI call
        // and this flag stops them being rebuilt.
        if (styleInitialized)
        {
            return;
        }
        styleInitialized = true;
        labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.font = font;
        // The label font scales with width: a 1600-pixel screen gives size 40.
        labelStyle.fontSize = Screen.width / 40;
        labelStyle.alignment = TextAnchor.UpperLeft;
        labelStyle.fontStyle = FontStyle.Normal;
        labelStyle.normal.textColor = Color.white;

        labelStyle2 = new GUIStyle(labelStyle);
        labelStyle2.alignment = TextAnchor.LowerRight;

        buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.normal.background = backTexture;
        buttonStyle.hover.background = backTexture;
        buttonStyle.active.background = backTexture;
        buttonStyle.fontSize = (int)(Screen.width * 0.05f);
        buttonStyle.alignment = TextAnchor.UpperCenter;

        // The derived styles copy buttonStyle and swap only the background textures.
        buttonStyle2 = new GUIStyle(buttonStyle);
        buttonStyle2.normal.background = nextTexture;
        buttonStyle2.hover.background = nextTexture;
        buttonStyle2.active.background = nextTexture;

        shareStyle = new GUIStyle(buttonStyle);
        shareStyle.normal.background = twitterTexture;
        shareStyle.hover.background = twitterTexture;
        shareStyle.active.background = twitterTexture;

        boardStyle = new GUIStyle(buttonStyle);
        boardStyle.normal.background = boardTexture;
        boardStyle.hover.background = boardTexture;
        boardStyle.active.background = boardTexture;
    }

    private void OnGUI()
    {
        initStyle();

        // Only a finished EX course run with todayGauge above 0 shows the next button, which opens
        // the course scene.
        if (finished && isEX && isCourse && gaugeEffect.todayGauge > 0)
        {
            if (GUI.Button(buttonRect, "", buttonStyle2))
            {
                SceneManager.LoadScene("course");
            }
        }
        else
        {
            // The back button is also drawn during play, so leaving the scene is possible at any
            // time.
            if (GUI.Button(buttonRect, "", buttonStyle))
            {
                SceneManager.LoadScene("hideBar");
            }
        }

        if (finished)
        {
            // Both labels share guiRect; the result text is anchored upper left and the XP text
            // lower right.
            GUI.Label(guiRect, title + "\n" + resultScoreString, labelStyle);
            GUI.Label(guiRect, XPString, labelStyle2);
            // In distribute builds only the share button is drawn, in the board slot.
            if(Build.distribute)
            {
                if (GUI.Button(boardRect, "", shareStyle))
                {
                    Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(resultShareString));
                }
            }
            else
            {
                if (GUI.Button(twitterRect, "", shareStyle))
                {
                    Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(resultShareString));
                }
                // The leaderboard button needs Social.Active to be a PlayGamesPlatform, or the
                // cast throws.
                if (GUI.Button(boardRect, "", boardStyle))
                {
                    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(boardCode);
                }
            }
        }
    }

	public class Comparator : IComparer<patternScript.Note>
	{
		public int Compare(patternScript.Note  l, patternScript.Note r)
		{
            float lTime = l.time;
            float rTime = r.time;

            // Orders notes by ascending time, and equal times compare as 0.
            return (lTime>rTime) ? 1 : (lTime<rTime) ? -1 : 0;
        }
	}

}
