// Stand-in for the Unity engine, written from the game scripts' calls: the immediate-mode GUI,
// Screen, GUIStyle and GUISkin. Each GUI call records what it draws for the host to print; GUI
// rects have their origin top-left.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public class GUIStyle
	{
		public string name = string.Empty;

		/// <summary>A style named in a call, such as "box".</summary>
		public static implicit operator GUIStyle(string styleName) { return new GUIStyle { name = styleName }; }
	}

	public class GUISkin : Object { }

	/// <summary>What one GUI call drew: kind (Label, Box, DrawTexture, Button, Toggle, TextArea),
	/// rect and text or texture name.</summary>
	public class GUIRecord
	{
		public string kind;
		public Rect rect;
		public string text;

		public override string ToString() { return kind + " " + rect + " " + (text ?? string.Empty).Replace("\n", "\\n"); }
	}

	public static class GUI
	{
		static List<GUIRecord> drawing = new List<GUIRecord>();
		static Rect? focused;

		public static GUISkin skin;

		/// <summary>Host: what the GUI drew in the last whole frame.</summary>
		public static List<GUIRecord> Drawn { get; private set; } = new List<GUIRecord>();

		internal static void BeginFrame()
		{
			drawing = new List<GUIRecord>();
		}

		internal static void EndFrame()
		{
			Drawn = drawing;
		}

		internal static void ResetState()
		{
			drawing = new List<GUIRecord>();
			Drawn = new List<GUIRecord>();
			focused = null;
			skin = null;
		}

		static void Record(string kind, Rect position, string text)
		{
			drawing.Add(new GUIRecord { kind = kind, rect = position, text = text });
		}

		static string NameOf(Texture texture) { return texture ? texture.name : "(no texture)"; }

		static bool ClickedIn(Rect position) { return Input.clicked && position.Contains(Input.guiPointer); }

		static string KindOf(GUIStyle style) { return style != null && style.name == "box" ? "Box" : "Label"; }

		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record(KindOf(style), position, text); }
		public static void Label(Rect position, Texture image) { Record("Label", position, NameOf(image)); }
		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, NameOf(image)); }

		/// <summary>True in the frame of a click inside it.</summary>
		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text);
			return ClickedIn(position);
		}

		/// <summary>Flips on a click inside it.</summary>
		public static bool Toggle(Rect position, bool value, string text)
		{
			Record("Toggle", position, text + (value ? " [x]" : " [ ]"));
			return ClickedIn(position) ? !value : value;
		}

		/// <summary>Takes the typed text once clicked, and while it keeps the focus.</summary>
		public static string TextArea(Rect position, string text)
		{
			if (Input.clicked)
				focused = position.Contains(Input.guiPointer) ? (Rect?)position : null;
			if (focused.HasValue && focused.Value.Equals(position))
				text += Input.typed;
			Record("TextArea", position, text);
			return text;
		}
	}
}
