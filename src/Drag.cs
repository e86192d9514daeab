using UnityEngine;

/// <summary>
/// Moves the editor's selection group: it sits on Centr.
/// </summary>
public class Drag : MonoBehaviour {

	public static bool dragging = false;
	public static bool reset = false;
}
