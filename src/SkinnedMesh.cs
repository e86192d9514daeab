/*
 * Prints the skinned mesh's bone weight array, then the first weight of every vertex's BoneWeight,
 * when the object starts.
 */
using UnityEngine;

public class SkinnedMesh : MonoBehaviour
{


    int blendShapeCount;

    void Start()
    {
        SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        Mesh skinnedMesh = skinnedMeshRenderer.sharedMesh;
        print(skinnedMesh.boneWeights);
        foreach (BoneWeight b in skinnedMesh.boneWeights)
        {
            print("nn " + b.weight0);
        }
    }

}
