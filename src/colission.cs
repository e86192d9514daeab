/*
 * Sets the shared isJumping to 1 while touching an object tagged drag or dynamic, and to 0 on
 * leaving any contact.
 */
using UnityEngine;

public class colission : MonoBehaviour {
	
	public static int isJumping = 0;

	

	void OnCollisionStay2D (Collision2D col) {
		
			if((col.gameObject.tag=="drag") | (col.gameObject.tag=="dynamic")) {
			isJumping = 1;
			}else{isJumping = 0;}
		

		}

	void OnCollisionExit2D(Collision2D col) {
            isJumping = 0;
		}

	void Launch(){
	}
}
