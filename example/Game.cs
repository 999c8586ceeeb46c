// The start: the engine's part for the game's scripts. It starts the game-server stand-in, signs in,
// builds the scenes that the engine's scene files would hold, sets what the game's menu would set,
// and runs frames of 1/60 s fed from an input file, printing scenes, labels and effects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game {
	static string[] input = new string[0];
	static int inputNext;
	static float stageStart;
	static int frames;
	static readonly Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();
	static List<string> shown = new List<string>();
	static readonly HashSet<GameObject> effects = new HashSet<GameObject>();

	// dotnet run --project example -- <server folder> <input file> course <grade> | "<pattern line>" [--ex] [--screen WxH]
	public static int Main(string[] args) {
		List<string> words = new List<string>(args);
		bool ex = words.Remove("--ex");
		int screen = words.IndexOf("--screen");
		if (screen >= 0) {
			string[] size = words[screen + 1].Split('x');
			Screen.width = int.Parse(size[0]);
			Screen.height = int.Parse(size[1]);
			words.RemoveRange(screen, 2);
		}
		if (words.Count < 3) {
			Console.Error.WriteLine("usage: <server folder> <input file> course <grade> | \"<difficulty,level,speed,caption,musicCode,music,bms,boardCode>\" [--ex] [--screen WxH]");
			return 2;
		}
		setUp(words[0]);
		if (words[2] == "course") {
			course(int.Parse(words[3]));
			load("course", File.ReadAllLines(words[1]));
		} else {
			play(words[2], ex);
			load("download", File.ReadAllLines(words[1]));
		}
		runTo("hideBar");
		Task.WaitAll(WWW.requests.ToArray());
		return 0;
	}

	/// <summary>
	/// Starts the server stand-in on this machine, signs in and registers the scenes.
	/// </summary>
	public static void setUp(string serverFolder) {
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		DownloadScript.server = GameServer.start(serverFolder);
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(null);
		Engine.scenes["download"] = () => new GameObject("download").AddComponent<DownloadScript>();
		Engine.scenes["course"] = () => new GameObject("course").AddComponent<CourseScript>();
		Engine.scenes["stage"] = buildStage;
		stageScript.lift = 0;
		keyScript.sensitivity = 0.05f;
	}

	/// <summary>
	/// What the menu sets before one pattern, given in the course list's line form; CourseScript.play
	/// sets the rest and opens "download".
	/// </summary>
	public static void play(string line, bool ex) {
		string[] contents = line.Split(',');
		stageScript.isEX = ex;
		stageScript.isCourse = false;
		CourseScript.play(new mainScene.Pattern(contents[3], int.Parse(contents[0]), int.Parse(contents[1]), float.Parse(contents[2]), contents[4], contents[5], contents[6], contents[7]));
	}

	/// <summary>
	/// What the menu sets before the day's course of a grade.
	/// </summary>
	public static void course(int grade) {
		CourseScript.grade = grade;
		stageScript.isEX = true;
		stageScript.isCourse = true;
	}

	/// <summary>
	/// Loads a scene; the input lines are replayed from each load of "stage".
	/// </summary>
	public static void load(string scene, string[] lines) {
		input = lines;
		SceneManager.LoadScene(scene);
		frame();
	}

	public static void runTo(string scene) {
		for (int i = 0; Engine.scene != scene; i++) {
			if (i > 60 * 600) {
				throw new TimeoutException("no \"" + scene + "\" scene after ten minutes");
			}
			frame();
		}
	}

	public static void frame() {
		Time.time = ++frames / 60f;
		feed();
		string scene = Engine.scene;
		Engine.frame();
		for (int i = 0; i < Engine.labels.Count; i++) {
			if (Engine.labels[i] != "" && (i >= shown.Count || shown[i] != Engine.labels[i])) {
				Console.WriteLine("label: " + Engine.labels[i]);
			}
		}
		shown = new List<string>(Engine.labels);
		foreach (GameObject gameObject in Engine.objects) {
			if (gameObject.name is "CLEAR(Clone)" or "FAILED(Clone)" or "FULL COMBO(Clone)" && effects.Add(gameObject)) {
				Console.WriteLine("effect: " + gameObject.name.Replace("(Clone)", ""));
			}
		}
		if (Engine.scene != scene) {
			Console.WriteLine("scene: " + Engine.scene);
			shown.Clear();
			fingers.Clear();
			inputNext = 0;
			stageStart = Time.time;
		}
	}

	// Input lines: "<time> touch <finger> <began|moved|ended|canceled> <x> <y>" and
	// "<time> mouse <down|up> <x> <y>" in screen coordinates from the bottom left, "<time> click <x> <y>"
	// in GUI coordinates from the top left. A finger held down shows as stationary; it takes one step
	// a frame.
	static void feed() {
		foreach (int id in fingers.Keys.ToList()) {
			Touch held = fingers[id];
			if (held.phase == TouchPhase.Ended || held.phase == TouchPhase.Canceled) {
				fingers.Remove(id);
				continue;
			}
			held.phase = TouchPhase.Stationary;
			held.deltaPosition = new Vector2(0, 0);
			fingers[id] = held;
		}
		Input.mouseDown = Input.mouseUp = false;
		HashSet<int> stepped = new HashSet<int>();
		for (; Engine.scene == "stage" && inputNext < input.Length; inputNext++) {
			string[] word = input[inputNext].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length < 4 || word[0].StartsWith("#")) {
				continue;
			}
			if (float.Parse(word[0]) > Time.time - stageStart || word[1] == "touch" && !stepped.Add(int.Parse(word[2]))) {
				break;
			}
			Vector2 at = new Vector2(float.Parse(word[word.Length - 2]), float.Parse(word[word.Length - 1]));
			if (word[1] == "click") {
				Engine.click = at;
			} else if (word[1] == "mouse") {
				Input.mousePosition = new Vector3(at.x, at.y, 0);
				Input.mouseDown = word[2] == "down";
				Input.mouseUp = word[2] == "up";
			} else {
				fingers.TryGetValue(int.Parse(word[2]), out Touch touch);
				touch.fingerId = int.Parse(word[2]);
				touch.phase = Enum.Parse<TouchPhase>(word[3], true);
				touch.deltaPosition = new Vector2(at.x - touch.position.x, at.y - touch.position.y);
				touch.position = at;
				fingers[touch.fingerId] = touch;
			}
		}
		Input.touches = fingers.Values.ToArray();
	}

	static void buildStage() {
		GameObject stage = new GameObject("stage");
		stage.AddComponent<AudioSource>();
		stage.AddComponent<bmsScript>();

		judgeEffect judge = sprite("judge").AddComponent<judgeEffect>();
		judge.comboNumberScript = number("combo");
		judge.scoreNumberScript = number("score");
		judge.fastSlowScript = sprite("fastSlow").AddComponent<fastSlowScript>();
		judge._gradeScript = sprite("grade").AddComponent<gradeScript>();
		judge.gaugeEffectScript = sprite("gauge").AddComponent<gaugeEffect>();
		judge.gaugeEffectScript.blue = new Material();
		judge.gaugeEffectScript.red = new Material();
		judge.gaugeEffectScript.yellow = new Material();

		stageScript system = new GameObject("system").AddComponent<stageScript>();
		system._judgeScript = judge;
		system._gradeScript = judge._gradeScript;
		system.liftObject = new GameObject("lift").transform;
		system.noteRed = note("noteRed");
		system.noteWhite = note("noteWhite");
		system.noteBlue = note("noteBlue");
		system.noteChargeRed = chargeNote("noteChargeRed");
		system.noteChargeWhite = chargeNote("noteChargeWhite");
		system.noteChargeBlue = chargeNote("noteChargeBlue");
		system.measureLine = prefab("measureLine", null);
		system.measureLine.AddComponent<measureScript>();
		system.FCEffect = prefab("FULL COMBO", null);
		system.ClearEffect = prefab("CLEAR", null);
		system.FailedEffect = prefab("FAILED", null);

		keyScript key = new GameObject("key").AddComponent<keyScript>();
		key.redBeam = prefab("redBeam", null);
		key.whiteBeam = prefab("whiteBeam", null);
		key.blueBeam = prefab("blueBeam", null);
		key.leftHandle = new GameObject("leftHandle").transform;
		key.rightHandle = new GameObject("rightHandle").transform;

		GameObject camera = new GameObject("camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<cameraScale>();
	}

	static GameObject sprite(string name) {
		GameObject sprite = new GameObject(name);
		sprite.AddComponent<Renderer>();
		return sprite;
	}

	static GameObject prefab(string name, GameObject parent) {
		GameObject prefab = Engine.prefab(name);
		prefab.AddComponent<Renderer>();
		if (parent != null) {
			prefab.transform.SetParent(parent.transform);
		}
		return prefab;
	}

	// Four digits, each its own child sprite.
	static numberScript number(string name) {
		numberScript number = new GameObject(name).AddComponent<numberScript>();
		number.digits = new Renderer[4];
		for (int i = 0; i < number.digits.Length; i++) {
			GameObject digit = sprite(name + i);
			digit.transform.SetParent(number.transform);
			number.digits[i] = digit.GetComponent<Renderer>();
		}
		return number;
	}

	static GameObject note(string name) {
		GameObject note = prefab(name, null);
		note.AddComponent<noteScript>().particle = prefab("particle", null);
		return note;
	}

	// The hold's shaft has two child sprites, which chargeNoteScript greys out with the caps.
	static GameObject chargeNote(string name) {
		GameObject note = prefab(name, null);
		chargeNoteScript script = note.AddComponent<chargeNoteScript>();
		script.particle = prefab("particle", null);
		script.chainParticle = prefab("chainParticle", null);
		script.shaft = prefab("shaft", note);
		prefab("shaftLeft", script.shaft);
		prefab("shaftRight", script.shaft);
		script.cap = prefab("cap", note);
		script.underCap = prefab("underCap", note);
		return note;
	}
}
