// Stand-in for the Unity engine's sound. No sound is made: a clip is a name and a length, a source
// knows whether it is still playing by the clock, and each Play is listed for the host to print. A
// mixer keeps the values of the parameters it exposes. Leaves out spatial sound, effects and snapshots.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public enum AudioRolloffMode { Linear }

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// The names of the clips started in this frame.
		/// </summary>
		public static readonly List<string> played = new List<string>();

		public AudioClip clip;
		public float volume = 1, pitch = 1, spatialBlend, maxDistance = 500;
		public bool loop, playOnAwake;
		public AudioRolloffMode rolloffMode;
		public AudioMixerGroup outputAudioMixerGroup;
		bool playing;
		float startTime;

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			startTime = Time.time;
			played.Add(clip.name);
		}

		public void Stop() { playing = false; }

		// Plays until stopped, or, unless it loops, until the clip's length has run at its pitch.
		public bool isPlaying { get { return playing && (loop || (Time.time - startTime) * pitch < clip.length); } }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

		/// <summary>
		/// Exposes the named parameters, each at 0 dB.
		/// </summary>
		public AudioMixer(params string[] exposedParameters) { foreach (string p in exposedParameters) exposed[p] = 0; }

		public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }

		public bool SetFloat(string name, float value)
		{
			if (!exposed.ContainsKey(name)) return false;
			exposed[name] = value;
			return true;
		}
	}
}
