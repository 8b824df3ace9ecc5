/*
 * Keeps one audio manager alive across scene loads and offers static helpers that play sound
 * effects, loop a music track and read or set the mixer group volumes. Every static member reads
 * through instance, so none of them works before Awake has set it. A 2D effect gets its own
 * AudioSource on the manager object and is tracked in audioSources until Update destroys it once
 * it stops. A 3D effect plays on a source the caller passes in, or on a new object placed at a
 * given position. Each play randomizes pitch and volume around the Sound's settings, and
 * dimSoundsTemporarily makes Update ride the sounds group volume along defaultVolumeDimCurve.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using System.Reflection;
using System;


public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Pairs a clip with its base volume; randomizeSoundVolume spreads the volume it actually plays
    /// at around this value.
    /// </summary>
    [System.Serializable]
    public class Sound
    {
        public AudioClip clip;
        public float volume = 1.0f;
    }

    /// <summary>
    /// getSoundsByName looks these fields up by field name through reflection, so renaming a field
    /// changes the name callers must pass.
    /// </summary>
    [System.Serializable]
    public class Sounds
    {
        public Sound[] shoot;
        public Sound doorUp;
        public Sound plateUp;
        public Sound plateDown;
        public Sound zap;
        public Sound walk;
        public Sound split;
        public Sound merge;
        public Sound buttonClick;
        public Sound botSwitch;
		public Sound jump;
    }

    public AudioMixer masterMixer;
	public AudioMixerGroup musicGroup;
	public AudioMixerGroup soundsGroup;
	public AudioMixerGroup voicesGroup;

	/// <summary>
	/// Multiplies the sounds volume captured when a dim starts; Update reads it with x running from
	/// 0 upwards in units of the dim duration.
	/// </summary>
	public AnimationCurve defaultVolumeDimCurve;


	public float lowPitchRange = 0.95f;
	public float highPitchRange = 1.05f;

	/// <summary>
	/// Fractions of a Sound's volume that the random volume can fall below or rise above it.
	/// </summary>
	public float lowVolumeVariabilityPercentage = 0.1f;
	public float highVolumeVariabilityPercentage = 0.1f;

	public float defaultSoundMaxDistance = 5.0f;
	public float defaultCrossfadeTime = 5.0f;


	[SerializeField]
	public Sound _musicTrack;
	public static Sound musicTrack {
		get {
			return instance._musicTrack;
		}
	}

	[SerializeField]
	public Sounds _sounds = new Sounds();
	public static Sounds sounds {
		get {
			return instance._sounds;
		}
	}

	/// <summary>
	/// Created in Awake on the manager object; it is never added to audioSources, so Update's
	/// cleanup does not touch it.
	/// </summary>
	private AudioSource activeMusicSource;
	private bool soundsDimmed;
	private float soundsVolumeDimTime;
	/// <summary>
	/// Seconds since the current dim started, advanced in Update only while soundsDimmed is true.
	/// </summary>
	private float soundsVolumeDimTimer;
	/// <summary>
	/// Sounds group volume from 0 to 1, captured when a dim starts; the curve's value is applied as
	/// a factor of it.
	/// </summary>
	private float originalSoundsVolume;

	private List<AudioSource> audioSources;

	public static AudioManager instance = null;

	void Awake()
    {
		DontDestroyOnLoad (gameObject);
		// instance always points to the most recently awakened manager; the one kept from an
		// earlier load of the scene goes.
		if (instance != null) {
			Destroy (instance.gameObject);
		}
		instance = this;

		// spatialBlend 0 below makes the music fully 2D, so it plays at the same level wherever
		// the listener is.
		activeMusicSource = gameObject.AddComponent<AudioSource> ();
		activeMusicSource.playOnAwake = false;
		activeMusicSource.loop = true;
		activeMusicSource.volume = 1;
		activeMusicSource.pitch = 1;
		activeMusicSource.spatialBlend = 0;
		activeMusicSource.outputAudioMixerGroup = instance.musicGroup;


		soundsDimmed = false;

		audioSources = new List<AudioSource> ();
	}

	void Update() {
		if (soundsDimmed) {
			soundsVolumeDimTimer += Time.deltaTime;

			// Normalizes elapsed time by the dim duration, e.g. 1.5 s into a 3 s dim gives 0.5.
			float curvePoint = soundsVolumeDimTimer / soundsVolumeDimTime;
			float soundsVolume = defaultVolumeDimCurve.Evaluate (curvePoint) * originalSoundsVolume;

			setSoundsVolume (soundsVolume);

			Keyframe lastFrame = defaultVolumeDimCurve [defaultVolumeDimCurve.length - 1];

			// The dim ends once time passes the last key of the curve, which leaves the sounds
			// volume at the last value the curve gave.
			if (curvePoint > lastFrame.time) {
				soundsDimmed = false;
			}
		}

		// Runs backwards so RemoveAt does not shift an element that has not been checked yet.
		for (int i = audioSources.Count - 1; i >= 0; --i) {
			if (!audioSources [i].isPlaying) {
				Destroy (audioSources [i]);

				audioSources.RemoveAt (i);
			}
		}
	}

    #region create source methods

	/// <summary>
	/// spatialBlend 1 makes the source fully 3D, so the listener's distance and direction shape
	/// what is heard.
	/// </summary>
	public static AudioSource create3DSource(GameObject gameObject) {
		AudioSource source = createDefaultSource (gameObject);
		source.spatialBlend = 1;



		return source;
	}

	public static AudioSource create3DSource(GameObject gameObject, bool loop) {
		AudioSource source = createDefaultSource (gameObject);
		source.spatialBlend = 1;
		source.loop = loop;

		return source;
	}

	public static AudioSource create3DSource(GameObject gameObject, bool loop, float maxDistance) {
		AudioSource source = createDefaultSource (gameObject);
		source.spatialBlend = 1;
		source.loop = loop;
		source.maxDistance = maxDistance;

		return source;
	}

	/// <summary>
	/// Shared base for every created source: it stays silent until Play is called and routes to the
	/// sounds mixer group. With linear rolloff the volume falls to zero at maxDistance.
	/// </summary>
	private static AudioSource createDefaultSource(GameObject gameObject) {
		AudioSource source = gameObject.AddComponent<AudioSource> ();
		source.playOnAwake = false;
		source.loop = false;
		source.volume = 1;
		source.pitch = 1;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.maxDistance = instance.defaultSoundMaxDistance;
		source.outputAudioMixerGroup = instance.soundsGroup;

		return source;
	}
    #endregion

	public static void play2DSound(Sound sound) {
		AudioSource audioSource = createDefaultSource( instance.gameObject );
		audioSource.spatialBlend = 0;

		audioSource.clip = sound.clip;

		randomizeSoundPitch (audioSource, sound);
		randomizeSoundVolume (audioSource, sound);

		audioSource.Play ();

		instance.audioSources.Add (audioSource);
	}


	/// <summary>
	/// Matches by clip name, so any tracked source playing a clip with the same name counts, even
	/// one started from a different Sound.
	/// </summary>
	public static bool isPlaying2DSound(Sound sound) {
		foreach (AudioSource source in instance.audioSources ) {
			if (source.isPlaying && source.clip.name == sound.clip.name) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1; the
	/// array must hold at least one Sound.
	/// </summary>
	public static Sound playRandom2DSound(Sound[] sounds) {
		int soundIndex = UnityEngine.Random.Range (0, sounds.Length);
		Sound chosenSound = sounds [soundIndex];

		play2DSound (chosenSound);

		return chosenSound;
	}

	public static bool isPlayingOneOf2DSounds(Sound[] sounds) {
		foreach (Sound sound in sounds) {
			if (isPlaying2DSound (sound)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Removes every tracked source whose clip name matches, whether or not it is still playing.
	/// </summary>
	public static void stop2DSound(Sound sound) {
		for( int i = instance.audioSources.Count - 1; i >= 0; --i) {
			if (instance.audioSources [i].clip.name == sound.clip.name) {
				Destroy (instance.audioSources [i]);

				instance.audioSources.RemoveAt (i);
			}
		}
	}

    #region play3DSound methods

	/// <summary>
	/// Plays on the caller's source, which keeps its own position, spatial settings and lifetime;
	/// it is not added to audioSources.
	/// </summary>
	public static void play3DSound(AudioSource audioSource, Sound sound) {
		randomizeSoundPitch (audioSource, sound);
		randomizeSoundVolume (audioSource, sound);

		audioSource.clip = sound.clip;

		audioSource.Play ();
	}

	public static Sound playRandom3DSound(AudioSource audioSource, Sound[] sounds) {
		int soundIndex = UnityEngine.Random.Range (0, sounds.Length);
		Sound chosenSound = sounds[soundIndex];

		play3DSound (audioSource, chosenSound);

		return chosenSound;
	}

	/// <summary>
	/// The new object sits at the given position; neither it nor its source is added to
	/// audioSources.
	/// </summary>
	private static AudioSource createAudioSourceAtPosition(Vector3 position) {
		GameObject gameObject = new GameObject ();
		gameObject.transform.position = position;

		AudioSource source = create3DSource (gameObject);

		gameObject.AddComponent<DelayedAudioSourceDestroy> ();

		return source;
	}

	public static void play3DSoundAtPosition(Sound sound, Vector3 position) {
		AudioSource source = createAudioSourceAtPosition (position);

		play3DSound (source, sound);
	}

	public static void play3DSoundAtPosition(Sound sound, Vector3 position, float maxDistance) {
		AudioSource source = createAudioSourceAtPosition (position);
		source.maxDistance = maxDistance;

		play3DSound (source, sound);
	}

	public static Sound playRandom3DSoundAtPosition(Sound[] sounds, Vector3 position) {
		int soundIndex = UnityEngine.Random.Range (0, sounds.Length);
		Sound chosenSound = sounds[soundIndex];

		play3DSoundAtPosition (chosenSound, position);

		return chosenSound;
	}
    #endregion

	#region randomizeSoundStats

	public static void randomizeSoundPitch(AudioSource audioSource, Sound sound) {
		audioSource.pitch = UnityEngine.Random.Range (instance.lowPitchRange, instance.highPitchRange);
	}

	public static void randomizeSoundVolume(AudioSource audioSource, Sound sound)
	{
		// For a volume of 0.8 with both percentages at 0.1, low is 0.72 and high is 0.88.
		float low = sound.volume - sound.volume * instance.lowVolumeVariabilityPercentage;
		float high = sound.volume + sound.volume * instance.highVolumeVariabilityPercentage;

		audioSource.volume = UnityEngine.Random.Range (low, high);
	}
	#endregion

	#region soundtrack handling

	public static void playGameSoundtrack(float fadeTime = 1)
	{
		// Starts the music track from its beginning at the Sound's base volume, with no pitch or
		// volume randomization.
		instance.activeMusicSource.clip = musicTrack.clip;
		instance.activeMusicSource.volume = musicTrack.volume;


		instance.activeMusicSource.Play ();	
	}
	#endregion

	/// <summary>
	/// If a dim is already running and the new duration outlasts what is left of it, the duration
	/// is added to the current one. E.g. with 2 s set and 1.5 s gone, a request for 1 s makes it 3
	/// s. A shorter request changes nothing.
	/// </summary>
	public static void dimSoundsTemporarily(float duration) 
	{
		if (instance.soundsDimmed) {
			float timeRemaining = instance.soundsVolumeDimTime - instance.soundsVolumeDimTimer;

			if (duration > timeRemaining) {
				instance.soundsVolumeDimTime += duration;
			}
		} else {
			instance.soundsDimmed = true;
			instance.soundsVolumeDimTime = duration;
			instance.soundsVolumeDimTimer = 0;
			// Dimming scales from the sounds level at the time the dim starts.
			instance.originalSoundsVolume = getSoundsVolume ();
		}
	}

    #region volume handling

	/// <summary>
	/// Looks a name up against the field names of Sounds. A single Sound comes back as a
	/// one-element array, an array field comes back as it is, and an unknown name gives an empty
	/// array.
	/// </summary>
	public static AudioManager.Sound[] getSoundsByName(string clipName) {
		Sounds soundsObject = sounds; //to avoid too many function calls

		FieldInfo[] allFields = typeof(Sounds).GetFields ();

		foreach (FieldInfo field in allFields) {
			if (field.Name == clipName) {
				object soundItem = field.GetValue (soundsObject);

				if (soundItem is Sound) {
					return new Sound[] { (Sound)soundItem };
				} else {
					return (Sound[])soundItem;
				}
			}
		}

		return new Sound[]{ }; 
	}

	/// <summary>
	/// The group name is the name of an exposed parameter on masterMixer.
	/// </summary>
	private static float getGroupVolume(string group) {
		float dB;
		instance.masterMixer.GetFloat (group, out dB);

		//dB will be between -80 and 0 dB, we want it between 0 and 1 linearly
		// E.g. -20 dB gives 0.75. Values outside -80..0 clamp.
		return Mathf.InverseLerp (-80, 0, dB);
	}

	public static float getMusicVolume()
	{
		return getGroupVolume("MusicVolume");
	}

	public static float getSoundsVolume()
	{
		return getGroupVolume("SoundsVolume");
	}

	public static float getVoicesVolume()
	{
		return getGroupVolume("VoicesVolume");
	}

	public static float getMasterVolume()
	{
		return getGroupVolume("MasterVolume");
	}

	/// <summary>
	/// The 0 to 1 volume maps linearly onto -80..0 dB, e.g. 0.5 becomes -40 dB; Mathf.Lerp clamps
	/// values outside 0..1.
	/// </summary>
	public static void setGroupVolume(string group, float volume)
	{
		instance.masterMixer.SetFloat(group, Mathf.Lerp(-80, 0, volume));
	}

	public static void setMusicVolume(float volume) {
		setGroupVolume ("MusicVolume", volume);
	}

	public static void setSoundsVolume(float volume) {
		setGroupVolume ("SoundsVolume", volume);
	}

	public static void setVoicesVolume(float volume) {
		setGroupVolume ("VoicesVolume", volume);
	}

	public static void setMasterVolume(float volume) {
		setGroupVolume ("MasterVolume", volume);
	}
	#endregion
}
