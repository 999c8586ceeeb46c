// Stand-in for the game engine's immediate-mode GUI: nothing is drawn. Labels are collected for the
// start to print, and a button is pressed when the start's click for this frame falls inside it.
namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState {
		public Color textColor;
		public Texture2D background;
		internal GUIStyleState copy() {
			return (GUIStyleState)MemberwiseClone();
		}
	}

	public class GUIStyle {
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();

		public GUIStyle() {
		}
		public GUIStyle(GUIStyle other) {
			font = other.font;
			fontSize = other.fontSize;
			alignment = other.alignment;
			fontStyle = other.fontStyle;
			normal = other.normal.copy();
			hover = other.hover.copy();
			active = other.active.copy();
		}
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text, GUIStyle style) {
			Engine.labels.Add(text);
		}
		public static bool Button(Rect position, string text, GUIStyle style) {
			return Engine.click.HasValue && position.Contains(Engine.click.Value);
		}
	}
}
