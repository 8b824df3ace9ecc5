/*
 * Plays a random sound registered under clipName in 2D, logging and returning when no sound has
 * that name.
 */
using UnityEngine;

public class OnActivateSound : MonoBehaviour {
	
	public bool loop;
	public string clipName = string.Empty;
	public float volume = 1;
	
	public void play(){	
		AudioManager.Sound[] sounds = AudioManager.getSoundsByName(clipName);
		
		if(sounds.Length == 0){
			Debug.Log("THERE ARE NO SOUNDS WITH CLIP NAME " + clipName);
			return;
		}
		
		AudioManager.playRandom2DSound(sounds);		
	}
}
