// Stand-in for UnityEngine.UI's Image, RawImage and Text (Unity engine, not available here). They hold their values and draw nothing.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class RawImage : MonoBehaviour { }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
