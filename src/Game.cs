using UnityEngine;

/// <summary>
/// Sound helpers shared by the menus.
/// </summary>
public class Game : MonoBehaviour {

	/// <summary>
	/// Plays the clip once on the source at the given volume and pitch; a missing source plays nothing.
	/// </summary>
	public static void PlaySound (AudioSource source, AudioClip clip, float volume, float pitch) {
		if (source == null) return;
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
	}
}
