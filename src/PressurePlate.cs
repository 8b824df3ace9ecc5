/*
 * Reacts to a body of the matching colour: activate and deactivate each fire once per press,
 * passing activateTargets to Target's signal dispatch and playing particles and a sound.
 * wasTriggered blocks repeat signals while pressed, and RestartLevelCallback clears it.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour {
	
	public string[] activateTargets;
    public int colorId;

    public ParticleSystem particles;
    public AudioSource audioSource;

    private bool wasTriggered;

    // The split that stepped on with the plate's colour; GameManager sets and reads it.
    public int pressedBySplit;
	
	void Start (){
		RestartLevelCallback();
	}
	
	void Update (){
		
	}

	public void activate(int colorId)
    {
        // A different colour, or a second press without a release in between, does nothing.
        if(!wasTriggered && this.colorId == colorId)
        {
            wasTriggered = true;
            Target.dispatchActivateSignal(activateTargets);

            particles.Play();
            
            audioSource.clip = AudioManager.sounds.plateUp.clip;
            audioSource.Play();
        }
	}
	
	public void deactivate(int colorId)
    {
        if(wasTriggered && this.colorId == colorId)
        {
            wasTriggered = false;
            Target.dispatchDeactivateSignal(activateTargets);

            particles.Stop();
            
            audioSource.clip = AudioManager.sounds.plateDown.clip;
            audioSource.Play();
        }
	}
	
	public void toggle(int colorId)
    {
        
	}

    public void RestartLevelCallback()
    {
        wasTriggered = false;
    }
}
