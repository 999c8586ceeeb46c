using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Talks to the game's server. In the "download" scene it fetches stageScript.pattern's music and
/// chart into Build.folder, then opens the stage; on an error it goes back to "hideBar".
/// </summary>
public class DownloadScript : MonoBehaviour {
	/// <summary>
	/// The server's address, ending in "/". It is a setting: the start points it at this machine.
	/// </summary>
	public static string server = "";
	public static AudioClip musicAsset;

	public class Container {
		public WWW www;
		public bool error;
	}

	/// <summary>
	/// The day's course list of a grade: one pattern a line, after a byte-order mark.
	/// </summary>
	public static IEnumerator getToday(Container container, int grade) {
		return wait(new WWW(server + "today" + grade + ".txt"), container);
	}

	public static IEnumerator post(string url, WWWForm form, Container container) {
		return wait(new WWW(server + url, form), container);
	}

	static IEnumerator wait(WWW www, Container container) {
		yield return www;
		if (container != null) {
			container.www = www;
			container.error = www.error != null;
		}
	}

	void Start() {
		StartCoroutine(download());
	}

	IEnumerator download() {
		mainScene.Pattern pattern = stageScript.pattern;
		WWW music = new WWW(server + pattern.music);
		WWW bms = new WWW(server + pattern.bms);
		yield return music;
		yield return bms;
		if (music.error != null || bms.error != null) {
			SceneManager.LoadScene("hideBar");
			yield break;
		}
		Directory.CreateDirectory(Build.folder);
		File.WriteAllBytes(Build.folder + pattern.music, music.bytes);
		File.WriteAllBytes(Build.folder + pattern.bms, bms.bytes);
		musicAsset = music.GetAudioClip(false);
		SceneManager.LoadScene("stage");
	}
}
