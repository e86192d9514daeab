using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scale tool's frame beside Draw_my: a marker on each corner of the selection's bounds. Dragging
/// a marker scales Centr by the pointer's distance from Centr now over that at the press.
/// </summary>
public class ScaleFrame : MonoBehaviour {

	List<GameObject> corners = new List<GameObject>();
	bool held;
	float from;
	Vector3 scale;

	/// <summary>
	/// Places the markers (made at the first call) on the corners of the selected shapes' bounds.
	/// </summary>
	void Update_ramka () {
		if (Draw_my.object_sel.Count == 0) {
			return;
		}
		Bounds b = Draw_my.object_sel[0].GetComponent<Renderer>().bounds;
		foreach (RageSpline o in Draw_my.object_sel) {
			b.Encapsulate(o.GetComponent<Renderer>().bounds);
		}
		for (int i = 0; i < 4; i++) {
			if (corners.Count == i) {
				corners.Add(Corner("Corner " + i));
			}
			corners[i].transform.position = new Vector3(i == 1 || i == 2 ? b.max.x : b.min.x, i < 2 ? b.min.y : b.max.y, b.center.z);
		}
	}

	/// <summary>
	/// A small square shape with a collider, drawn on the "select" layer.
	/// </summary>
	GameObject Corner (string name) {
		GameObject g = new GameObject(name);
		float size = Draw_my.point_size * Camera.main.transform.localScale.x;
		g.transform.localScale = new Vector3(size, size, 1);
		RageSpline r = g.AddComponent<RageSpline>();
		for (int i = 0; i < 4; i++) {
			Vector3 p = new Vector3(i == 1 || i == 2 ? 1 : -1, i < 2 ? -1 : 1, 0);
			if (i < 2) r.SetPoint(i, p); else r.AddPoint(i, p);
		}
		r.VertexDensity = 1;
		r.SetPhysics(RageSpline.Physics.Polygon);
		r.RefreshMeshInEditor(true, true, true);
		g.GetComponent<Renderer>().sortingLayerName = "select";
		return g;
	}

	void Remove_ramka_point () {
		foreach (GameObject c in corners) {
			Destroy(c);
		}
		corners.Clear();
		held = false;
	}

	/// <summary>
	/// After Draw_my.Update, so mousePos_no_grid is this frame's.
	/// </summary>
	void Update () {
		if (corners.Count == 0) {
			return;
		}
		Transform centr = GetComponent<Draw_my>().Centr.transform;
		float distance = Vector2.Distance(centr.position, Draw_my.mousePos_no_grid);
		if (Input.GetMouseButtonDown(0)) {
			held = false;
			foreach (RaycastHit2D h in Physics2D.GetRayIntersectionAll(Camera.main.ScreenPointToRay(Input.mousePosition))) {
				held |= corners.Contains(h.collider.gameObject);
			}
			from = distance;
			scale = centr.localScale;
		}
		if (!Input.GetMouseButton(0)) {
			held = false;
		}
		if (held && from > 0) {
			centr.localScale = new Vector3(scale.x * distance / from, scale.y * distance / from, scale.z);
			Update_ramka();
		}
	}
}
