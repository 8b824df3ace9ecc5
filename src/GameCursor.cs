using UnityEngine;

/// <summary>
/// Holds the shared cursor position that the HudPsd and start and end screen click checks test
/// against.
/// </summary>
public class GameCursor : MonoBehaviour {
	public static Vector3 position;
}
