// Stand-in for UnityEngine's Input, Touch, KeyCode and Screen: not the engine; only what the game's scripts call.
// The host sets the input before each frame; EndFrame (run by the loop) clears the one-frame flags.
using System.Collections.Generic;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Input {
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static float scroll;

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => down[button];
		public static bool GetMouseButtonUp(int button) => up[button];
		public static int touchCount => touchList.Count;
		public static Touch GetTouch(int index) => touchList[index];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0f;

		// Host-facing setters.
		public static void SetMousePosition(Vector3 pixels) { mousePosition = pixels; }

		/// <summary>A change to held makes GetMouseButtonDown true for the next frame; a release, GetMouseButtonUp.</summary>
		public static void SetMouseButton(int button, bool isHeld) {
			if (isHeld && !held[button]) down[button] = true;
			if (!isHeld && held[button]) up[button] = true;
			held[button] = isHeld;
		}

		/// <summary>Adds or updates the touch of that finger.</summary>
		public static void SetTouch(int fingerId, Vector2 pixels, TouchPhase phase) {
			Touch t = new Touch { fingerId = fingerId, position = pixels, phase = phase };
			int i = touchList.FindIndex(o => o.fingerId == fingerId);
			if (i < 0) touchList.Add(t); else touchList[i] = t;
		}

		public static void PressKey(KeyCode k) { keysDown.Add(k); }
		public static void SetScroll(float v) { scroll = v; }

		/// <summary>Clears the one-frame flags; Ended/Canceled touches go, Began/Moved ones become Stationary.</summary>
		internal static void EndFrame() {
			for (int b = 0; b < 3; b++) down[b] = up[b] = false;
			keysDown.Clear();
			scroll = 0f;
			touchList.RemoveAll(o => o.phase == TouchPhase.Ended || o.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++) {
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
		}

		internal static void Reset() {
			EndFrame();
			for (int b = 0; b < 3; b++) held[b] = false;
			touchList.Clear();
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}
