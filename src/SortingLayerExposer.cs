/*
 * Copies the set sorting layer name and order onto this object's SkinnedMeshRenderer on Awake, in
 * edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayerExposer : MonoBehaviour
{
    public int SortingOrder;
    public string SortingLayerName = "Default";

    void Awake(){
        gameObject.GetComponent<SkinnedMeshRenderer>().sortingLayerName = SortingLayerName;
        gameObject.GetComponent<SkinnedMeshRenderer>().sortingOrder = SortingOrder;
    }

}
