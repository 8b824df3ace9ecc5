/*
 * Plays a random Sound, picked by its field name in AudioManager's sound list, on this object's
 * own AudioSource. Any playback is stopped on Start, and the lookup returns early when the name
 * has no match.
 */
using UnityEngine;

public class AudioSourcePlayer : MonoBehaviour {

	private AudioSource source;

	private AudioManager.Sound sound;

	public string clipName = string.Empty;


	// Use this for initialization
	void Start () {
		source = gameObject.GetComponent<AudioSource> ();
		RestartLevelCallback ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void play () {
		Debug.Log ("Here");

		// An empty result is caught before the call, because playRandom3DSound needs at least one
		// Sound.
		AudioManager.Sound[] sounds = AudioManager.getSoundsByName (clipName);

		if (sounds.Length == 0) {
			Debug.Log ("THERE ARE NO SOUNDS WITH CLIP NAME " + clipName);
			return;
		}

		AudioManager.playRandom3DSound (source, sounds);
	}

	public void RestartLevelCallback() {
		source.Stop ();
	}
}
