using UnityEngine;

/// <summary>
/// Whether the rider has come off the bike. cutting_anima sends Connect_false when the head or
/// torso is cut, and cutting_part sets upal when tors_a breaks; each run starts with it clear.
/// </summary>
public class join : MonoBehaviour {

	public static bool upal = false;

	void Awake () {
		upal = false;
	}

	void Connect_false () {
		upal = true;
	}
}
