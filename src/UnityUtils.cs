using UnityEngine;

/**
 * UnityUtils contains a group of commonly used functions.
 */
public class UnityUtils : MonoBehaviour {
	
	/**
	 * Check if the quality is at least the given level.
	 */
	public static bool checkQualityLevelAtLeast(string levelName)
	{
		var levelNameIndex = System.Array.IndexOf(QualitySettings.names, levelName);
		// An unknown name gives index -1, which is below every level, so the check then returns
		// true after logging.
		if (levelNameIndex == -1) {
			Debug.LogError("Quality level doesn't exist!");
		}
		
		var currentLevelIndex = QualitySettings.GetQualityLevel();
		
		// levelIndex corresponds with quality level. Higher is greater.
		return levelNameIndex <= currentLevelIndex;
	}
	
	public static Material createMaterial(Shader shader)
	{
		Material material = new Material(shader);
		// Not saved with the scene and not shown in the hierarchy, so the caller must destroy the
		// material itself.
		material.hideFlags = HideFlags.HideAndDontSave;
		return material;
	}
	
	public static void BroadcastAll(string methodName, object message)
	{
		GameObject[] gameObjects = (GameObject[])FindObjectsOfType(typeof(GameObject));
		
		foreach(GameObject gameObject in gameObjects)
		{
			// Only root objects are messaged, since BroadcastMessage already reaches their
			// children; this avoids duplicate calls.
			if(gameObject && gameObject.transform.parent == null) {
				gameObject.BroadcastMessage (methodName, message, SendMessageOptions.DontRequireReceiver);
			}
		}
		
	}
	
	public static Rect LerpRect(Rect a, Rect b, float ratio)
	{
		return new Rect(
			x: Mathf.Lerp(a.x, b.x, ratio),
			y: Mathf.Lerp(a.y, b.y, ratio),
			width: Mathf.Lerp(a.width, b.width, ratio),
			height: Mathf.Lerp(a.height, b.height, ratio));
	}

    /**
     * This base64 encod/decode method is important for the steam cloud save
     * data since illegal charaters like : cannot be included. Also references
     * to C:/ and D:/ will cause steam support to stop submitting.
     */

    public static string Base64SeumEncode(string plainText)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        // Swaps "/" for "-"; base64 never emits "-", so decoding can reverse it exactly.
        return System.Convert.ToBase64String(plainTextBytes).Replace("/", "-");
    }

    public static string Base64SeumDecode(string base64EncodedData)
    {
        var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData.Replace("-", "/"));
        return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
    }

}
