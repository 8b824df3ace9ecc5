/*
 * Draws the split-screen HUD in 1920x1080 reference space, using the shared HudPsd layout. The
 * crosshair is centered in the selected split's column and turns active while the controller
 * reports mergeRay. Each split gets a number badge near the bottom and its color sign near the
 * top. Prompt labels appear only when splitting or mixing is available. Awake caches the
 * controller, and Start loads the HudPsd textures before OnGUI draws.
 */
using UnityEngine;

public class Hud : MonoBehaviour {
	/// <summary>
	/// Values of a split's colorId; drawColor maps each one to its sign texture and draws nothing
	/// for any other value.
	/// </summary>
	const int COLOR_RED = 0;
	const int COLOR_GREEN = 1;
	const int COLOR_BLUE = 2;
	const int COLOR_CYAN = 3;
	const int COLOR_MAGENTA = 4;
	const int COLOR_YELLOW = 5;
	const int COLOR_WHITE = 6;

	public GameObject fps;
	FPSInputController fpsInputController;

	void Awake(){
		// fps must be assigned in the inspector; OnGUI dereferences the cached controller on every
		// call.
		fpsInputController = fps.GetComponent<FPSInputController>();
	}

	// Use this for initialization
	void Start () {
		HudPsd.init();
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Centers the sign for the given color on (x, y). The offset subtracts the sign's layout
	/// position and half its size. Example for red: -749 - 31 + x, which draws it at x - 31.
	/// </summary>
	void drawColor(float x, float y, int color){
		if(color == COLOR_RED){ HudPsd.draw_signRed(-HudPsd.signRed_x - HudPsd.signRed_width/2 + x, -HudPsd.signRed_y - HudPsd.signRed_height/2 + y, 1, 1, 1, 1); }
		if(color == COLOR_GREEN){ HudPsd.draw_signGreen(-HudPsd.signGreen_x - HudPsd.signGreen_width/2 + x, -HudPsd.signGreen_y - HudPsd.signGreen_height/2 + y, 1, 1, 1, 1); }
		if(color == COLOR_BLUE){ HudPsd.draw_signBlue(-HudPsd.signBlue_x - HudPsd.signBlue_width/2 + x, -HudPsd.signBlue_y - HudPsd.signBlue_height/2 + y, 1, 1, 1, 1); }
		if(color == COLOR_CYAN){ HudPsd.draw_signCyan(-HudPsd.signCyan_x - HudPsd.signCyan_width/2 + x, -HudPsd.signCyan_y - HudPsd.signCyan_height/2 + y, 1, 1, 1, 1); }
		if(color == COLOR_MAGENTA){ HudPsd.draw_signMagenta(-HudPsd.signMagenta_x - HudPsd.signMagenta_width/2 + x, -HudPsd.signMagenta_y - HudPsd.signMagenta_height/2 + y, 1, 1, 1, 1); }
		if(color == COLOR_YELLOW){ HudPsd.draw_signYellow(-HudPsd.signYellow_x - HudPsd.signYellow_width/2 + x, -HudPsd.signYellow_y - HudPsd.signYellow_height/2 + y, 1, 1, 1, 1); }
		if(color == COLOR_WHITE){ HudPsd.draw_signWhite(-HudPsd.signWhite_x - HudPsd.signWhite_width/2 + x, -HudPsd.signWhite_y - HudPsd.signWhite_height/2 + y, 1, 1, 1, 1); }
	}

	void OnGUI() {
		float xRatio = Screen.width / 1920f;
		float yRatio = Screen.height / 1080f;

		// Scales all later GUI calls so that reference coordinates map onto the real window.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(xRatio, yRatio, 1f));

		// Integer division: a splitCount of 3 gives 640, and 7 gives 274 with the remainder
		// dropped.
		int splitWidth = 1920/fpsInputController.splitCount;

		// Center of the selected column: with 3 splits and selectedSplit 1, 640 + 320 = 960.
		int hudX = splitWidth * fpsInputController.selectedSplit + splitWidth/2;
		int hudY = 1080/2;

		if(fpsInputController.mergeRay){
			// The active crosshair is 10 wide and the plain one 6; both are centered on (hudX,
			// hudY).
			HudPsd.draw_crosshairActive(	-HudPsd.crosshairActive_x + hudX - HudPsd.crosshairActive_width/2,		-HudPsd.crosshairActive_y + hudY - HudPsd.crosshairActive_height/2,			1, 1, 1, 1);
		}else{
			HudPsd.draw_crosshair(			-HudPsd.crosshair_x + hudX - HudPsd.crosshair_width/2,		-HudPsd.crosshair_y + hudY - HudPsd.crosshair_height/2,			1, 1, 1, 1);			
		}

		for(int i = 0; i < fpsInputController.splitCount; ++i){

			// The first term uses integer division and the half-width uses float division; with 3
			// splits, i = 2 gives 1600.
			float splitX = 1920/fpsInputController.splitCount * i + 1920f/fpsInputController.splitCount/2f;
			int splitY = 1080-50;

			if(i == fpsInputController.selectedSplit){
				HudPsd.draw_numberSelected(-HudPsd.numberSelected_x + splitX - HudPsd.numberSelected_width/2,	-HudPsd.numberSelected_y + splitY - HudPsd.numberSelected_height/2,			1, 1, 1, 1);	
			}else{
				HudPsd.draw_number(-HudPsd.number_x + splitX - HudPsd.number_width/2,	-HudPsd.number_y + splitY - HudPsd.number_height/2,			1, 1, 1, 1);
				// This changes the shared GUI skin, so the alignment stays in effect for later
				// labels in this and other OnGUI code.
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				// Only unselected splits get a grey 1-based number drawn on their badge.
				GUI.Label( new Rect(splitX - 50, splitY - 30, 100, 60), string.Format("<color=#999999><size=30>{0}</size></color>", i+1));
			}
			
			// The sign is centered 100 reference pixels from the top of each column.
			drawColor(splitX, 100, fpsInputController.splits[i].colorId);

			// Shown while the selected bot, the one that [Q] splits, can split.
			if(i == fpsInputController.selectedSplit && FPSInputController.splitColor(fpsInputController.splits[i].colorId) != null){
				GUI.Label( new Rect(hudX - 200, 10, 400, 50), "<color=#aaaaaa><size=26>[Q] Split Color Bot</size></color>");
			}
		}
		
		if(fpsInputController.mergeRay){
			// A 400-wide box centered on hudX, sitting above the crosshair.
			GUI.Label( new Rect(hudX - 200, hudY - 100 - 50, 400, 200), "<color=#aaaaaa><size=26>[E] Mix Color Bots</size></color>");
		}
	}
}
