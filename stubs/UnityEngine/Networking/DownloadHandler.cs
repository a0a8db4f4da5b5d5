// Stand-in for Unity's UnityEngine.Networking.DownloadHandler and DownloadHandlerBuffer (outside code, not available here).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        readonly MemoryStream received = new MemoryStream();

        public byte[] data { get { lock (received) return received.ToArray(); } }
        public string text { get { return Encoding.UTF8.GetString(data); } }

        internal void Receive(byte[] buffer, int count) { lock (received) received.Write(buffer, 0, count); }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
