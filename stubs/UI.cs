// Stand-in for the Unity engine's UI and event system: a Text keeps its string, and the host calls
// OnPointerClick as the event system would. Leaves out layout, raycasting and input modules.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
