/*
 * On each left click, casts a ray from the main camera through the mouse position and moves this
 * object to the point it hits.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
		public GameObject setTargetOn;
		public float surfaceOffset = 1.5f;

        // Update is called once per frame
        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            RaycastHit hit;
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                return;
            }

            // Offsets the object from the surface along the hit normal, so it sits surfaceOffset
            // units above the surface rather than inside it.
            transform.position = hit.point + hit.normal*surfaceOffset;

            if (setTargetOn != null) {
				// Passes this transform to any SetTarget method on the components of setTargetOn.
				setTargetOn.SendMessage ("SetTarget", transform);
			}
        }
    }
}
