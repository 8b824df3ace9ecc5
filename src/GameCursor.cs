using UnityEngine;

/// <summary>
/// Holds the shared cursor position that the HudPsd and start and end screen click checks test
/// against.
/// </summary>
public class GameCursor : MonoBehaviour {
	public static Vector3 position;

	// Input.mousePosition counts from the bottom left in screen pixels.
	void Update () {
		position = new Vector3(Input.mousePosition.x * 1920f / Screen.width, (Screen.height - Input.mousePosition.y) * 1080f / Screen.height, 0);
	}
}
