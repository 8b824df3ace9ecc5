/*
 * Static sprite sheet for the HUD, holding eleven textures, each with a fixed layout in 1920x1080
 * reference space. init loads all of them from Resources/HudPsd once. Every element has a draw_
 * method that tints it, draws it at its layout position plus an offset and then puts GUI.color
 * back. Every element also has a button_ method that draws it and reports a click inside its
 * stored rect. Callers such as Hud pass offsets that cancel out the layout position, which places
 * each element wherever they need it.
 */
using UnityEngine;

/// <summary>
/// Coordinates are GUI-style, with the origin at the top left and y growing downward, in the same
/// reference space used by GUI.matrix scaling and GameCursor.position.
/// </summary>
public class HudPsd {
	/// <summary>
	/// All eleven textures stay null until init assigns them.
	/// </summary>
	public static Texture signGreen;
	public static Texture signWhite;
	public static Texture signBlue;
	public static Texture signRed;
	public static Texture signCyan;
	public static Texture signMagenta;
	public static Texture signYellow;
	public static Texture number;
	public static Texture numberSelected;
	public static Texture crosshairActive;
	public static Texture crosshair;

	/// <summary>
	/// Shared by all callers, so only the first init call does any loading.
	/// </summary>
	private static bool inited = false;

	// signGreen
	public static float signGreen_x = 749;
	/// <summary>
	/// Each element has x, y, width and height floats that the draw_ methods read. The matching
	/// _rect is built from its own literal numbers, not from these fields.
	/// </summary>
	public static float signGreen_y = 332;
	public static float signGreen_width = 62;
	public static float signGreen_height = 62;
	public static string signGreen_value = string.Empty;
	/// <summary>
	/// Editing the floats above does not move this rect, so the draw and button positions can drift
	/// apart unless both are kept in step.
	/// </summary>
	public static Rect signGreen_rect = new Rect(749, 332, 62, 62);

	// signWhite
	public static float signWhite_x = 990;
	public static float signWhite_y = 332;
	public static float signWhite_width = 62;
	public static float signWhite_height = 62;
	public static string signWhite_value = string.Empty;
	/// <summary>
	/// Same size as the green sign and on the same row, placed further right.
	/// </summary>
	public static Rect signWhite_rect = new Rect(990, 332, 62, 62);

	// signBlue
	public static float signBlue_x = 1457;
	public static float signBlue_y = 55;
	public static float signBlue_width = 62;
	public static float signBlue_height = 62;
	public static string signBlue_value = string.Empty;
	/// <summary>
	/// This rect covers (1457, 55) to (1519, 117) in reference space.
	/// </summary>
	public static Rect signBlue_rect = new Rect(1457, 55, 62, 62);

	// signRed
	public static float signRed_x = 749;
	public static float signRed_y = 115;
	public static float signRed_width = 62;
	public static float signRed_height = 62;
	public static string signRed_value = string.Empty;
	/// <summary>
	/// Shares its x with signGreen and sits higher on the sheet.
	/// </summary>
	public static Rect signRed_rect = new Rect(749, 115, 62, 62);

	// signCyan
	public static float signCyan_x = 934;
	public static float signCyan_y = 53;
	public static float signCyan_width = 87;
	/// <summary>
	/// The cyan, magenta and yellow signs are 87 wide against 62 for the others, so Hud centers
	/// each one by its own width.
	/// </summary>
	public static float signCyan_height = 62;
	public static string signCyan_value = string.Empty;
	public static Rect signCyan_rect = new Rect(934, 53, 87, 62);

	// signMagenta
	public static float signMagenta_x = 934;
	public static float signMagenta_y = 155;
	public static float signMagenta_width = 87;
	public static float signMagenta_height = 62;
	public static string signMagenta_value = string.Empty;
	/// <summary>
	/// Stacked below signCyan in the same column at x 934.
	/// </summary>
	public static Rect signMagenta_rect = new Rect(934, 155, 87, 62);

	// signYellow
	public static float signYellow_x = 934;
	public static float signYellow_y = 242;
	public static float signYellow_width = 87;
	public static float signYellow_height = 62;
	public static string signYellow_value = string.Empty;
	/// <summary>
	/// Third sign in the x 934 column, below magenta.
	/// </summary>
	public static Rect signYellow_rect = new Rect(934, 242, 87, 62);

	// number
	public static float number_x = 379;
	/// <summary>
	/// Hud cancels this layout position through its offset and places the badge at y 1030 instead.
	/// </summary>
	public static float number_y = 1000;
	public static float number_width = 195;
	/// <summary>
	/// Example: Hud centers it by subtracting 97.5 from the column center.
	/// </summary>
	public static float number_height = 56;
	public static string number_value = string.Empty;
	public static Rect number_rect = new Rect(379, 1000, 195, 56);

	// numberSelected
	public static float numberSelected_x = 587;
	public static float numberSelected_y = 999;
	public static float numberSelected_width = 43;
	/// <summary>
	/// Narrower than the unselected badge, so Hud's centering shifts it by only 21.5.
	/// </summary>
	public static float numberSelected_height = 59;
	public static string numberSelected_value = string.Empty;
	public static Rect numberSelected_rect = new Rect(587, 999, 43, 59);

	// crosshairActive
	public static float crosshairActive_x = 552;
	public static float crosshairActive_y = 484;
	public static float crosshairActive_width = 10;
	/// <summary>
	/// With width 10, centering subtracts 5 from the crosshair point.
	/// </summary>
	public static float crosshairActive_height = 10;
	public static string crosshairActive_value = string.Empty;
	public static Rect crosshairActive_rect = new Rect(552, 484, 10, 10);

	// crosshair
	public static float crosshair_x = 554;
	public static float crosshair_y = 486;
	public static float crosshair_width = 6;
	/// <summary>
	/// Centering subtracts 3, which keeps it concentric with the active crosshair.
	/// </summary>
	public static float crosshair_height = 6;
	public static string crosshair_value = string.Empty;
	public static Rect crosshair_rect = new Rect(554, 486, 6, 6);

	/// <summary>
	/// Call this before any draw_ or button_ method; Hud and other scripts do so in Start.
	/// </summary>
	public static void init(){
		// Later calls return here, so reloading would need inited to be reset.
		if(inited){ return; }
		inited = true;

		// Resources.Load returns null for a path with no matching asset; that texture would then
		// stay null.
		signGreen = Resources.Load<Texture>("HudPsd/signGreen");
		signWhite = Resources.Load<Texture>("HudPsd/signWhite");
		signBlue = Resources.Load<Texture>("HudPsd/signBlue");
		signRed = Resources.Load<Texture>("HudPsd/signRed");
		signCyan = Resources.Load<Texture>("HudPsd/signCyan");
		signMagenta = Resources.Load<Texture>("HudPsd/signMagenta");
		signYellow = Resources.Load<Texture>("HudPsd/signYellow");
		number = Resources.Load<Texture>("HudPsd/number");
		numberSelected = Resources.Load<Texture>("HudPsd/numberSelected");
		crosshairActive = Resources.Load<Texture>("HudPsd/crosshairActive");
		crosshair = Resources.Load<Texture>("HudPsd/crosshair");
	}

	/// <summary>
	/// Draws at (signGreen_x + offsetX, signGreen_y + offsetY) with its fixed size. The defaults
	/// draw it untinted and fully opaque at its layout spot.
	/// </summary>
	public static void draw_signGreen(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		// The previous color is saved so the tint does not carry over into later GUI calls.
		Color temp = GUI.color;

		// r, g and b multiply the texture's color and alpha sets its opacity; Color takes alpha
		// last.
		GUI.color = new Color(r, g, b, alpha);
		GUI.DrawTexture( new Rect(signGreen_x + offsetX, signGreen_y + offsetY, signGreen_width, signGreen_height), signGreen);
		
		// Restoring here is what keeps one element's alpha from affecting the next.
		GUI.color = temp;
	}

	/// <summary>
	/// Draws first, so the element is visible whether or not the click is accepted.
	/// </summary>
	public static bool button_signGreen(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_signGreen(offsetX, offsetY, alpha, r, g, b);
		// GetButtonDown stays true for the whole frame in which Fire1 was pressed. OnGUI can run
		// several times in a frame, so this can return true more than once for one press.
		return Input.GetButtonDown("Fire1") && Game.inFocus && signGreen_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// With no offset, white is drawn at (990, 332, 62, 62).
	/// </summary>
	public static void draw_signWhite(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		// Only the position picks up the offsets; the width and height come from the signWhite
		// fields.
		GUI.DrawTexture( new Rect(signWhite_x + offsetX, signWhite_y + offsetY, signWhite_width, signWhite_height), signWhite);
		
		GUI.color = temp;
	}

	public static bool button_signWhite(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_signWhite(offsetX, offsetY, alpha, r, g, b);
		// The hit test uses signWhite_rect as built at load, whatever offsets were passed to the
		// draw.
		return Input.GetButtonDown("Fire1") && Game.inFocus && signWhite_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// With no offset, blue is drawn at (1457, 55, 62, 62).
	/// </summary>
	public static void draw_signBlue(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		GUI.DrawTexture( new Rect(signBlue_x + offsetX, signBlue_y + offsetY, signBlue_width, signBlue_height), signBlue);
		
		GUI.color = temp;
	}

	public static bool button_signBlue(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_signBlue(offsetX, offsetY, alpha, r, g, b);
		// Game.inFocus is checked before the rect, so no click counts while it is false.
		return Input.GetButtonDown("Fire1") && Game.inFocus && signBlue_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// With no offset, red is drawn at (749, 115, 62, 62).
	/// </summary>
	public static void draw_signRed(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		// Hud's drawColor calls this with offsets that put the sign's center at its requested
		// point.
		GUI.DrawTexture( new Rect(signRed_x + offsetX, signRed_y + offsetY, signRed_width, signRed_height), signRed);
		
		GUI.color = temp;
	}

	public static bool button_signRed(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_signRed(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && signRed_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// With no offset, cyan is drawn at (934, 53, 87, 62).
	/// </summary>
	public static void draw_signCyan(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		// The 87-wide rect keeps the wider cyan art from being squeezed.
		GUI.DrawTexture( new Rect(signCyan_x + offsetX, signCyan_y + offsetY, signCyan_width, signCyan_height), signCyan);
		
		GUI.color = temp;
	}

	public static bool button_signCyan(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_signCyan(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && signCyan_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// With no offset, magenta is drawn at (934, 155, 87, 62).
	/// </summary>
	public static void draw_signMagenta(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		GUI.DrawTexture( new Rect(signMagenta_x + offsetX, signMagenta_y + offsetY, signMagenta_width, signMagenta_height), signMagenta);
		
		GUI.color = temp;
	}

	public static bool button_signMagenta(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_signMagenta(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && signMagenta_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// With no offset, yellow is drawn at (934, 242, 87, 62).
	/// </summary>
	public static void draw_signYellow(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		GUI.DrawTexture( new Rect(signYellow_x + offsetX, signYellow_y + offsetY, signYellow_width, signYellow_height), signYellow);
		
		GUI.color = temp;
	}

	public static bool button_signYellow(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_signYellow(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && signYellow_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// This is the unselected split badge; Hud draws one for each split other than the selected
	/// one.
	/// </summary>
	public static void draw_number(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		// Example: Hud's offset of -379 + splitX - 97.5 gives a left edge of splitX - 97.5.
		GUI.DrawTexture( new Rect(number_x + offsetX, number_y + offsetY, number_width, number_height), number);
		
		GUI.color = temp;
	}

	public static bool button_number(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_number(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && number_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// This is the selected split badge; Hud draws it in place of draw_number for the selected
	/// index.
	/// </summary>
	public static void draw_numberSelected(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		GUI.DrawTexture( new Rect(numberSelected_x + offsetX, numberSelected_y + offsetY, numberSelected_width, numberSelected_height), numberSelected);
		
		GUI.color = temp;
	}

	public static bool button_numberSelected(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_numberSelected(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && numberSelected_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// Hud draws this one while the controller's mergeRay is set, and the plain crosshair
	/// otherwise.
	/// </summary>
	public static void draw_crosshairActive(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		// The 10x10 rect centered on (960, 540) spans 955 to 965 on both axes.
		GUI.DrawTexture( new Rect(crosshairActive_x + offsetX, crosshairActive_y + offsetY, crosshairActive_width, crosshairActive_height), crosshairActive);
		
		GUI.color = temp;
	}

	public static bool button_crosshairActive(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_crosshairActive(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && crosshairActive_rect.Contains(GameCursor.position);
	}

	/// <summary>
	/// The 6x6 rect centered on (960, 540) spans 957 to 963.
	/// </summary>
	public static void draw_crosshair(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		GUI.DrawTexture( new Rect(crosshair_x + offsetX, crosshair_y + offsetY, crosshair_width, crosshair_height), crosshair);
		
		GUI.color = temp;
	}

	/// <summary>
	/// The crosshair's button variant hit-tests only the small 6x6 layout rect.
	/// </summary>
	public static bool button_crosshair(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_crosshair(offsetX, offsetY, alpha, r, g, b);
		return Input.GetButtonDown("Fire1") && Game.inFocus && crosshair_rect.Contains(GameCursor.position);
	}
	
	
	/// <summary>
	/// Draws all eleven elements at their layout positions, untinted and opaque, which reproduces
	/// the whole sheet in reference space.
	/// </summary>
	public static void draw_document(){		
		draw_signGreen(0, 0, 1, 1, 1, 1);
		draw_signWhite(0, 0, 1, 1, 1, 1);
		draw_signBlue(0, 0, 1, 1, 1, 1);
		draw_signRed(0, 0, 1, 1, 1, 1);
		draw_signCyan(0, 0, 1, 1, 1, 1);
		draw_signMagenta(0, 0, 1, 1, 1, 1);
		draw_signYellow(0, 0, 1, 1, 1, 1);
		draw_number(0, 0, 1, 1, 1, 1);
		draw_numberSelected(0, 0, 1, 1, 1, 1);
		draw_crosshairActive(0, 0, 1, 1, 1, 1);
		draw_crosshair(0, 0, 1, 1, 1, 1);
	}
}
