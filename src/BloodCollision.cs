using UnityEngine;

/// <summary>
/// The blood that a broken part shows.
/// </summary>
public class BloodCollision : MonoBehaviour {
}
