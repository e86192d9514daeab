/*
 * Each frame sets the shared isGrounded true when either circle of radius 0.3 holds more than one
 * collider, and false when each holds exactly one; other counts leave it unchanged.
 */
using UnityEngine;

public class coliss_jump : MonoBehaviour {
	
	public static bool isGrounded;
	public Transform groundCheker;
	public Transform groundCheker2;

	void CheckGround(){
	Collider2D[] colliders = Physics2D.OverlapCircleAll(groundCheker.position, 0.3f);
	Collider2D[] colliders2 = Physics2D.OverlapCircleAll(groundCheker2.position, 0.3f);
		if ((colliders.Length>1) || (colliders2.Length>1)) {
		isGrounded=true;
		} 

		if ((colliders.Length==1) && (colliders2.Length==1)) {
		isGrounded=false;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	CheckGround();
	}
}
