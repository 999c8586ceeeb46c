// Stand-in for the game engine's value types and its clock, screen, input, application and
// saved settings. The start sets the clock, the screen size and the input each frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	// Kept as the Euler angles it was made from.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity {
			get { return new Quaternion(); }
		}
		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
		public bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class Mathf {
		public static float Round(float f) {
			return MathF.Round(f);
		}
		public static float Floor(float f) {
			return MathF.Floor(f);
		}
		public static int CeilToInt(float f) {
			return (int)MathF.Ceiling(f);
		}
	}

	public static class Time {
		public static float time;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application {
		public static int targetFrameRate;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");
		/// <summary>
		/// Always true in this stub; Unity gives true only when running inside the editor.
		/// </summary>
		public static bool isEditor {
			get { return true; }
		}
		// No browser here: the address is printed.
		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// Screen coordinates from the bottom left. The start hands in the touches and the mouse.
	public static class Input {
		public static bool multiTouchEnabled;
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		/// <summary>
		/// Only button 0 is ever reported here, whereas Unity also tracks the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}
		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}
	}

	// Kept in a file of "key<TAB>value" lines under Application.persistentDataPath.
	public static class PlayerPrefs {
		static string file {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}
		static Dictionary<string, int> read() {
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					string[] pair = line.Split('\t');
					values[pair[0]] = int.Parse(pair[1]);
				}
			}
			return values;
		}
		public static int GetInt(string key, int defaultValue) {
			return read().TryGetValue(key, out int value) ? value : defaultValue;
		}
		/// <summary>
		/// The file is rewritten on every set, whereas Unity keeps changes until PlayerPrefs.Save
		/// is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) {
			Dictionary<string, int> values = read();
			values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) {
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(file, lines);
		}
	}
}
