/*
 * Shows the start screen scaled to the window, and on any left click sets Game.LEVEL_ID and loads
 * the Main scene. StartScreen1.init in Start loads the texture that OnGUI draws.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartScreen1.init();
	}
	
	// Update is called once per frame
	void Update () {
		Game.handleEditorCursor();

		if(Input.GetMouseButtonDown(0)){
			Game.LEVEL_ID = 3;
			Application.LoadLevel("Main");
		}
	}

	void OnGUI() {
		float xRatio = Screen.width / 1920f;
		float yRatio = Screen.height / 1080f;

		// This maps the 1920x1080 layout onto the actual window size.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(xRatio, yRatio, 1f));
		
		StartScreen1.draw_background(0, 0, 1, 1, 1, 1);
	}
}
