// Stand-in for Unity's UnityEngine.WWWForm (outside code, not available here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string fileName, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = Guid.NewGuid().ToString("N");
        bool binary;

        public void AddField(string fieldName, string value) { fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            fields.Add((fieldName, contents ?? Array.Empty<byte>(), fileName ?? fieldName + ".dat", "application/octet-stream"));
            binary = true;
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = binary ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"
                };
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                void Put(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                if (!binary)
                {
                    for (int i = 0; i < fields.Count; i++)
                        Put((i > 0 ? "&" : "") + WebUtility.UrlEncode(fields[i].name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(fields[i].value)));
                    return ms.ToArray();
                }
                foreach (var f in fields)
                {
                    Put("--" + boundary + "\r\n");
                    if (f.fileName == null)
                        Put("Content-Type: text/plain; charset=utf-8\r\nContent-Disposition: form-data; name=\"" + f.name + "\"\r\n\r\n");
                    else
                        Put("Content-Type: " + f.mime + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
                    ms.Write(f.value, 0, f.value.Length);
                    Put("\r\n");
                }
                Put("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
