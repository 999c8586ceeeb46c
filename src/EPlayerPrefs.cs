using UnityEngine;

/// <summary>
/// The game's records, kept in the engine's PlayerPrefs.
/// </summary>
public static class EPlayerPrefs {
	public static int GetInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}
}
