/*
 * Shows the end screen scaled to the window, and on any left click sets Game.LEVEL_ID and loads
 * the MainMenu scene.
 */
using UnityEngine;

public class EndScreenScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		EndScreen.init();
	}
	
	// Update is called once per frame
	void Update () {
		Game.handleEditorCursor();

		if(Input.GetMouseButtonDown(0)){
			Game.LEVEL_ID = 3;
			Application.LoadLevel("MainMenu");
		}
	}

	void OnGUI() {
		// Example: a 1280x720 window gives ratios of about 0.667 on both axes, so the 1920x1080
		// layout fills it exactly.
		float xRatio = Screen.width / 1920f;
		float yRatio = Screen.height / 1080f;

		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(xRatio, yRatio, 1f));
		
		EndScreen.draw_background(0, 0, 1, 1, 1, 1);
	}
}
