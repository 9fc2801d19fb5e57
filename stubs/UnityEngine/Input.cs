// Stand-in for the Unity engine, written from the game scripts' calls: Input and KeyCode. The
// host sets what is held, pressed and clicked; the setters are the stand-in's own.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] buttonHeld = new bool[3];
		static readonly bool[] buttonDown = new bool[3];
		static readonly bool[] releaseButtonAfterFrame = new bool[3];
		static Vector2 pointer;
		internal static bool clicked;
		internal static string typed = string.Empty;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetMouseButton(int button) { return buttonHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }

		/// <summary>Pixels from the bottom-left of the screen.</summary>
		public static Vector3 mousePosition { get { return new Vector3(pointer.x, Screen.height - pointer.y, 0f); } }

		/// <summary>
		/// A key or a mouse button is held. The Horizontal and Vertical axes come from keys in the
		/// engine's input settings, so a key-driven axis set away from 0 counts as a held key.
		/// </summary>
		public static bool anyKey
		{
			get
			{
				if (held.Count > 0 || buttonHeld[0] || buttonHeld[1] || buttonHeld[2])
					return true;
				foreach (KeyValuePair<string, float> axis in axes)
					if (axis.Value != 0f && !axis.Key.StartsWith("Mouse", StringComparison.Ordinal))
						return true;
				return false;
			}
		}

		/// <summary>Host: the key goes down for the next frame and is released after it.</summary>
		public static void PressKey(KeyCode key)
		{
			HoldKey(key);
			releaseAfterFrame.Add(key);
		}

		public static void HoldKey(KeyCode key)
		{
			if (held.Add(key))
				down.Add(key);
		}

		public static void ReleaseKey(KeyCode key) { held.Remove(key); }

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		/// <summary>Host: GUI pixels from the top-left.</summary>
		public static void MoveMouse(float x, float y) { pointer = new Vector2(x, y); }

		/// <summary>Host: the button goes down and up in the next frame at the point (GUI pixels).</summary>
		public static void Click(float x, float y, int button)
		{
			MoveMouse(x, y);
			HoldMouse(button);
			releaseButtonAfterFrame[button] = true;
			clicked |= button == 0;
		}

		public static void HoldMouse(int button)
		{
			if (!buttonHeld[button])
				buttonDown[button] = true;
			buttonHeld[button] = true;
		}

		public static void ReleaseMouse(int button)
		{
			clicked |= button == 0 && buttonHeld[0];
			buttonHeld[button] = false;
		}

		/// <summary>Host: text typed in the next frame.</summary>
		public static void Type(string text) { typed += text; }

		internal static Vector2 guiPointer { get { return pointer; } }

		internal static void EndFrame()
		{
			down.Clear();
			foreach (KeyCode key in releaseAfterFrame)
				held.Remove(key);
			releaseAfterFrame.Clear();
			for (int i = 0; i < 3; i++)
			{
				buttonDown[i] = false;
				if (releaseButtonAfterFrame[i])
					buttonHeld[i] = false;
				releaseButtonAfterFrame[i] = false;
			}
			clicked = false;
			typed = string.Empty;
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
			Array.Clear(buttonHeld, 0, 3);
			pointer = Vector2.zero;
		}
	}
}
