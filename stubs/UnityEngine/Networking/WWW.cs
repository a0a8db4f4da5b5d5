// Stand-in for Unity's UnityEngine.WWW (outside code, not available here): a GET through the UnityWebRequest stand-in.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !request.IsFinished; } }
        public byte[] bytes { get { return request.downloadHandler.data; } }
        public string error { get { return request.IsFinished ? request.error : null; } }

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                var data = bytes;
                if (data.Length > 0) texture.LoadImage(data);
                return texture;
            }
        }

        public void Dispose() { request.Dispose(); }
    }
}
