// Stands in for UnityEngine's ParticleSystem (legacy 5.x members), Animator, AudioSource/AudioClip: state only, nothing drawn or played
// (a source plays only with a clip).

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// inspector values (Unity's defaults); the host may set them on its prefabs
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public bool loop { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		bool pPlaying;
		bool pPaused;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public bool isPlaying => pPlaying && !pPaused;

		public void Play() { pPlaying = clip != null; pPaused = false; }
		public void Stop() { pPlaying = false; pPaused = false; }
		public void Pause() { pPaused = true; }
		public void UnPause() { pPaused = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
