/*
 * Holds a small gameplay state machine and applies game rules to collision pairs gathered by
 * CollisionRule. Each LateUpdate while IN_GAME it walks the pairs between
 * CollisionRule.beginProcessing and endProcessing: touching a killing collider reloads the Main
 * scene, entering a pressure plate presses it with the active body's colour, and leaving it may
 * release it. State changes are queued in nextState and applied at the end of LateUpdate, after
 * which gameplayStateChanged stays true until the next LateUpdate.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameplayState
    {
        EMPTY = 0,
        IN_GAME
    }

    public GameplayState gameplayState = GameplayState.EMPTY;
    public bool gameplayStateChanged = false;

    /// <summary>
    /// nextState EMPTY means no change is requested.
    /// </summary>
    private GameplayState nextState;
    private GameplayState previousState;

    private bool nextStateForceChange;

    /// <summary>
    /// Starts directly in IN_GAME with the changed flag set, so the first Update sees the
    /// transition.
    /// </summary>
    private void Awake()
    {
        gameplayStateChanged    = true;
        gameplayState           = GameplayState.IN_GAME;
    }

    // Use this for initialization

    private void Start()
    {
        AudioManager.playGameSoundtrack(1.0f);
    }

    // Update is called once per frame
    
    private void Update()
    {
        if(gameplayStateChanged)
        {
            if(gameplayState == GameplayState.IN_GAME)
            {
            }
        }

        if(gameplayState == GameplayState.IN_GAME)
        {
        }
    }

    private void LateUpdate()
    {
        if(gameplayState == GameplayState.IN_GAME)
        {
            handleCollisions();
        }

        // Switch gameplay state if the next one is valid.
        if(nextState != gameplayState && nextState != GameplayState.EMPTY 
        || nextStateForceChange)
        {
            // The condition reads (differs and not EMPTY) or forced, since && binds tighter than
            // ||; a forced change is applied even to the same state or to EMPTY.
            previousState       = gameplayState;
            gameplayState       = nextState;
            nextState           = GameplayState.EMPTY;
            gameplayStateChanged= true;
            nextStateForceChange= false;
        }

        else
        {
            gameplayStateChanged = false;
        }
    }

    private void killPlayer()
    {
        Application.LoadLevel("Main");
    }

    // Utility functions for specifiying collision behaviour.

    private static GameObject pairHas<T>(CollisionRule.Pair pair) where T : Component
    {
        // Returns whichever object of the pair carries T, checking first before second, or null
        // when neither does or a side is missing.
        if(pair.first == null || pair.second == null)
        {
            Debug.Log("NOTE(Bratenex): Undefined collision behaviour - missing one part of a pair.");
            
            return null;
        }

        if(pair.first.GetComponent<T>()) return pair.first;
        if(pair.second.GetComponent<T>()) return pair.second;

        return null;
    }

    /// <summary>
    /// Expects reference to be one of the pair; any other object yields first.
    /// </summary>
    private static GameObject pairOther(CollisionRule.Pair pair, GameObject reference)
    {
        return (pair.first == reference) ? pair.second : pair.first;
    }

    /// <summary>
    /// The stored normal is negated when reference is the first object, e.g. first = player gives
    /// -pair.normal.
    /// </summary>
    private static Vector3 pairNormal(CollisionRule.Pair pair, GameObject reference)
    {
        return (pair.first == reference) ? -pair.normal : pair.normal;
    }

    // Introduce specific collision behaviour here.
    private void handleCollisions()
    {
        // Pairs are read only between beginProcessing and endProcessing.
        CollisionRule.beginProcessing();

        for(int i = 0; i < CollisionRule.pairCount; i++)
        {
            CollisionRule.Pair currentPair = CollisionRule.pairs[i];

            // Player should get killed if it collides with a killing collider.
            if(currentPair.type == "OnControllerColliderHit")
            {
                GameObject playerCollider;

                // A pair counts only when one side has an FPSInputController; the other side must
                // carry a CollisionRule with canKill to reload the Main scene.
                if((playerCollider = pairHas<FPSInputController>(currentPair)) != null)
                {
                    GameObject killCollider = pairOther(currentPair, playerCollider);
                    CollisionRule killRule  = killCollider.GetComponent<CollisionRule>();

                    if(killRule)
                    {
                        if(killRule.canKill)
                        {
                            killPlayer();
                        }

                        if(killRule.isPressurePlate)
                        {
                        }
                    }
                }
            }

            // Entering a plate presses it only if the active body's colour matches; that body's
            // index is then stored so the exit branch can tell which body holds the plate.
            if(currentPair.type == "OnTriggerEnter")
            {
                GameObject playerCollider;

                if((playerCollider = pairHas<FPSInputController>(currentPair)) != null)
                {
                    GameObject triggerCollider  = pairOther(currentPair, playerCollider);
                    CollisionRule triggerRule   = triggerCollider.GetComponent<CollisionRule>();

                    if(triggerRule && triggerRule.isPressurePlate)
                    {
                        FPSInputController inputController = playerCollider.GetComponent<FPSInputController>();

                        int color = inputController.splits[inputController.selectedSplit].colorId;

                        PressurePlate plate = triggerCollider.GetComponent<PressurePlate>();
                        plate.activate(color); 

                        if(color == plate.colorId)
                        {
                            plate.pressedBySplit = inputController.selectedSplit;
                        }

                        // The exits are checked only inside the pressure-plate branch, so an exit
                        // trigger must also be a plate. level1Exit sets LEVEL_ID to 4 before
                        // reloading Main, and Game.Awake then loads level 4.
                        if(triggerCollider.name == "level1Exit")
                        {
                            Game.LEVEL_ID = 4;
                            Application.LoadLevel("Main");
                        }

                        if(triggerCollider.name == "level2Exit")
                        {
                            Application.LoadLevel("EndScreen");
                        }
                    }
                }
            }

            if(currentPair.type == "OnTriggerExit")
            {
                GameObject playerCollider;

                if((playerCollider = pairHas<FPSInputController>(currentPair)) != null)
                {
                    GameObject triggerCollider = pairOther(currentPair, playerCollider);
                    CollisionRule triggerRule = triggerCollider.GetComponent<CollisionRule>();

                    if(triggerRule)
                    {
                        if(triggerRule.isTarget)
                        {
                        }

                        if(triggerRule.isPressurePlate)
                        {
                            FPSInputController inputController = playerCollider.GetComponent<FPSInputController>();
                            PressurePlate plate = triggerCollider.GetComponent<PressurePlate>();
                            int holder = plate.pressedBySplit;

                            // A split switched away from stays on the plate and keeps it pressed.
                            // The split that pressed it releases it on leaving, also once it has
                            // changed colour or been merged away.
                            int color = (holder == inputController.selectedSplit
                                      || holder >= inputController.splitCount
                                      || inputController.splits[holder].colorId != plate.colorId)
                                      ? plate.colorId
                                      : inputController.splits[inputController.selectedSplit].colorId;

                            // The short-circuit order matters: splits[holder] is read only once
                            // holder is below splitCount. Example: a red plate held by body 0;
                            // switching to green body 1 moves the character off it, body 0 is
                            // still red, so deactivate gets green and the plate stays pressed. If
                            // body 0 itself walks off, holder equals selectedSplit and the plate's
                            // own colour releases it.
                            plate.deactivate(color);
                        }
                    }
                }
            }
        }

        CollisionRule.endProcessing();
    }
}
