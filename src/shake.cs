using UnityEngine;

/// <summary>
/// Receiver of Shake on buttons and level cells: a few frames of sideways offset, then back in
/// place.
/// </summary>
public class shake : MonoBehaviour {

	Vector3 home;
	int left;

	void Shake () {
		if (left == 0) home = transform.localPosition;
		left = 6;
	}

	void Update () {
		if (left == 0) return;
		left--;
		transform.localPosition = home + new Vector3(left == 0 ? 0f : (left % 2 == 0 ? 6f : -6f), 0f, 0f);
	}
}
