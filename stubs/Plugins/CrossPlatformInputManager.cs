// Stand-in for the standard assets' CrossPlatformInputManager in its desktop mode: buttons are
// read straight from the keyboard (the game passes key names such as "left shift").
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static bool GetButton(string name)
		{
			return Input.GetKey(name);
		}

		public static bool GetButtonDown(string name)
		{
			return Input.GetKeyDown(name);
		}

		public static bool GetButtonUp(string name)
		{
			return Input.GetKeyUp(name);
		}
	}
}
