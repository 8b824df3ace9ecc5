/*
 * Drives a first-person character that can be divided into up to three coloured bodies, each with
 * its own camera shown side by side. Update reads mouse and keys, moves the active body through
 * the CharacterMotor, and ends with syncCameras, which saves the active body's pose into the
 * splits array and then lays out cameras and hovering ghosts for every slot. Splitting and merging
 * only post a SplitEvent or MergeEvent; syncCameras animates the viewport layout for 0.1 s and
 * only then commits the new splitCount. The static colour helpers define which colours split into
 * which and what two colours merge into.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent (typeof(CharacterMotor))]
public class FPSInputController : MonoBehaviour
{
    /// <summary>
    /// Colour ids stored in Split.colorId and passed to targets and plates; mapColorToTexture and
    /// mapColorToMaterial turn them into the overlay and ghost assets below.
    /// </summary>
    private const int COLOR_RED     = 0x0;
    private const int COLOR_GREEN   = 0x1;
    private const int COLOR_BLUE    = 0x2;
    private const int COLOR_CYAN    = 0x3;
    private const int COLOR_MAGENTA = 0x4;
    private const int COLOR_YELLOW  = 0x5;
    private const int COLOR_WHITE   = 0x6;

	private CharacterMotor motor;
    
    // Texture assets for screen overlays.
    public Texture2D overlayRed;
    public Texture2D overlayGreen;
    public Texture2D overlayBlue;

    public Texture2D overlayCyan;
    public Texture2D overlayMagenta; 
    public Texture2D overlayYellow;
    public Texture2D overlayWhite;

    // Material assets for ghosts.
    public Material materialRed;
    public Material materialGreen;
    public Material materialBlue;

    public Material materialCyan;
    public Material materialMagenta;
    public Material materialYellow;
    public Material materialWhite;

    // Used for mouse look.
    public float rotationY = 0.0f;
    /// <summary>
    /// rotationY is clamped between these, so at 89 the camera stops one degree short of looking
    /// straight up or down.
    /// </summary>
    public float minimumY = -89.0f;
    public float maximumY = 89.0f;

    // Y rotation and main camera are children of this game object.
    public GameObject cameraRoot;
    public GameObject playerCamera;

    // Prefab for kill trail.
    public GameObject trail;

    /// <summary>
    /// Non-null while a new camera slot is animating in; timestamp is the Time.time at which the
    /// split began.
    /// </summary>
    public class SplitEvent
    {
        public float timestamp;
    }

    /// <summary>
    /// Pending merge: toExpand is the lower slot that keeps the merged colour, toCollapse the
    /// higher slot whose camera shrinks away and whose data is removed, and selectedAfter the slot
    /// made active once the animation ends.
    /// </summary>
    public class MergeEvent
    {
        public int toExpand;
        public int toCollapse;
        public int selectedAfter;

        public float timestamp;
    }

    // Cameras for each split.
    // Three at most.
    public GameObject[] splitCameras = new GameObject[3];
    /// <summary>
    /// Index i of splitCameras, splitGhosts and splits describes the same body. Only slots below
    /// splitCount are live, but syncCameras touches all three entries of each array every frame.
    /// </summary>
    public GameObject[] splitGhosts = new GameObject[3];
    public Split[]      splits = new Split[3];

    /// <summary>
    /// The character's real transform belongs to this slot; syncCameras copies it back into splits
    /// every frame.
    /// </summary>
    public int selectedSplit;
    public int splitCount = 1;

    public SplitEvent splitEvent;
    public MergeEvent mergeEvent;

    /// <summary>
    /// Set by the ray in Update. mergeRayIndex keeps its last value when the ray hits nothing, so
    /// the merge check in handleInput tests mergeRay as well.
    /// </summary>
    public bool mergeRay = false;
    public int mergeRayIndex = -1;

    private AudioSource walkSource;
    private AudioSource jumpSource;

    /// <summary>
    /// Saved pose of one body: selectSplit restores position, rotation and rotationY from it, and
    /// syncCameras places that body's camera from the world-space camera pose.
    /// </summary>
    public struct Split
    {
        public Vector3 position;
        public Quaternion rotation;

        public float rotationY;

        public Vector3 cameraPosition;
        public Quaternion cameraRotation;

        public int colorId;
    }

    /// <summary>
    /// The primary pairs work in either order, e.g. mergeColor(COLOR_GREEN, COLOR_RED) matches the
    /// second block and gives yellow. Every other combination, including two equal colours or any
    /// secondary colour, yields white.
    /// </summary>
    public static int mergeColor(int colorA, int colorB)
    {
        if(colorA == COLOR_RED && colorB == COLOR_GREEN)    return COLOR_YELLOW;
        if(colorA == COLOR_BLUE && colorB == COLOR_GREEN)   return COLOR_CYAN;
        if(colorA == COLOR_RED && colorB == COLOR_BLUE)     return COLOR_MAGENTA;

        if(colorB == COLOR_RED && colorA == COLOR_GREEN)    return COLOR_YELLOW;
        if(colorB == COLOR_BLUE && colorA == COLOR_GREEN)   return COLOR_CYAN;
        if(colorB == COLOR_RED && colorA == COLOR_BLUE)     return COLOR_MAGENTA;

        return COLOR_WHITE;
    }

    /// <summary>
    /// Reverse of mergeColor for the secondaries: element 0 goes to the new body and element 1
    /// stays with the current one. White splits into cyan and red; primaries return null, which
    /// handleInput treats as not splittable.
    /// </summary>
    public static int[] splitColor(int color)
    {
        if(color == COLOR_YELLOW)   return new int[]{COLOR_RED, COLOR_GREEN};
        if(color == COLOR_CYAN)     return new int[]{COLOR_BLUE, COLOR_GREEN};
        if(color == COLOR_MAGENTA)  return new int[]{COLOR_RED, COLOR_BLUE};
        if(color == COLOR_WHITE)    return new int[]{COLOR_CYAN, COLOR_RED};

        return null;
    }

    private Texture2D mapColorToTexture(int color)
    {
        if(color == COLOR_RED)      return overlayRed;
        if(color == COLOR_GREEN)    return overlayGreen;
        if(color == COLOR_BLUE)     return overlayBlue;

        if(color == COLOR_CYAN)     return overlayCyan;
        if(color == COLOR_MAGENTA)  return overlayMagenta;
        if(color == COLOR_YELLOW)   return overlayYellow;
        if(color == COLOR_WHITE)    return overlayWhite;

        return null;
    }

    private Material mapColorToMaterial(int color)
    {
        if(color == COLOR_RED)      return materialRed;
        if(color == COLOR_GREEN)    return materialGreen;
        if(color == COLOR_BLUE)     return materialBlue;

        if(color == COLOR_CYAN)     return materialCyan;
        if(color == COLOR_MAGENTA)  return materialMagenta;
        if(color == COLOR_YELLOW)   return materialYellow;
        if(color == COLOR_WHITE)    return materialWhite;

        return null;
    }

    /// <summary>
    /// Fetched in Awake so the motor exists before Start and Update use it.
    /// </summary>
    private void Awake()
    {
        motor = GetComponent<CharacterMotor>();
    }
    
    void Start()
    {
        // Initialize the first split to prepare for orchestration.
        splits[0].colorId = COLOR_CYAN;

        // All three slots start at the spawn position, so a slot has a defined position before any
        // split makes it live.
        for(int i = 0; i < 3; ++i)
        {
            splits[i].position = transform.position;
        }

        // Initialize walk/jump sounds.
        walkSource = AudioManager.create3DSource(gameObject, true, 5.0f);
        walkSource.clip = AudioManager.sounds.walk.clip;

        jumpSource = AudioManager.create3DSource(gameObject, false, 5.0f);
        jumpSource.clip = AudioManager.sounds.jump.clip;
        
        if(Game.LEVEL_ID == 4)
        {
            this.transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        RestartLevelCallback();
    }

    /// <summary>
    /// First stores the active body's transform, pitch and camera pose in its slot. Then, for each
    /// of the three slots, it sets the overlay from the slot's colour and either animates the
    /// viewports for a pending split or merge or, with none pending, places the camera and ghost of
    /// each live slot and hides the rest.
    /// </summary>
    private void syncCameras()
    {
        splits[selectedSplit].position          = transform.position;
        splits[selectedSplit].rotation          = transform.rotation;
        splits[selectedSplit].rotationY         = rotationY;
        splits[selectedSplit].cameraPosition    = playerCamera.transform.position;
        splits[selectedSplit].cameraRotation    = playerCamera.transform.rotation;

        for(int i = 0; i < 3; ++i)
        {
            GameObject cam      = splitCameras[i];
            GameObject ghost    = splitGhosts[i];
            Camera      camComp = cam.GetComponent<Camera>();

            ScreenOverlay so = cam.GetComponent<ScreenOverlay>();
            so.texture = mapColorToTexture(splits[i].colorId);

            // Example with splitCount 2: the viewports shrink from width 0.5 at x = 0 and 0.5 to
            // width 1/3 at x = 0 and 1/3, while slot 2 grows from a zero-width rect at the right
            // edge to x = 2/3, width 1/3.
            if(splitEvent != null)
            {
                float fromLayout    = 1.0f / splitCount;
                float toLayout      = 1.0f / (splitCount + 1);
                
                float totalTime = 0.1f;
                // normTime goes from 0 to 1 over totalTime seconds; once it passes 1 the event is
                // finished.
                float normTime   = (Time.time - splitEvent.timestamp) / totalTime;

                Rect from   = new Rect(0.0f + fromLayout * i, 0, fromLayout, 1.0f);
                Rect to     = new Rect(0.0f + toLayout * i, 0, toLayout, 1.0f);

                if(i < splitCount)
                {
                    cam.SetActive(true);
                }

                else if(i == splitCount)
                {
                    cam.SetActive(true);
                    from = new Rect(1.0f, 0, 0, 1.0f);
                }

                camComp.rect = UnityUtils.LerpRect(from, to, normTime);

                // The count is committed and the event cleared inside this iteration, so the
                // remaining slots of this same loop already take the no-event branch below.
                if(normTime > 1.0f)
                { 
                    ++splitCount;
                    splitEvent = null;
                }
            }

            else if(mergeEvent != null)
            {
                // Example with splitCount 3 and toCollapse 2: the two kept viewports widen from
                // 1/3 to 1/2, and slot 2 shrinks to zero width at x = 1.
                float fromLayout    = 1.0f / splitCount;
                float toLayout      = 1.0f / (splitCount - 1);
                
                float totalTime = 0.1f;
                float normTime  = (Time.time - mergeEvent.timestamp) / totalTime;

                Rect from   = new Rect(0.0f + fromLayout * i, 0, fromLayout, 1.0f);
                Rect to     = new Rect(0.0f + toLayout * i, 0, toLayout, 1.0f);

                if(i < splitCount && i != mergeEvent.toCollapse)
                {
                    cam.SetActive(true);
                }

                else if(i == mergeEvent.toCollapse)
                {
                    cam.SetActive(true);
                    to = new Rect(0.0f + toLayout * i, 0, 0, 1.0f);
                }

                camComp.rect = UnityUtils.LerpRect(from, to, normTime);

                if(normTime > 1.0f)
                { 
                    // Example: with splitCount 3 and toCollapse 1 the count drops to 2 and
                    // splits[1] receives splits[2]; slot 2 keeps its old data but is no longer
                    // live.
                    --splitCount;

                    // The splits above the collapsed one move down a slot, so none is lost.
                    for(int k = mergeEvent.toCollapse; k < splitCount; ++k)
                    {
                        splits[k] = splits[k + 1];
                    }

                    // selectedSplit is set directly, not through selectSplit, so the character is
                    // not moved; the merged slot takes the character's current pose when
                    // syncCameras next stores it.
                    selectedSplit = mergeEvent.selectedAfter;
                    mergeEvent = null;
                }
            }

            else
            {
                float slotSize = 1.0f / splitCount;
                
                if(i < splitCount)
                {
                    cam.SetActive(true);
                    cam.transform.position  = splits[i].cameraPosition;
                    cam.transform.rotation  = splits[i].cameraRotation;

                    camComp.rect = new Rect(0.0f + slotSize * i, 0, slotSize, 1.0f);

                    ghost.SetActive(true);
                    // Ghosts hover between 0.10 and 0.20 units above the saved position, bobbing
                    // with a period of π seconds.
                    ghost.transform.position = splits[i].position 
                                             + new Vector3(0, 0.15f + Mathf.Sin(Time.time * 2.0f) * 0.05f, 0);
                    ghost.transform.rotation = splits[i].rotation;

                    // The active body's ghost has its collider off, so the merge ray from its
                    // camera does not hit the player's own ghost.
                    ghost.GetComponent<CapsuleCollider>().enabled = i != selectedSplit;
                }

                else
                {
                    ghost.SetActive(false);
                    cam.SetActive(false);
                }

                // Renderer.sharedMaterials returns a copy of the array, so it must be assigned back
                // for the change to show. Unlike materials, it makes no copy of each material.
                SkinnedMeshRenderer ghostRenderer = ghost.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>();
                Material[] materials = ghostRenderer.sharedMaterials;
                        materials[0] = mapColorToMaterial(splits[i].colorId);
                    ghostRenderer.sharedMaterials = materials;
            }
        }
    }

    /// <summary>
    /// Skipped entirely while Game.inFocus is false. The merge ray and input use the active camera,
    /// and syncCameras runs last so it saves the pose after this frame's look and body switches.
    /// </summary>
    void Update()
    {
        if(!Game.inFocus) return;

        GameObject cam = splitCameras[selectedSplit];
        
        int layerMask = (1 << 8) 
                      | (1 << 9)
                      | (1 << 10);

        RaycastHit[] hits = Physics.RaycastAll(cam.transform.position, cam.transform.forward, 5.0f, layerMask, QueryTriggerInteraction.Ignore);

        mergeRay = hits.Length > 0;

        if(mergeRay)
        {
            // Only the first hit is used; if it is not one of the ghost objects, IndexOf gives -1
            // and merging is refused.
            mergeRayIndex = Array.IndexOf(splitGhosts, hits[0].collider.gameObject);
        }

        handleMouseLook();

        motor.enabled = true;

        handleInput();

        updateWalkSound();

        syncCameras();
    }
    
    /// <summary>
    /// Yaw turns the whole character while pitch only tilts cameraRoot; e.g. input that would take
    /// rotationY to 95 is clamped to 89 and written negated as the x Euler angle.
    /// </summary>
    private void handleMouseLook()
    {
        // Mouse look: x-axis: rotate character around y-axis.
        transform.Rotate(0, Input.GetAxis("Mouse X") * Game.globalMouseSensitivity, 0);

        // Mouse look: y-axis: rotate main camera around x-axis.
        rotationY += Input.GetAxis("Mouse Y") * Game.globalMouseSensitivity * Game.globalMouseLookY;
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        cameraRoot.transform.localEulerAngles = new Vector3(-rotationY, cameraRoot.transform.localEulerAngles.y, 0);
    }

    /// <summary>
    /// Out-of-range requests are clamped, so scrolling past the first or last body picks the
    /// current one and does nothing. A switch zeroes velocity so momentum does not carry over, then
    /// teleports the character to the saved pose; the pose of the body being left was saved by the
    /// previous frame's syncCameras.
    /// </summary>
    private void selectSplit(int active)
    {
        active = Mathf.Clamp(active, 0, splitCount - 1);

        if(selectedSplit != active)
        {
            selectedSplit = active;

            motor.SetVelocity(Vector3.zero);

            transform.position              = splits[selectedSplit].position;
            transform.rotation              = splits[selectedSplit].rotation;
            rotationY                       = splits[selectedSplit].rotationY;
            cameraRoot.transform.localEulerAngles
                                            = new Vector3(-rotationY, cameraRoot.transform.localEulerAngles.y, 0);

            AudioManager.play2DSound(AudioManager.sounds.botSwitch);
        }
    } 

    /// <summary>
    /// Adds a red body at a fixed world position, moves the character there and makes it active,
    /// unless three bodies already exist, in which case expectedCount equals splitCount.
    /// MovingPlatform.setActive calls it for the platform named "rud".
    /// </summary>
    public void addRed()
    {
        int expectedCount = Math.Min(splitCount + 1, 3);

        if(splitCount != expectedCount)
        {
            this.splitEvent                 = new SplitEvent();
            this.splitEvent.timestamp       = Time.time;
            this.splits[expectedCount - 1].colorId    = COLOR_RED;
            this.splits[expectedCount - 1].position
                                            = new Vector3(-60.3599f, -1.470586f, -12.95087f);
            this.transform.position = new Vector3(-60.3599f, -1.470586f, -12.95087f);
            this.selectedSplit              = expectedCount - 1;
        }
    }

    private void handleInput()
    {
        // Get the input vector from keyboard or analog stick.
        Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        
        if(directionVector != Vector3.zero) 
        {
            // Get the length of the directon vector and then normalize it.
            // Dividing by the length is cheaper than normalizing when we already have the length anyway.
            float directionLength = directionVector.magnitude;
            // Example: the keyboard diagonal (1,0,1) has length 1.41, is clamped to 1 and stays 1
            // after squaring, so diagonal moves are no faster; a half-tilted stick gives 0.25, and
            // 0.125 with Walk held.
            directionVector /= directionLength;

            // Make sure the length is no bigger than 1.
            directionLength = Mathf.Min(1, directionLength);

            // Make the input vector more sensitive towards the extremes and less sensitive in the middle.
            directionLength *= directionLength;

            // Multiply the normalized direction vector by the modified length of walking velocity.
            if(Input.GetButton("Walk")) directionLength *= 0.5f;
            
            directionVector *= directionLength;

            if(!walkSource.isPlaying)
            {
                walkSource.Play();
            }
        }
        
        else if(motor.grounded)
        {
            walkSource.Stop();
        }

        // Being airborne always silences walking, even while movement keys are held.
        if(!motor.grounded)
        {
            walkSource.Stop();
        }

        // The input is in local space; rotating it by the character's yaw makes forward follow the
        // view.
        motor.inputMoveDirection = transform.rotation * directionVector;

        // Input for jumping.
        motor.inputJump = Input.GetButton("Jump");

        // Get input for selecting currently active split.
        if(Input.GetKeyDown(KeyCode.Alpha1) && splitCount > 0) { selectSplit(0); }
        if(Input.GetKeyDown(KeyCode.Alpha2) && splitCount > 1) { selectSplit(1); }
        if(Input.GetKeyDown(KeyCode.Alpha3) && splitCount > 2) { selectSplit(2); }

        // Scrolling down moves to the previous body and up to the next, both clamped in
        // selectSplit.
        if(Input.GetAxis("Mouse ScrollWheel") < 0.0f) { selectSplit(selectedSplit - 1); }
        if(Input.GetAxis("Mouse ScrollWheel") > 0.0f) { selectSplit(selectedSplit + 1); }

        // Input for level restart.
        if(Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel("Main");
        }

        // Input for color merging.
        if(Input.GetKeyDown(KeyCode.E) 
        && mergeRay
        && mergeRayIndex != -1
        && splitCount >= 2)
        {
            // Ordering by index makes the lower slot keep the merged colour and the higher one
            // collapse. A merge needs a ghost under the aim within 5 units and at least two
            // bodies.
            int from = mergeRayIndex < selectedSplit ? mergeRayIndex    : selectedSplit;
            int to   = mergeRayIndex < selectedSplit ? selectedSplit    : mergeRayIndex;

            int mergeResult = mergeColor(splits[from].colorId, splits[to].colorId);

            mergeEvent = new MergeEvent();
            mergeEvent.timestamp    = Time.time;
            mergeEvent.toExpand     = from;
            mergeEvent.toCollapse   = to;
            mergeEvent.selectedAfter= from;

            // The colour changes at once, while the count and the slot shift wait for the
            // animation in syncCameras.
            splits[from].colorId = mergeResult;

            AudioManager.play2DSound(AudioManager.sounds.merge);
        }

        // Input for color splitting.
        if(Input.GetKeyDown(KeyCode.Q))
        {
            // Example: a lone cyan body gives a new blue body in slot 1 and keeps green in slot 0,
            // and control moves to slot 1. The character stays put, so the next syncCameras saves
            // its pose into slot 1 and slot 0 is left at its last saved pose.
            int[] splitResult = splitColor(splits[selectedSplit].colorId);

            if(splitResult != null)
            {
                int expectedCount = Math.Min(splitCount + 1, 3);

                if(splitCount != expectedCount)
                {
                    splitEvent = new SplitEvent();
                    splitEvent.timestamp = Time.time;
                    splits[expectedCount - 1].colorId   = splitResult[0];
                    splits[selectedSplit].colorId       = splitResult[1];

                    selectedSplit = expectedCount - 1;

                    AudioManager.play2DSound(AudioManager.sounds.split);
                }
            }
        }
        
        if(Input.GetButtonDown("Fire1"))
        {
            // The shot ray has no length or layer limit, and every Target along it is activated
            // with the active body's colour, not only the first.
            Vector3 shootDirection = playerCamera.transform.forward;

            RaycastHit[] hits = Physics.RaycastAll(playerCamera.transform.position, shootDirection, float.PositiveInfinity);

            foreach(RaycastHit eachHit in hits)
            {
                Target target;

                if((target = eachHit.collider.gameObject.GetComponent<Target>()) != null)
                {
                    target.activate(splits[selectedSplit].colorId);
                }
            }

            // Visualize shot with kill trail.
            GameObject killTrail = Instantiate(trail);
                killTrail.transform.position    = playerCamera.transform.position;
                killTrail.transform.rotation    = Quaternion.LookRotation(shootDirection);
            KillTrail killComponent = killTrail.AddComponent<KillTrail>();
                killComponent.direction = shootDirection;

            AudioManager.playRandom2DSound(AudioManager.sounds.shoot);
        }

        if(Input.GetButtonDown("Fire2"))
        {
        }
    }

    private void RestartLevelCallback()
    {
        // Do nothing.
    } 

    private void OnSquish()
    {
    }

    private void OnLand(object[] parameters)
    {
    }

    private void OnJump()
    {
        jumpSource.Play();
    }

    private void updateWalkSound()
    {
    }
}
