/*
 * Waits until the end of the first frame, then instantiates the eventSystem prefab if the scene
 * has no EventSystem.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
	public GameObject eventSystem;

	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame ();
		if (!EventSystem.FindObjectOfType<EventSystem>()) {
			Instantiate (eventSystem);
		}
	}
}
