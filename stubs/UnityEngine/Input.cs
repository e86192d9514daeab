// Stand-in for the Unity engine's Input: key, virtual button, mouse and text state set by the host
// (see Host.Input*). A press is down for one frame. Also sends OnMouseDown/OnMouseDrag/OnMouseUp to
// the collider under the pointer, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static float scroll;
		static GameObject mouseTarget;
		public static Vector3 mousePosition;
		public static string inputString = "";
		public static bool multiTouchEnabled;
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int i) { throw new System.ArgumentException("Index out of bounds."); }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown.Any(b => b); } }
		public static bool anyKey { get { return held.Count > 0 || mouseHeld.Any(b => b); } }

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); buttonsHeld.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			mouseHeld = new bool[3]; mouseDown = new bool[3]; mouseUp = new bool[3];
			scroll = 0; mousePosition = Vector3.zero; inputString = ""; mouseTarget = null;
		}
		internal static void EndFrame()
		{
			down.Clear(); up.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			mouseDown = new bool[3]; mouseUp = new bool[3]; scroll = 0; inputString = "";
		}

		// ---- the host's side (not Unity API) ----
		public static void HostKey(string name, bool pressed)
		{
			name = name.ToLowerInvariant();
			if (pressed && held.Add(name)) down.Add(name);
			if (!pressed && held.Remove(name)) up.Add(name);
		}
		public static void HostButton(string name, bool pressed)
		{
			if (pressed && buttonsHeld.Add(name)) buttonsDown.Add(name);
			if (!pressed && buttonsHeld.Remove(name)) buttonsUp.Add(name);
		}
		public static void HostMouse(int button, bool pressed)
		{
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}
		public static void HostScroll(float d) { scroll = d; }

		// ---- keys ----
		internal static string KeyName(KeyCode k)
		{
			switch (k)
			{
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.RightShift: return "right shift";
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.LeftAlt: return "left alt";
				case KeyCode.RightAlt: return "right alt";
				case KeyCode.LeftCommand: return "left cmd";
				case KeyCode.RightCommand: return "right cmd";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.KeypadEnter: return "enter";
				case KeyCode.Plus: return "+";
				case KeyCode.Minus: return "-";
				case KeyCode.Equals: return "=";
				case KeyCode.KeypadPlus: return "[+]";
				case KeyCode.KeypadMinus: return "[-]";
			}
			string s = k.ToString();
			if (s.StartsWith("Alpha")) return s.Substring(5);
			if (s.StartsWith("Mouse")) return "mouse " + s.Substring(5);
			return s.ToLowerInvariant();
		}
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKey(KeyCode k) { return k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2 ? GetMouseButton(k - KeyCode.Mouse0) : GetKey(KeyName(k)); }
		public static bool GetKeyDown(KeyCode k) { return k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2 ? GetMouseButtonDown(k - KeyCode.Mouse0) : GetKeyDown(KeyName(k)); }
		public static bool GetKeyUp(KeyCode k) { return k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2 ? GetMouseButtonUp(k - KeyCode.Mouse0) : GetKeyUp(KeyName(k)); }
		public static bool GetButton(string name) { return buttonsHeld.Contains(name); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }
		public static float GetAxis(string name) { return name == "Mouse ScrollWheel" ? scroll : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		// ---- mouse ----
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
		public static Vector2 mouseScrollDelta { get { return new Vector2(0, scroll); } }

		internal static void MouseEvents()
		{
			if (mouseDown[0])
			{
				mouseTarget = null;
				Camera cam = Camera.main;
				if (cam)
				{
					RaycastHit2D hit = Physics2D.GetRayIntersection(cam.ScreenPointToRay(mousePosition));
					if (hit.collider) mouseTarget = hit.collider.gameObject;
				}
				if (mouseTarget) mouseTarget.Send("OnMouseDown", null, false, false);
			}
			else if (mouseHeld[0] && mouseTarget) mouseTarget.Send("OnMouseDrag", null, false, false);
			if (mouseUp[0] && mouseTarget) { GameObject t = mouseTarget; mouseTarget = null; t.Send("OnMouseUp", null, false, false); }
		}
	}

	public enum KeyCode
	{
		None, Backspace, Delete, Tab, Clear, Return, Pause, Escape, Space,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Plus, Minus, Equals, Comma, Period, Slash,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightCommand, LeftCommand,
		Mouse0, Mouse1, Mouse2
	}
}
