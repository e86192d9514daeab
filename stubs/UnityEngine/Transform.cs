// Stand-in for the Unity engine's Transform and RectTransform: the parent/child tree with sibling
// order and local/world position, rotation and scale. RectTransform keeps its anchored position in
// the local position and only stores anchors, pivot and size.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform o)
		{
			parentT = o.parentT; children = o.children; localPosition = o.localPosition; localRot = o.localRot; localScale = o.localScale;
			if (parentT != null) parentT.children[parentT.children.IndexOf(o)] = this;
			foreach (Transform c in children) c.parentT = this;
		}

		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public int GetSiblingIndex() { return parentT == null ? Engine.RootIndex(this) : parentT.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, unlike Unity, which reorders it among the
			// scene's root objects.
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRot * Vector3.Scale(localScale, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (local - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
	}
}
