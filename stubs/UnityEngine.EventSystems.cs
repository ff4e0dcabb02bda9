// Stand-in for Unity's event system (UnityEngine.EventSystems), which is not on this machine: the host
// selects the button it presses, as Unity's input does.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject;
    }
}
