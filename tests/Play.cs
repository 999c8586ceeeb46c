using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start does, on the sample data in stubs/, with records in a folder of its own.
/// </summary>
static class Play {
	public const string sample = "1,12,1.0,Sample,sample01,sample.wav,sample.bms,BOARD_SAMPLE";
	static readonly string stubs;

	static Play() {
		string folder = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(folder, "stubs", "server"))) {
			folder = Path.GetDirectoryName(folder);
		}
		stubs = Path.Combine(folder, "stubs");
		Application.persistentDataPath = Directory.CreateTempSubdirectory("stage-tests").FullName;
		Game.setUp(Path.Combine(stubs, "server"));
	}

	/// <summary>
	/// The sample input: the sample chart without a break, then the share and back buttons.
	/// </summary>
	public static string[] input {
		get { return File.ReadAllLines(Path.Combine(stubs, "input.txt")); }
	}

	/// <summary>
	/// Loads the scene and runs frames until the other one is loaded; returns what was printed.
	/// </summary>
	public static string run(string scene, string[] lines, string until) {
		return capture(() => {
			Game.load(scene, lines);
			Game.runTo(until);
		});
	}

	public static string capture(Action action) {
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(TextWriter.Synchronized(output));
		try {
			action();
			Task.WaitAll(WWW.requests.ToArray());
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// The stage scene after its first frame, the chart made and the music playing.
	/// </summary>
	public static void stage(string pattern, bool ex) {
		Game.play(pattern, ex);
		run("download", new string[0], "stage");
		Game.frame();
	}

	public static void deleteRecords() {
		File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
	}
}
