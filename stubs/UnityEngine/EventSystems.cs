// Stand-in for UnityEngine.EventSystems (Unity engine, not available here): the UI base behaviour and the event system.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public void SetSelectedGameObject(GameObject selected) { }

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if ((object)current == this) current = null; }
    }
}
