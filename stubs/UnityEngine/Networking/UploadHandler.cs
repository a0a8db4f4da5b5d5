// Stand-in for Unity's UnityEngine.Networking.UploadHandler and UploadHandlerRaw (outside code, not available here).
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] payload;
        internal string payloadType;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }
}
