// Stand-in for UnityEngine.EventSystems (Unity engine, not available here). src only imports the namespace; nothing is read from it.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
