// Stand-in for the ragdoll chop script: the triangles of a skinned mesh that one bone drives are
// cut out into a mesh object of their own that hangs on that bone.
using System.Collections.Generic;
using UnityEngine;

public class chopScript : MonoBehaviour
{
	/// <summary>
	/// Moves the triangles of target's SkinnedMeshRenderer whose three vertices are weighted to
	/// bone above threshold into a new object parented to bone (a SkinnedMeshRenderer on the same
	/// bones, every vertex following bone alone), and gives target a new mesh without them.
	/// </summary>
	public static void chopRagDoll(GameObject target, GameObject bone, float threshold)
	{
		SkinnedMeshRenderer skin = target.GetComponent<SkinnedMeshRenderer>();
		Mesh mesh = skin.sharedMesh;
		int boneIndex = System.Array.IndexOf(skin.bones, bone.transform);
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = mesh.uv;
		BoneWeight[] weights = mesh.boneWeights;
		int[] triangles = mesh.triangles;

		List<int> kept = new List<int>();
		List<int> cut = new List<int>();
		for (int i = 0; i < triangles.Length; i += 3)
		{
			bool onBone = Weight(weights[triangles[i]], boneIndex) > threshold
				&& Weight(weights[triangles[i + 1]], boneIndex) > threshold
				&& Weight(weights[triangles[i + 2]], boneIndex) > threshold;
			List<int> to = onBone ? cut : kept;
			to.Add(triangles[i]);
			to.Add(triangles[i + 1]);
			to.Add(triangles[i + 2]);
		}

		// The piece keeps only the vertices its triangles use.
		Dictionary<int, int> map = new Dictionary<int, int>();
		List<Vector3> pieceVertices = new List<Vector3>();
		List<Vector2> pieceUv = new List<Vector2>();
		List<BoneWeight> pieceWeights = new List<BoneWeight>();
		List<int> pieceTriangles = new List<int>();
		foreach (int v in cut)
		{
			int n;
			if (!map.TryGetValue(v, out n))
			{
				n = pieceVertices.Count;
				map[v] = n;
				pieceVertices.Add(vertices[v]);
				if (uv.Length > 0)
				{
					pieceUv.Add(uv[v]);
				}
				BoneWeight w = new BoneWeight();
				w.boneIndex0 = boneIndex;
				w.weight0 = 1f;
				pieceWeights.Add(w);
			}
			pieceTriangles.Add(n);
		}
		Mesh piece = new Mesh();
		piece.vertices = pieceVertices.ToArray();
		piece.uv = pieceUv.ToArray();
		piece.boneWeights = pieceWeights.ToArray();
		piece.bindposes = mesh.bindposes;
		piece.triangles = pieceTriangles.ToArray();
		piece.RecalculateBounds();

		GameObject part = new GameObject(target.name + " chop");
		part.transform.parent = bone.transform;
		part.transform.localPosition = Vector3.zero;
		SkinnedMeshRenderer partSkin = part.AddComponent<SkinnedMeshRenderer>();
		partSkin.bones = skin.bones;
		partSkin.sharedMesh = piece;
		partSkin.sharedMaterial = skin.sharedMaterial;
		partSkin.sortingLayerName = skin.sortingLayerName;
		partSkin.sortingOrder = skin.sortingOrder;

		Mesh rest = new Mesh();
		rest.vertices = vertices;
		rest.uv = uv;
		rest.boneWeights = weights;
		rest.bindposes = mesh.bindposes;
		rest.triangles = kept.ToArray();
		rest.RecalculateBounds();
		skin.sharedMesh = rest;
	}

	// How much of vertex weight w goes to bone.
	static float Weight(BoneWeight w, int bone)
	{
		float sum = 0f;
		if (w.boneIndex0 == bone)
		{
			sum += w.weight0;
		}
		if (w.boneIndex1 == bone)
		{
			sum += w.weight1;
		}
		if (w.boneIndex2 == bone)
		{
			sum += w.weight2;
		}
		if (w.boneIndex3 == bone)
		{
			sum += w.weight3;
		}
		return sum;
	}
}
