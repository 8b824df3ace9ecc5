/*
 * Serves UI buttons: it turns off a child pause menu before loading a scene by name, and opens
 * URLs.
 */
using UnityEngine;

public class SceneAndURLLoader : MonoBehaviour {

	private PauseMenu m_PauseMenu;


	void Awake()
	{
		// Found once here, so the PauseMenu must be on this object or one of its children before
		// Awake runs.
		m_PauseMenu = GetComponentInChildren<PauseMenu> ();
	}

	public void SceneLoad(string sceneName)
	{
		m_PauseMenu.MenuOff ();
		Application.LoadLevel(sceneName);
	}
		
	public void LoadURL(string url)
	{
		Application.OpenURL (url);
	}
}
