/*
 * Editor helper for a rigged character. OnDrawGizmos draws each _par node as a cube joined by a
 * line to its parent, green when its name contains cl and blue otherwise. Reset places the root
 * and gives each skinned part a material and a sorting order copied from its matching p_ scene
 * object. It also pins each _par node to a p_ body with a fixed joint.
 */
using UnityEngine;

public class ViewSkeleton : MonoBehaviour {
	
	public Transform rootNode;
	public Transform[] childNodes;
	bool show = false;
    
    void OnDrawGizmos () {
		foreach (Transform childNode in childNodes) {
			if(childNode && childNode.name.Contains("_par") && !childNode.name.Contains("r_leg_a_par")){
			Gizmos.color = Color.blue;
			if(childNode.name.Contains("cl")){
			Gizmos.color = Color.green;
			}
			Gizmos.DrawLine(childNode.position, childNode.parent.position);
			Gizmos.DrawCube(childNode.position, new Vector3(0.05f, 0.05f, 0.05f));
			}
		}
		
    
	}
	
	void Update () {
      if (Input.GetKeyDown (KeyCode.S)) {
      show=true;
      }
    }

	public void Reset() {
		childNodes =
			rootNode.GetComponentsInChildren<Transform> ();
		print("-----------------------"+rootNode.name);
		rootNode.transform.localScale = new Vector3(5.263158f, 5.263158f, 1);
    		Quaternion target = Quaternion.Euler(0, 180, 0);
        rootNode.transform.localRotation =target;
    		rootNode.transform.localPosition = new Vector3(-1.41f, 7.21f, 0);
foreach (Transform childNode in childNodes) {
if(childNode.GetComponent<SkinnedMeshRenderer>()){
string s = childNode.name;
childNode.GetComponent<SkinnedMeshRenderer>().material=Resources.Load("Materials/" + s, typeof(Material)) as Material;
string ss = "p_"+s;
// A few parts map to differently named objects; for example, hel_a takes its order from p_Head.
if(s=="hel_a"){ss="p_Head";}
if(s=="hel_b"){ss="p_Tors_a";}
if(s=="hel_c"){ss="p_Tors_b";}
if(s=="rubaha"){ss="p_cl_d";}
if(s=="volos"){ss="p_hair_b";}
print("NAME1  "+childNode.name+"NAME1  new "+ss);
if(s!="l_leg_t"){
Renderer a = (GameObject.Find(ss)).GetComponent<Renderer>();
childNode.GetComponent<SkinnedMeshRenderer>().sortingLayerName="player";
childNode.GetComponent<SkinnedMeshRenderer>().sortingOrder=a.sortingOrder;
print("NAME  "+s+"cccc  "+a);
}

}





if(childNode.name.Contains("_par")){
// The existing joint is removed before a new one is added, so rerunning Reset replaces it.
DestroyImmediate(childNode.gameObject.GetComponent("FixedJoint2D"));



	// The p_ name drops _par, so l_Tors_b_par would look for p_l_Tors_b but is sent to p_Tors_b
	// instead.
	string ss = "p_"+childNode.name.Replace("_par", string.Empty);
	if(childNode.name=="l_Tors_b_par"){ss="p_Tors_b";}
	if(childNode.name=="hair_par"){ss="p_Head";}
	 print(ss);

      var test = GameObject.Find(ss).GetComponent<Rigidbody2D> ();

var jointSample = childNode.gameObject.AddComponent<FixedJoint2D>();
jointSample.connectedBody = test;


var rigidbody2DSample = childNode.gameObject.GetComponent<Rigidbody2D>();
rigidbody2DSample.interpolation = RigidbodyInterpolation2D.Interpolate;
rigidbody2DSample.mass = 0.0001f;
rigidbody2DSample.angularDrag = 0;
}
}
	}
}
