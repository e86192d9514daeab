// Stand-in for the RageSpline asset: a 2D shape drawn as a cubic Bezier spline through its points.
// RefreshMesh turns the curve into the vertices of a mesh (a filled polygon and/or an outline strip) and, unless
// physics is None, into the points of a PolygonCollider2D. The game added the fields mass, friction,
// bounce, coll, rot, layer and locked.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One point of the spline. inCtrl and outCtrl are the control handles relative to point. A
/// natural point keeps its two handles opposite: setting one mirrors the other.
/// </summary>
[System.Serializable]
public class RageSplinePoint
{
	public Vector3 point;
	public Vector3 inCtrl;
	public Vector3 outCtrl;
	public bool natural = true;
}

public class RageSpline : MonoBehaviour
{
	public enum Fill { None, Solid }
	public enum Outline { None, Free }
	public enum Physics { None, Polygon, Line }
	public enum Corner { Beak }

	public struct RageVertex
	{
		public Vector3 position;
	}

	[System.Serializable]
	public class Spline
	{
		public RageSplinePoint[] points = { new RageSplinePoint(), new RageSplinePoint() };
	}

	public Spline spline = new Spline();
	public Fill fill = Fill.Solid;
	public Outline outline = Outline.None;
	public Physics physics = Physics.None;
	public Corner corners = Corner.Beak;
	public Color fillColor1 = Color.white;
	public Color outlineColor1 = Color.black;
	public float OutlineWidth = 1f;
	public int VertexDensity = 10;
	public float antiAliasingWidth;
	public bool LockPhysicsToAppearence = true;

	public int mass;
	public int friction;
	public int bounce;
	public int coll;
	public int rot;
	public int layer;
	public int locked;

	void Awake()
	{
		if (GetComponent<MeshFilter>() == null)
		{
			gameObject.AddComponent<MeshFilter>();
		}
		if (GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
	}

	/// <summary>
	/// Shows or hides the shape through its MeshRenderer.
	/// </summary>
	public bool Visible
	{
		get { return GetComponent<MeshRenderer>().enabled; }
		set { GetComponent<MeshRenderer>().enabled = value; }
	}

	public int vertexCount
	{
		get { return GetVertexCount(); }
	}

	public int GetPointCount()
	{
		return spline.points.Length;
	}

	public int GetVertexCount()
	{
		return VertexDensity * spline.points.Length;
	}

	public void SetFill(Fill value)
	{
		fill = value;
	}

	public void SetOutline(Outline value)
	{
		outline = value;
	}

	public void SetPhysics(Physics value)
	{
		physics = value;
	}

	public void SetOutlineWidth(float width)
	{
		OutlineWidth = width;
	}

	public void SetFillColor1(Color color)
	{
		fillColor1 = color;
	}

	public Color GetFillColor1()
	{
		return fillColor1;
	}

	public void SetOutlineColor1(Color color)
	{
		outlineColor1 = color;
	}

	/// <summary>
	/// Moves a point (local space); its handles move with it.
	/// </summary>
	public void SetPoint(int index, Vector3 position)
	{
		spline.points[index].point = position;
	}

	public void SetNatural(int index, bool natural)
	{
		spline.points[index].natural = natural;
	}

	public Vector3 GetPositionWorldSpace(int index)
	{
		return transform.TransformPoint(spline.points[index].point);
	}

	public void SetInControlPositionPointSpace(int index, Vector3 position)
	{
		RageSplinePoint p = spline.points[index];
		p.inCtrl = position;
		if (p.natural)
		{
			p.outCtrl = -position;
		}
	}

	public void SetOutControlPositionPointSpace(int index, Vector3 position)
	{
		RageSplinePoint p = spline.points[index];
		p.outCtrl = position;
		if (p.natural)
		{
			p.inCtrl = -position;
		}
	}

	public void SetInControlPositionWorldSpace(int index, Vector3 position)
	{
		SetInControlPositionPointSpace(index, transform.InverseTransformPoint(position) - spline.points[index].point);
	}

	public void SetOutControlPositionWorldSpace(int index, Vector3 position)
	{
		SetOutControlPositionPointSpace(index, transform.InverseTransformPoint(position) - spline.points[index].point);
	}

	public Vector3 GetInControlPositionWorldSpace(int index)
	{
		RageSplinePoint p = spline.points[index];
		return transform.TransformPoint(p.point + p.inCtrl);
	}

	public Vector3 GetOutControlPositionWorldSpace(int index)
	{
		RageSplinePoint p = spline.points[index];
		return transform.TransformPoint(p.point + p.outCtrl);
	}

	/// <summary>
	/// Inserts a point at index (local space) with no handles.
	/// </summary>
	public void AddPoint(int index, Vector3 position)
	{
		RageSplinePoint p = new RageSplinePoint();
		p.point = position;
		List<RageSplinePoint> list = new List<RageSplinePoint>(spline.points);
		list.Insert(index, p);
		spline.points = list.ToArray();
	}

	/// <summary>
	/// Inserts a point on the curve at splinePosition (0..1) without changing the shape: the
	/// segment is split in two and the handles around it are shortened to fit. Returns the new
	/// point's index.
	/// </summary>
	public int AddPoint(float splinePosition)
	{
		int i;
		float u;
		Segment(splinePosition, out i, out u);
		RageSplinePoint a = spline.points[i];
		RageSplinePoint b = spline.points[(i + 1) % spline.points.Length];
		Vector3 ab = Vector3.Lerp(a.point, a.point + a.outCtrl, u);
		Vector3 bc = Vector3.Lerp(a.point + a.outCtrl, b.point + b.inCtrl, u);
		Vector3 cd = Vector3.Lerp(b.point + b.inCtrl, b.point, u);
		Vector3 abc = Vector3.Lerp(ab, bc, u);
		Vector3 bcd = Vector3.Lerp(bc, cd, u);
		Vector3 middle = Vector3.Lerp(abc, bcd, u);
		a.outCtrl = ab - a.point;
		b.inCtrl = cd - b.point;
		AddPoint(i + 1, middle);
		RageSplinePoint n = spline.points[i + 1];
		n.inCtrl = abc - middle;
		n.outCtrl = bcd - middle;
		return i + 1;
	}

	/// <summary>
	/// The curve position (0..1) nearest to target (local space, compared in x and y), searched
	/// over accuracy + 1 evenly spaced samples.
	/// </summary>
	public float GetNearestSplinePosition(Vector3 target, int accuracy)
	{
		float best = 0f;
		float bestDistance = float.MaxValue;
		for (int k = 0; k <= accuracy; k++)
		{
			float t = (float)k / accuracy;
			Vector3 d = GetPosition(t) - target;
			float distance = d.x * d.x + d.y * d.y;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = t;
			}
		}
		return best;
	}

	/// <summary>
	/// count points of the curve (local space), evenly spaced from start to end, both included.
	/// The whole curve runs from 0 to 1: a closed shape through all its segments back to point 0,
	/// an open line from its first point to its last.
	/// </summary>
	public RageVertex[] GetSplits(int count, float start, float end)
	{
		RageVertex[] splits = new RageVertex[count];
		for (int k = 0; k < count; k++)
		{
			float t = count > 1 ? start + (end - start) * k / (count - 1) : start;
			splits[k].position = GetPosition(t);
		}
		return splits;
	}

	public void RefreshMeshInEditor(bool newMesh, bool triangulate, bool physicsShape)
	{
		// Every refresh rebuilds the mesh and the collider, so the flags change nothing here.
		RefreshMesh();
	}

	/// <summary>
	/// Rebuilds the mesh's vertices from GetVertexCount() samples of the curve: those of a closed
	/// shape with a fill, and the two edges of an OutlineWidth strip along the curve when the outline is on. Unless
	/// physics is None the PolygonCollider2D (added if missing) gets the sampled outline, or for
	/// Physics.Line a thin polygon around the line.
	/// </summary>
	public void RefreshMesh()
	{
		bool open = IsOpen();
		int count = GetVertexCount();
		RageVertex[] splits = open ? GetSplits(count, 0f, 1f) : GetSplits(count, 0f, 1f - 1f / count);
		Vector2[] curve = new Vector2[splits.Length];
		for (int k = 0; k < splits.Length; k++)
		{
			curve[k] = splits[k].position;
		}
		Vector2[] left;
		Vector2[] right;
		Sides(curve, open, OutlineWidth * 0.5f, out left, out right);

		List<Vector3> vertices = new List<Vector3>();
		if (fill != Fill.None && !open)
		{
			foreach (Vector2 c in curve)
			{
				vertices.Add(c);
			}
		}
		if (outline != Outline.None)
		{
			for (int k = 0; k < curve.Length; k++)
			{
				vertices.Add(left[k]);
				vertices.Add(right[k]);
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.RecalculateBounds();
		GetComponent<MeshFilter>().mesh = mesh;

		if (physics != Physics.None)
		{
			PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
			if (collider == null)
			{
				collider = gameObject.AddComponent<PolygonCollider2D>();
			}
			if (physics == Physics.Line)
			{
				List<Vector2> around = new List<Vector2>(left);
				for (int k = right.Length - 1; k >= 0; k--)
				{
					around.Add(right[k]);
				}
				collider.points = around.ToArray();
			}
			else
			{
				collider.points = curve;
			}
		}
	}

	public void DestroyPolygonCollider()
	{
		PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
		if (collider != null)
		{
			DestroyImmediate(collider);
		}
	}

	// A line (line physics, or an outline with no fill) is open; every other shape is closed.
	bool IsOpen()
	{
		return physics == Physics.Line || (fill == Fill.None && outline == Outline.Free);
	}

	// Finds the segment i (from point i to the next) and the place u (0..1) in it for t (0..1).
	void Segment(float t, out int i, out float u)
	{
		int segments = IsOpen() ? spline.points.Length - 1 : spline.points.Length;
		float s = Mathf.Clamp01(t) * segments;
		i = Mathf.Min(Mathf.FloorToInt(s), segments - 1);
		u = s - i;
	}

	Vector3 GetPosition(float t)
	{
		int i;
		float u;
		Segment(t, out i, out u);
		RageSplinePoint a = spline.points[i];
		RageSplinePoint b = spline.points[(i + 1) % spline.points.Length];
		Vector3 p1 = a.point + a.outCtrl;
		Vector3 p2 = b.point + b.inCtrl;
		float v = 1f - u;
		return v * v * v * a.point + 3f * v * v * u * p1 + 3f * v * u * u * p2 + u * u * u * b.point;
	}

	// The two edges of a strip of half width w along the curve.
	static void Sides(Vector2[] curve, bool open, float w, out Vector2[] left, out Vector2[] right)
	{
		int n = curve.Length;
		left = new Vector2[n];
		right = new Vector2[n];
		for (int k = 0; k < n; k++)
		{
			int previous = open ? Mathf.Max(k - 1, 0) : (k + n - 1) % n;
			int next = open ? Mathf.Min(k + 1, n - 1) : (k + 1) % n;
			Vector2 tangent = curve[next] - curve[previous];
			Vector2 normal = new Vector2(-tangent.y, tangent.x).normalized * w;
			left[k] = curve[k] + normal;
			right[k] = curve[k] - normal;
		}
	}
}
