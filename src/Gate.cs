/*
 * Opens a gate, turning off its collider and renderer, once activate has been called
 * triggersRequired times more than deactivate; the count stays within 0 to triggersRequired.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    public BoxCollider  collider;
    public MeshRenderer renderer;

    public int triggersRequired;
    
    private int triggersFired   = 0;
    private bool opened;

    private void Start()
    {
        RestartLevelCallback();
    }
	
    private void Update()
    {
        if(opened)
        {
            collider.enabled = false;
            renderer.enabled = false;
        }

        else
        {
            collider.enabled = true;
            renderer.enabled = true;
        }
    }

    public void activate()
    {
        // Example with triggersRequired 2: two activates open it, one deactivate closes it, and a
        // third activate cannot push the count past 2.
        triggersFired = Mathf.Clamp(++triggersFired, 0, triggersRequired);
        opened = triggersFired == triggersRequired;
    }
    
    public void deactivate()
    {
        triggersFired = Mathf.Clamp(--triggersFired, 0, triggersRequired);
        opened = triggersFired == triggersRequired;
    }

    public void RestartLevelCallback()
    {
        triggersFired = 0;
        opened = false;
    }
}
