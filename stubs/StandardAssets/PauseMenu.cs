// Stand-in for Unity Standard Assets' PauseMenu, written from its caller: it only knows whether the
// menu is open; there is no menu to draw.
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public bool menuOn;

	public void MenuOff()
	{
		menuOn = false;
	}
}
