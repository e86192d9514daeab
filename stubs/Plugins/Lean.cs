// Stand-in for the Lean Touch asset: a LeanTouch component turns the mouse into finger 0 each
// frame and raises the finger events (down, drag while held and moved, up, tap on a quick release
// in place).
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	public class LeanFinger
	{
		public int Index;
		public bool IsOverGui;
	}

	public class LeanTouch : MonoBehaviour
	{
		public static event System.Action<LeanFinger> OnFingerDown;
		public static event System.Action<LeanFinger> OnFingerDrag;
		public static event System.Action<LeanFinger> OnFingerUp;
		public static event System.Action<LeanFinger> OnFingerTap;

		/// <summary>
		/// The fingers touching the screen: the mouse while its left button is held. A finger is
		/// still listed while its up and tap events run.
		/// </summary>
		public static List<LeanFinger> Fingers = new List<LeanFinger>();

		// Longest hold, in seconds, that still counts as a tap.
		const float TapTime = 0.5f;

		private LeanFinger finger;
		private Vector2 lastPosition;
		private float age;
		private bool moved;

		void Update()
		{
			Vector2 position = Input.mousePosition;
			if (finger == null && Input.GetMouseButtonDown(0))
			{
				finger = new LeanFinger();
				Fingers.Add(finger);
				lastPosition = position;
				age = 0f;
				moved = false;
				if (OnFingerDown != null)
				{
					OnFingerDown(finger);
				}
			}
			else if (finger != null && Input.GetMouseButton(0))
			{
				age += Time.deltaTime;
				if (position != lastPosition)
				{
					lastPosition = position;
					moved = true;
					if (OnFingerDrag != null)
					{
						OnFingerDrag(finger);
					}
				}
			}
			if (finger != null && !Input.GetMouseButton(0))
			{
				if (OnFingerUp != null)
				{
					OnFingerUp(finger);
				}
				if (!moved && age <= TapTime && OnFingerTap != null)
				{
					OnFingerTap(finger);
				}
				Fingers.Remove(finger);
				finger = null;
			}
		}

		/// <summary>
		/// Scales transform by scale about the world point under screenPoint (at the transform's
		/// depth from Camera.main), so that point stays where it is on screen.
		/// </summary>
		public static void ScaleObjectRelative(Transform transform, float scale, Vector2 screenPoint)
		{
			Camera camera = Camera.main;
			float depth = camera.WorldToScreenPoint(transform.position).z;
			Vector3 pivot = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
			transform.localScale *= scale;
			transform.position = pivot + (transform.position - pivot) * scale;
		}
	}
}
