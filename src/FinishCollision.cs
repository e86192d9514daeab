/*
 * Ends the level once when a player-tagged collider enters this trigger: it messages UI with
 * Finish_level and sets the shared static fin, which blocks any repeat.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishCollision : MonoBehaviour
{
    public GameObject UI;
    public static bool fin;	
    void OnTriggerEnter2D(Collider2D coll) {
		if (join.upal && coll.gameObject.tag == "player" && !fin && !GB.dead) {
			UI.SendMessage ("Finish_level");
			print ("FINISH HEL");			
			fin = true;
		}
		if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "player") {
			if (!fin && !join.upal && !GB.dead) {
				UI.SendMessage ("Finish_level");
				print ("FINISH ALL");
				fin = true;
			}
		}
    }
}
