/*
 * A color-matched, one-shot switch: the first activate call carrying this object's colorId looks
 * up each name in activateTargets and activates that object's MovingPlatform, then plays this
 * object's particles and audio. wasTriggered blocks repeat calls until RestartLevelCallback clears
 * it, and Start also calls it. The static dispatch methods can be called without an instance.
 */
using UnityEngine;

public class Target : MonoBehaviour {

    public string[] activateTargets;
    public ParticleSystem particles;
    public AudioSource audioSource;

    public int colorId;

    bool wasTriggered;

    void Start()
    {
        RestartLevelCallback();
    }

    void Update()
    {
    }

    public static void dispatchActivateSignal(string[] activateTargets)
    {
        foreach (var targetName in activateTargets)
        {
            GameObject target = GameObject.Find(targetName);
            // Names with no matching active object are skipped silently.
            if(target == null)
            {
                continue;
            }
            MovingPlatform movingPlatform = target.GetComponent<MovingPlatform>();
            if(movingPlatform)
            {
                // The target's OnActivateSound plays only when setActive returns true.
                if(movingPlatform.setActive(true))
                {
                    OnActivateSound sound = target.GetComponent<OnActivateSound>();
                    if (sound)
                    {
                        sound.play();
                    }
                }
            }
        }
    }

    public static void dispatchDeactivateSignal(string[] activateTargets)
    {
        foreach (var targetName in activateTargets)
        {
            GameObject target = GameObject.Find(targetName);
            if (target == null)
            {
                continue;
            }
            MovingPlatform movingPlatform = target.GetComponent<MovingPlatform>();
            if (movingPlatform)
            {
                movingPlatform.deactivate();
            }
        }
    }

    public void activate(int colorId)
    {
        // A target with colorId 2 ignores activate(1).
        if (wasTriggered || this.colorId != colorId)
        {
            return;
        }
        wasTriggered = true;
        dispatchActivateSignal(activateTargets);

        particles.Play();
        audioSource.Play();
    }

    public void RestartLevelCallback()
    {
        wasTriggered = false;
    }
}
