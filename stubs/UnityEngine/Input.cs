// Stand-in for the Unity engine's Input: key, virtual button, mouse and text state set by the host
// (see Host.Input*). A press is down for one frame; a button name that the input settings lack
// (they hold Submit, Cancel, up, down, left, right) throws, as in Unity. Also sends OnMouseDown/OnMouseDrag/OnMouseUp to
// the collider under the pointer, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Touch has no members in this stub; Unity's struct carries the finger id, position and phase
	/// of a touch.
	/// </summary>
	public struct Touch { }

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static float scroll;
		static GameObject mouseTarget;
		public static Vector3 mousePosition;
		public static string inputString = "";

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
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.LeftCommand: return "left cmd";
			}
			return k.ToString().ToLowerInvariant();
		}
		/// <summary>
		/// A key name that Unity does not know makes Unity throw an ArgumentException; here it just
		/// reads as not held.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetKey(KeyCode k) { return GetKey(KeyName(k)); }
		public static bool GetKeyDown(KeyCode k) { return GetKeyDown(KeyName(k)); }
		static readonly HashSet<string> buttons = new HashSet<string> { "Submit", "Cancel", "up", "down", "left", "right" };
		static string Button(string name)
		{
			if (!buttons.Contains(name)) throw new System.ArgumentException("Input Button " + name + " is not setup.");
			return name;
		}
		public static bool GetButton(string name) { return buttonsHeld.Contains(Button(name)); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(Button(name)); }
		public static bool GetButtonUp(string name) { return buttonsUp.Contains(Button(name)); }
		/// <summary>
		/// Every axis but Mouse ScrollWheel reads 0 here, and a name that is not set up also gives
		/// 0, where Unity throws an ArgumentException.
		/// </summary>
		public static float GetAxis(string name) { return name == "Mouse ScrollWheel" ? scroll : 0f; }

		// ---- mouse ----
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }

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

	public enum KeyCode { Backspace, Delete, Return, C, L, P, S, V, LeftShift, LeftControl, LeftCommand }
}
