// Stand-in for the Unity engine's animation, audio and particle components, kept as data: Animator
// remembers the state it was told to play; nothing is heard or shown.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public void Play(string stateName) { }
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class ParticleSystem : Component { }
}
