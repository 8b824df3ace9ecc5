/*
 * Static holder for the end screen's single full-screen background texture and its layout in
 * 1920x1080 reference space. init loads the texture once. draw_background tints it and draws it,
 * and button_background also reports a click inside the stored rect.
 */
using UnityEngine;

public class EndScreen {
	public static Texture background;

	private static bool inited = false;

	// background
	public static float background_x = 0;
	public static float background_y = 0;
	public static float background_width = 1920;
	public static float background_height = 1080;
	public static string background_value = string.Empty;
	public static Rect background_rect = new Rect(0, 0, 1920, 1080);

	/// <summary>
	/// Repeat calls return at the guard, so the Resources lookup runs only once per play session.
	/// </summary>
	public static void init(){
		if(inited){ return; }
		inited = true;

		// Resources.Load returns null when no asset exists at this path under a Resources folder.
		background = Resources.Load<Texture>("EndScreen/background");
	}

	public static void draw_background(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		Color temp = GUI.color;

		GUI.color = new Color(r, g, b, alpha);
		// Only the position moves with the offset; the size stays 1920x1080.
		GUI.DrawTexture( new Rect(background_x + offsetX, background_y + offsetY, background_width, background_height), background);
		
		GUI.color = temp;
	}

	public static bool button_background(float offsetX = 0, float offsetY = 0, float alpha = 1, float r = 1, float g = 1, float b = 1){
		draw_background(offsetX, offsetY, alpha, r, g, b);
		// The hit test checks background_rect, which the offsets do not move. GameCursor.position
		// uses the same 1920x1080 space.
		return Input.GetButtonDown("Fire1") && Game.inFocus && background_rect.Contains(GameCursor.position);
	}
	
	
	public static void draw_document(){		
		draw_background(0, 0, 1, 1, 1, 1);
	}
}
