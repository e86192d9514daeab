using UnityEngine;
using Lean;

/// <summary>
/// The point markers of the shape in edit (GB.Rage), beside Draw_my: "Point N" on spline point N and
/// "HandleIn N", "HandleOut N" on its controls, each a small shape tagged "point" with a collider, a
/// handle with a line to its point. Dragging a marker moves its point or control; a tap on a Point
/// selects it through Draw_my.SelectPoint.
/// </summary>
public class PointMarkers : MonoBehaviour {

	static readonly Color handleColor = new Color(0.3f, 0.7f, 1f);

	GameObject held;
	Vector3 from;

	void OnEnable () {
		LeanTouch.OnFingerDown += OnFingerDown;
		LeanTouch.OnFingerTap += OnFingerTap;
	}

	void OnDisable () {
		LeanTouch.OnFingerDown -= OnFingerDown;
		LeanTouch.OnFingerTap -= OnFingerTap;
	}

	/// <summary>
	/// 1: the markers of point 0 of a shape being drawn; 2: those of every point of GB.Rage.
	/// </summary>
	void StartObj (int mode) {
		GB.pointMarker.Clear();
		int count = mode == 1 ? 1 : GB.Rage.GetPointCount();
		for (int i = 0; i < count; i++) {
			addPoint();
		}
	}

	/// <summary>
	/// Adds the markers of the next point (GB.pointMarker.Count) and puts its Point into GB.pointMarker.
	/// </summary>
	void addPoint () {
		int i = GB.pointMarker.Count;
		GameObject point = Marker("Point " + i, Color.white);
		foreach (string h in new[] { "HandleIn ", "HandleOut " }) {
			LineRenderer line = Marker(h + i, handleColor).AddComponent<LineRenderer>();
			line.material = new Material(Shader.Find("Sprites/Default"));
			line.widthMultiplier = Draw_my.point_line_size * Camera.main.transform.localScale.x;
		}
		GB.pointMarker.Add(point);
		refreshEdit(point.transform);
	}

	/// <summary>
	/// A round shape of radius 1 scaled to the marker size; Draw_my squares it by setting VertexDensity 1.
	/// </summary>
	GameObject Marker (string name, Color color) {
		GameObject g = new GameObject(name);
		g.tag = "point";
		g.transform.localScale = new Vector3(Draw_my.point_size * Camera.main.transform.localScale.x, Draw_my.point_size * Camera.main.transform.localScale.x, 1);
		RageSpline r = g.AddComponent<RageSpline>();
		Vector3[] p = { Vector3.right, Vector3.up, Vector3.left, Vector3.down };
		for (int i = 0; i < 4; i++) {
			if (i < 2) r.SetPoint(i, p[i]); else r.AddPoint(i, p[i]);
			r.SetOutControlPositionPointSpace(i, p[(i + 1) % 4] * 0.55f);
		}
		r.SetPhysics(RageSpline.Physics.Polygon);
		Paint(r, color);
		return g;
	}

	void Paint (RageSpline r, Color color) {
		r.SetFillColor1(color);
		r.SetOutlineColor1(Color.black);
		r.RefreshMeshInEditor(true, true, false);
	}

	/// <summary>
	/// Rebuilds GB.Rage's mesh and moves the markers of the point that the Point marker t stands for onto it.
	/// </summary>
	void refreshEdit (Transform t) {
		GB.Rage.RefreshMeshInEditor(true, true, true);
		string i = t.name.Substring(6);
		int n = int.Parse(i);
		Vector3 point = GB.Rage.GetPositionWorldSpace(n);
		GameObject.Find("Point " + i).transform.position = point;
		Handle("HandleIn " + i, GB.Rage.GetInControlPositionWorldSpace(n), point);
		Handle("HandleOut " + i, GB.Rage.GetOutControlPositionWorldSpace(n), point);
	}

	void Handle (string name, Vector3 position, Vector3 point) {
		GameObject h = GameObject.Find(name);
		h.transform.position = position;
		LineRenderer line = h.GetComponent<LineRenderer>();
		line.SetPosition(0, position);
		line.SetPosition(1, point);
	}

	/// <summary>
	/// Every point marker back to its normal colour (Draw_my.SelectPoint paints the chosen one).
	/// </summary>
	void clear_point () {
		foreach (GameObject m in GB.pointMarker) {
			Paint(m.GetComponent<RageSpline>(), Color.white);
		}
	}

	/// <summary>
	/// The marker under the pointer, a Point before a handle on the same spot.
	/// </summary>
	GameObject Hit () {
		GameObject found = null;
		foreach (RaycastHit2D h in Physics2D.GetRayIntersectionAll(Camera.main.ScreenPointToRay(Input.mousePosition))) {
			if (h.collider.tag == "point" && (found == null || h.collider.name.StartsWith("Point"))) {
				found = h.collider.gameObject;
			}
		}
		return found;
	}

	void OnFingerDown (LeanFinger finger) {
		held = finger.IsOverGui ? null : Hit();
		from = Draw_my.mousePos;
	}

	void OnFingerTap (LeanFinger finger) {
		if (held != null && held.name.StartsWith("Point")) {
			GetComponent<Draw_my>().SelectPoint(held);
		}
	}

	/// <summary>
	/// While a marker is held and the pointer (Draw_my.mousePos, snapped) moves, its point or control follows.
	/// </summary>
	void Update () {
		if (held == null || LeanTouch.Fingers.Count == 0 || Draw_my.mousePos == from) {
			return;
		}
		from = Draw_my.mousePos;
		int n = int.Parse(held.name.Substring(held.name.IndexOf(' ') + 1));
		if (held.name.StartsWith("Point")) {
			GB.Rage.SetPoint(n, GB.Rage.transform.InverseTransformPoint(from));
		} else if (held.name.StartsWith("HandleIn")) {
			GB.Rage.SetInControlPositionWorldSpace(n, from);
		} else {
			GB.Rage.SetOutControlPositionWorldSpace(n, from);
		}
		refreshEdit(GameObject.Find("Point " + n).transform);
		SendMessage("update_line_mes");
	}
}
