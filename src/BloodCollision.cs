using UnityEngine;

/// <summary>
/// The blood that a broken part shows: a particle object kept hidden beside the part until the
/// break shows it. Where its drops land it leaves a stain tagged "blood", kept in GBgame.add_blood,
/// so that a restart clears it.
/// </summary>
public class BloodCollision : MonoBehaviour {

	/// <summary>
	/// A drop hit other: the stain sticks to other (so it moves with a shape kept across reloads)
	/// and draws over the earlier ones, index_add being its sorting order; index_blood counts them.
	/// </summary>
	void OnParticleCollision (GameObject other) {
		GameObject stain = new GameObject("blood");
		stain.tag = "blood";
		stain.transform.position = transform.position;
		stain.transform.parent = other.transform;
		stain.AddComponent<SpriteRenderer>().sortingOrder = GBgame.index_add++;
		GBgame.add_blood.Add(stain);
		GBgame.index_blood++;
	}
}
