/*
 * Checks AudioManager's 2D and 3D one-shot sounds and their cleanup, the replacement of the
 * manager on reload, mixer volume conversion and clamping, temporary dimming, and lookup by name.
 * It also covers the two components that play a clip chosen by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests {

	[Fact]
	public void Sound(){
		Play.load("Main");
		Assert.Contains("music", Play.sounds);

		AudioManager.Sound zap = AudioManager.sounds.zap;
		AudioManager.play2DSound(zap);
		AudioSource source = (AudioSource)Object.FindObjectsOfType(typeof(AudioSource)).Single(s => ((AudioSource)s).clip == zap.clip);
		// Pitch varies within ±5 % and volume within ±10 %; within 55 frames (1.1 s) the source is
		// destroyed.
		Assert.InRange(source.pitch, 0.95f, 1.05f);
		Assert.InRange(source.volume, 0.9f, 1.1f);
		Assert.True(AudioManager.isPlaying2DSound(zap));
		Play.frames(55);
		Assert.False(AudioManager.isPlaying2DSound(zap));
		Assert.False(source);

		AudioManager.play2DSound(zap);
		AudioManager.stop2DSound(zap);
		Assert.False(AudioManager.isPlaying2DSound(zap));

		AudioManager.play3DSoundAtPosition(zap, new Vector3(1, 2, 3));
		GameObject positional = GameObject.Find("New Game Object");
		Play.near(1, 2, 3, positional.transform.position);
		Assert.Equal(1, positional.GetComponent<AudioSource>().spatialBlend);
		Play.frames(55);
		Assert.False(positional);

		// Loading the scene again replaces the manager kept from before.
		AudioManager first = AudioManager.instance;
		Play.load("Main");
		Assert.False(first);
		Assert.Single(Object.FindObjectsOfType(typeof(AudioManager)));
	}

	[Fact]
	public void MixerVolumesAndDimming(){
		Play.load("Main");
		AudioManager.setMusicVolume(0.5f);
		AudioManager.instance.masterMixer.GetFloat("MusicVolume", out float dB);
		// Music volume 0.5 is stored as −40 dB and reads back as 0.5; a master volume of 2 is
		// clamped to 1.
		Assert.Equal(-40, dB, 0.001);
		Assert.Equal(0.5, AudioManager.getMusicVolume(), 0.001);
		AudioManager.setMasterVolume(2);
		Assert.Equal(1, AudioManager.getMasterVolume(), 0.001);

		AudioManager.setSoundsVolume(0.5f);
		AudioManager.dimSoundsTemporarily(1);
		Play.frames(25);
		Assert.Equal(0.1, AudioManager.getSoundsVolume(), 0.03);
		// A 2 s dim followed by a shorter one keeps the sounds near 0.1 for a further 1 s, and 1.6
		// s after that the set 0.5 is back.
		AudioManager.dimSoundsTemporarily(2);
		AudioManager.dimSoundsTemporarily(0.1f);
		Play.frames(50);
		Assert.Equal(0.1, AudioManager.getSoundsVolume(), 0.03);
		Play.frames(80);
		Assert.Equal(0.5, AudioManager.getSoundsVolume(), 0.001);
	}

	[Fact]
	public void SoundsByName(){
		Play.load("Main");
		// shoot yields its whole group, zap yields a single sound and an unknown name yields an
		// empty result.
		Assert.Same(AudioManager.sounds.shoot, AudioManager.getSoundsByName("shoot"));
		Assert.Same(AudioManager.sounds.zap, Assert.Single(AudioManager.getSoundsByName("zap")));
		Assert.Empty(AudioManager.getSoundsByName("zapp"));
	}

	[Fact]
	public void AudioSourcePlayerAndOnActivateSound(){
		Play.load("Main");
		GameObject gameObject = new GameObject();
		gameObject.AddComponent<AudioSource>();
		AudioSourcePlayer player = gameObject.AddComponent<AudioSourcePlayer>();
		OnActivateSound onActivate = gameObject.AddComponent<OnActivateSound>();
		Play.frames(1);

		player.clipName = "shoot";
		player.play();
		onActivate.clipName = "doorUp";
		onActivate.play();
		Assert.Equal(2, AudioSource.played.Count);
		// "shoot" picks one of the shoot sounds, so only the prefix is checked; each unknown name
		// logs the message once.
		Assert.StartsWith("shoot", AudioSource.played[0]);
		Assert.Equal("doorUp", AudioSource.played[1]);

		AudioSource.played.Clear();
		player.clipName = "nothing";
		player.play();
		onActivate.clipName = "nothing";
		onActivate.play();
		Assert.Empty(AudioSource.played);
		Assert.Equal(2, Debug.messages.Count(message => message == "THERE ARE NO SOUNDS WITH CLIP NAME nothing"));
	}
}
