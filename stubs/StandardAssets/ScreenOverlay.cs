// Stand-in for Unity Standard Assets' ScreenOverlay image effect, written from its caller: it holds
// the overlay texture; no image effect is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ScreenOverlay : MonoBehaviour
	{
		public Texture2D texture;
	}
}
