/*
 * Loads level prefabs into the scene and manages cursor lock. Awake loads the level named by
 * LEVEL_ID, or level 3 when it is -1; later changes are requested through startLevel and carried
 * out in LateUpdate. LateUpdate also reloads the current level when its model file's write time
 * changes on disk, keeping the player where it is for such reloads. inFocus, set when the cursor
 * is locked, gates FPSInputController.Update.
 */
using System;
using UnityEngine;
using System.IO;

public class Game : MonoBehaviour{
    private GameObject level;
    public GameObject character;

    /// <summary>
    /// Recreated empty on every level change, so anything parented to it goes with the old level.
    /// </summary>
    public static GameObject transientLevelContainer;
    
    public static float globalMouseSensitivity = 4.0f;
    public static int globalMouseLookY = 1;
	public static int currentLevel = -1;
	 
	/// <summary>
	/// Pending level index, or -1 when none; LateUpdate consumes it.
	/// </summary>
	private static int changeLevelSignal = -1;
	private static int changeLevelSignalAfterTransition = -1;
    
    public static bool inFocus;

    /// <summary>
    /// Level whose file is watched and its last seen write time; hotswapCheckTime limits checks to
    /// one every 0.5 s of real time.
    /// </summary>
    private int hotswapLevel = -1;
    private System.DateTime hotswapTimestamp;
    private float hotswapCheckTime = 0.0f;

    public static Vector3 spawnLocation;
    
    // If the value is -1, level 3 is loaded on start.
    public static int LEVEL_ID = -1;

	void Awake(){
        // Statics outlive a scene reload, so these are reset before the first load. LEVEL_ID is
        // left as is, so a value set before reloading the scene picks the level.
        currentLevel = -1;
        changeLevelSignal = -1;
        changeLevelSignalAfterTransition = -1;

        changeLevel(LEVEL_ID == -1 ? 3 : LEVEL_ID);
		lockMouseReleaseBuild();
	}

    /// <summary>
    /// Only in builds; in the editor the cursor stays free until the game view is clicked, see
    /// handleEditorCursor.
    /// </summary>
    public static void lockMouseReleaseBuild()
    {
        if(!Application.isEditor)
        { 
            Cursor.lockState    = CursorLockMode.Locked;
            Cursor.visible      = false;

            inFocus = true;
        }
    }

    private void changeLevel(int levelIndex)
    {
        GameObject levelPrefab = Resources.Load<GameObject>("Levels/Level_" + levelIndex);

        // A missing prefab falls back to level 0.
        if(levelPrefab == null)
        {
            changeLevel(0);
            
            return;
        }

        int previousLevel   = currentLevel;
        currentLevel        = levelIndex;

        // Loading the index that is already current counts as a hotswap, so the character keeps
        // its position; e.g. with level 2 loaded, changeLevel(2) reloads it without moving the
        // player.
        bool wasHotswap     = previousLevel == currentLevel && previousLevel != -1;

        // Immediate destruction removes the old level's spawn points before the tag search below,
        // so only the new level's are found.
        DestroyImmediate(transientLevelContainer);
        DestroyImmediate(level);

        transientLevelContainer         = new GameObject();
        transientLevelContainer.name    = "TransientLevelContainer";
        level = GameObject.Instantiate(levelPrefab, Vector3.zero, Quaternion.identity);

        GameObject[] spawnPoints        = GameObject.FindGameObjectsWithTag("SpawnPoint");
        
        // The first tagged spawn point returned is used.
        GameObject spawnPoint = (spawnPoints.Length > 0) ? spawnPoints[0] : null;
        
        if(!wasHotswap)
        {
            character.transform.position    = spawnPoint.transform.position;
            spawnLocation = spawnPoint.transform.position;
        }  
    }   

    /// <summary>
    /// Only the first request is kept; further calls are ignored until LateUpdate consumes it.
    /// </summary>
    public static void startLevel(int levelIndex)
    {
        if(changeLevelSignalAfterTransition == -1 
        && changeLevelSignal == -1)
        {
            changeLevelSignal = levelIndex;
        }
    }
	
    /// <summary>
    /// Rather than reloading, sends RestartLevelCallback through UnityUtils.BroadcastAll; Gate,
    /// MovingPlatform and PressurePlate reset their own state in that method.
    /// </summary>
    public static void restartLevel()
    {
        UnityUtils.BroadcastAll("RestartLevelCallback", null);
    }

	private void LateUpdate(){
        if(currentLevel != -1 && Time.realtimeSinceStartup - hotswapCheckTime > 0.5)
        {
            hotswapCheckTime = Time.realtimeSinceStartup;

            string path = Path.Combine(Application.dataPath, "Resources/Levels/Level_" + currentLevel + ".fbx");
            
            FileInfo info               = new FileInfo(path);
            System.DateTime timestamp   = info.LastWriteTime;

            // The first check after a level change only records the time, so loading a level never
            // triggers a reload by itself.
            if(hotswapLevel != currentLevel)
            {
                hotswapLevel        = currentLevel;
                hotswapTimestamp    = timestamp;
            }
            
            // A changed write time requests the current index again, which changeLevel treats as a
            // hotswap.
            if(timestamp != hotswapTimestamp)
            {
                hotswapTimestamp    = timestamp;
                startLevel(currentLevel);
            }
        }

        // Change level if the trigger signal signifies a new level.
        if(changeLevelSignal != -1)
        {
            changeLevel(changeLevelSignal);

            changeLevelSignal = -1;
        }

        handleEditorCursor();
	}

    // Editor-only lock/unlock cursor/mouse toggle.
    // Devs can play the game with their mouse outside the game window.
    // Without toggle, they need to use alt+f4/task manager to kill.
    public static void handleEditorCursor()
    {
        // Clicking locks the cursor and restores focus in editor and builds alike; unlocking
        // through Escape or a visible cursor happens only in the editor.
        if(Input.GetMouseButtonDown(0))
        {
            Cursor.lockState    = CursorLockMode.Locked;
            Cursor.visible      = false;
            
            inFocus = true;
        }

        if(Input.GetKeyDown(KeyCode.Escape) 
        || (inFocus && Cursor.visible))
        {
            if(Application.isEditor)
            {
                Cursor.lockState    = CursorLockMode.None;
                Cursor.visible      = true;

                inFocus = false;
            }
        }
    }
}
