// Stands in for UnityEngine's ParticleSystem (legacy 5.x members), Animator, AudioSource/AudioClip/AudioListener: state only, nothing drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool pPlaying;

		// inspector values (Unity's defaults); the host may set them on its prefabs
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public bool loop { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying => pPlaying;
		public void Play() { pPlaying = true; }
		public void Play(bool withChildren) { pPlaying = true; }
		public void Stop() { pPlaying = false; }
		public void Stop(bool withChildren) { pPlaying = false; }
		public void Pause() { pPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public bool IsAlive() => pPlaying;
		public bool IsAlive(bool withChildren) => pPlaying;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, object> pParams;

		public float speed { get; set; } = 1f;
		public string pLastState { get; private set; }	// stand-in only: last state passed to Play

		Dictionary<string, object> mParams => pParams ??= new Dictionary<string, object>();

		public void Play(string stateName) { pLastState = stateName; }
		public void Play(string stateName, int layer) { pLastState = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { pLastState = stateName; }
		public void SetTrigger(string name) { mParams[name] = true; }
		public void ResetTrigger(string name) { mParams[name] = false; }
		public void SetBool(string name, bool value) { mParams[name] = value; }
		public void SetInteger(string name, int value) { mParams[name] = value; }
		public void SetFloat(string name, float value) { mParams[name] = value; }
		public bool GetBool(string name) => mParams.TryGetValue(name, out object v) && v is bool b && b;
		public int GetInteger(string name) => mParams.TryGetValue(name, out object v) && v is int i ? i : 0;
		public float GetFloat(string name) => mParams.TryGetValue(name, out object v) && v is float f ? f : 0f;
	}

	public class AudioClip : Object
	{
		public float length { get; set; }	// seconds; a placeholder clip has 0
	}

	public class AudioSource : Behaviour
	{
		bool pPlaying;
		float pStart;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		// a non-looping clip stops by itself after its length
		public bool isPlaying => pPlaying && (loop || (clip != null && Time.time - pStart < clip.length));

		public void Play() { pPlaying = true; pStart = Time.time; }
		public void Stop() { pPlaying = false; }
		public void Pause() { pPlaying = false; }
		public void UnPause() { pPlaying = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
