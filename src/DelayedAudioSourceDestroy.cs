using UnityEngine;

/// <summary>
/// Destroys its object once the AudioSource on it has stopped playing.
/// </summary>
public class DelayedAudioSourceDestroy : MonoBehaviour {

	private AudioSource source;

	void Start () {
		source = GetComponent<AudioSource>();
	}

	void Update () {
		if(!source.isPlaying){
			Destroy(gameObject);
		}
	}
}
