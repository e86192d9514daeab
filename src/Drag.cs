using UnityEngine;

/// <summary>
/// Moves the editor's selection group: it sits on Centr. A press with the select tool on a selected
/// shape (a child of Centr) starts a drag; Centr then follows Draw_my.mousePos, snapped as it is, with
/// the grab offset kept, until the release.
/// </summary>
public class Drag : MonoBehaviour {

	public static bool dragging = false;
	/// <summary>Centr was placed anew: the drag takes its grab offset again.</summary>
	public static bool reset = false;

	Vector3 offset;
	Vector3 placed;

	/// <summary>
	/// After Draw_my.Update, so mousePos is this frame's.
	/// </summary>
	void LateUpdate () {
		if (Input.GetMouseButtonDown(0) && GB.tool == "tool:select" && Draw_my.AddPoint == 0) {
			foreach (RaycastHit2D h in Physics2D.GetRayIntersectionAll(Camera.main.ScreenPointToRay(Input.mousePosition))) {
				if (h.collider.transform.parent == transform) {
					dragging = true;
					reset = true;
				}
			}
		}
		if (!Input.GetMouseButton(0)) {
			dragging = false;
		}
		if (!dragging) {
			return;
		}
		if (transform.position != placed) {
			reset = true;
		}
		if (reset) {
			offset = transform.position - Draw_my.mousePos;
			reset = false;
		}
		transform.position = new Vector3(Draw_my.mousePos.x + offset.x, Draw_my.mousePos.y + offset.y, transform.position.z);
		placed = transform.position;
	}
}
