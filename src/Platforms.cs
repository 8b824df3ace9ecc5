/*
 * Moves a platform through a list of waypoints in FixedUpdate. Active time minus a start delay is
 * mapped onto the path by wrapping, ping-ponging or clamping; the waypoint window containing it is
 * found, and position and rotation are interpolated from the previous waypoint, or the start pose
 * for the first. setActive counts trigger calls before starting or stopping, and
 * RestartLevelCallback restores the start pose and settings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Platform : MonoBehaviour
{
    /// <summary>
    /// Transform matrix from before the most recent move; MovingPlatform stores it each step.
    /// </summary>
    public Matrix4x4 previousLocalToWorldMatrix;
}

public class MovingPlatform : Platform
{
    [Serializable]
    public struct Waypoint
    {
        public Vector3 position;
        public Quaternion rotation;
        public float duration;
        public float wait;

        public int index;
    }

    public Waypoint[] waypoints;

    /// <summary>
    /// -1 makes each setActive call apply at once; any other value makes calls count toward it.
    /// </summary>
    public int triggersRequired = -1;
    public bool startActiveValue;
    public bool loop;
    public bool loopBounce;

    public float delay;
    
    private Vector3 originalPosition;
    private Quaternion originalRotation;

    private Vector3 previousPosition;
    private Quaternion previousRotation;
    
    private bool isMovingForward;
    private int triggersFired;
    private bool active;

    private float timeCounter; 

    private void Start()
    {
        originalPosition = transform.localPosition;
        originalRotation = transform.rotation;

        RestartLevelCallback();
    }
    
    private void RestartLevelCallback()
    { 
        transform.localPosition = originalPosition;
        transform.rotation      = originalRotation;

        previousPosition = transform.localPosition;
        previousRotation = transform.rotation;
        previousLocalToWorldMatrix = transform.localToWorldMatrix;

        isMovingForward = true;
        triggersFired = 0;
        active = startActiveValue;
        timeCounter = 0.0f;
    }

    private void FixedUpdate()
    {
        if(active)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step; the clock stops while
            // inactive.
            timeCounter += Time.deltaTime;
        }

        else
        {
            return;
        }

        float effectiveTime = Mathf.Max(timeCounter - delay, 0.0f);

        float wholeDuration = calculateWholeDuration();
        float cycledTimeCounter = 0.0f;
        
        if(loop)
        {
            int cycle = (int)(effectiveTime / wholeDuration);
            cycledTimeCounter = effectiveTime - cycle * wholeDuration;
        } 

        else if(loopBounce)
        {
            // Odd cycles run backward. Example with a 6 s path: effective time 8 gives cycle 1 and
            // maps to 6 - 2 = 4 s.
            int cycle = (int)(effectiveTime / wholeDuration);

            bool newIsMovingForward = (cycle % 2) == 0;

            if(newIsMovingForward != isMovingForward)
            {
                BroadcastMessage("OnLoopDirectionChange", SendMessageOptions.DontRequireReceiver);
            }

            isMovingForward = newIsMovingForward;

            if(newIsMovingForward)
            {
                cycledTimeCounter = effectiveTime - wholeDuration * cycle;
            }

            else
            {
                cycledTimeCounter = wholeDuration - (effectiveTime - wholeDuration * cycle);
            }
        }

        else
        {
            // Without looping, the platform stops at the end of the path.
            cycledTimeCounter = Mathf.Min(effectiveTime, wholeDuration);
        }

        float waypointStartTime = 0.0f; 
        int currentWaypoint = -1;
        float normalizedPathTime = -1;

        // Each waypoint owns a window of duration plus wait. With waypoints (2 s, wait 1) and (3
        // s, wait 0): at 2.5 s the first window matches and the fraction 1.25 is capped to 1,
        // holding at waypoint 0; at 4 s the second matches with fraction 1/3 between waypoints 0
        // and 1. If no window matches, the last waypoint's values remain.
        for(int i = 0; i < waypoints.Length; i++)
        {
            float normalizedTime = (cycledTimeCounter - waypointStartTime) 
                                 / (waypoints[i].duration + waypoints[i].wait);

            normalizedPathTime = (cycledTimeCounter - waypointStartTime) 
                               / waypoints[i].duration;
            currentWaypoint    = i;

            if(normalizedTime >= 0.0f && normalizedTime <= 1.0f)
            {
                normalizedPathTime = Mathf.Min(normalizedPathTime, 1.0f);
                break;
            }
            
            waypointStartTime += waypoints[i].duration + waypoints[i].wait;
        }

        Vector3 positionA   = (currentWaypoint == 0) ? originalPosition 
                                                     : waypoints[currentWaypoint - 1].position;
        Vector3 positionB   = waypoints[currentWaypoint].position;

        // The pose before this step is kept for stopAndMoveToPreviousPosition and
        // previousLocalToWorldMatrix.
        previousPosition = transform.localPosition;
        previousRotation = transform.rotation;
        previousLocalToWorldMatrix = transform.localToWorldMatrix;

        // Position is interpolated in local space, while rotation uses the world rotation.
        transform.localPosition    = Vector3.Lerp(positionA, positionB, normalizedPathTime);
        
        Quaternion rotationA = (currentWaypoint == 0) ? originalRotation 
                                                      : waypoints[currentWaypoint - 1].rotation;
        Quaternion rotationB = waypoints[currentWaypoint].rotation;

        transform.rotation = Quaternion.Slerp(rotationA, rotationB, normalizedPathTime);
    }

    /// <summary>
    /// With triggersRequired set, every call counts, and only the call that reaches the count and
    /// later ones change the state; e.g. triggersRequired 2 leaves the state alone on the first
    /// call. The platform named "rud" also gives the character a red body through addRed.
    /// </summary>
    public bool setActive(bool activateState)
    {
        bool wasActive = active;

        if(triggersRequired == -1 || (++triggersFired >= triggersRequired))
        {
            active = activateState;

            if (name == "rud")
            {
                FPSInputController controller = GameObject.Find("Character").GetComponent<FPSInputController>();
                controller.addRed();
            }

        }

        // Reports whether the state changed.
        return active != wasActive;
    }
    
    /// <summary>
    /// Only lowers the count; the platform keeps its current active state.
    /// </summary>
    public void deactivate()
    {
        --triggersFired;
    }

    public void toggle()
    {
        setActive(!active);
    }

    /// <summary>
    /// Halts and moves back halfway toward the pose before the last step, e.g. to 9 from 10 when
    /// the previous position was 8, while rotation returns fully.
    /// </summary>
    public void stopAndMoveToPreviousPosition()
    {
        active = false;

        transform.localPosition = (transform.localPosition + previousPosition) / 2.0f;
        transform.rotation      = previousRotation;
    }

    // Computes the time it takes to cycle through a platform's full path.
    private float calculateWholeDuration()
    {
        float duration = 0.0f;

        foreach(Waypoint waypoint in waypoints)
        {
            duration += waypoint.duration + waypoint.wait;
        }

        return duration;
    }
}
