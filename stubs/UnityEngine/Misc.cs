// Stand-in for the Unity engine's animation, audio and particle components, kept as data: Animator
// remembers the state it was told to play, AudioSource the clip, ParticleSystem whether it plays.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		/// <summary>The state last asked for by Play.</summary>
		public string playing { get; private set; }
		public void Play(string stateName) { playing = stateName; }
		public void Play(string stateName, int layer) { playing = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { playing = stateName; }
		public void SetBool(string n, bool v) { }
		public void SetTrigger(string n) { }
		public void SetFloat(string n, float v) { }
		public void SetInteger(string n, int v) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class AudioListener : Behaviour { public static float volume = 1f; }

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}
}
