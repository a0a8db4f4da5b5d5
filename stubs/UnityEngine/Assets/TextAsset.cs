// Stand-in for Unity's UnityEngine.TextAsset (outside code, not available here).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        string decoded;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            decoded = text ?? string.Empty;
            data = Encoding.UTF8.GetBytes(decoded);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes ?? new byte[0];
        }

        public byte[] bytes => (byte[])data.Clone();

        public string text
        {
            get
            {
                if (decoded == null)
                {
                    int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                    decoded = Encoding.UTF8.GetString(data, skip, data.Length - skip);
                }
                return decoded;
            }
        }

        public override string ToString() => text;
    }
}
