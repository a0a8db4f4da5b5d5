/*
 * Round-trips one buffer. TorleToWriter writes a uint and then a string, the bytes are printed
 * beside a reference list of byte values, and TorleToReader reads both values back. TestLogin
 * holds the fields that NewBehaviourScript serializes as its login JSON.
 */
using At.Networking;
using LitJson;
using UnityEngine;

namespace At.Networking
{
    public class TestLogin
    {
        public bool bIgnoreMaxScore = true;
        public uint versionCode     = 1;
        public uint channelCode     = 2;
        public uint iUserID         = 989;
        public string strPassword   = "d4703f297aedf447c7dd85db46a3d075";
    }
}

public class TestSocket : MonoBehaviour
{
    void Start()
    {
        TorleToWriter writer = new TorleToWriter();
        writer.reset();
        writer.writeUInt(846);
        string strAudioName = "http://203.0.113.10:8081/voice/voice/846.WAV";
        // The byte count is computed first so writeChars is told exactly how many bytes to write.
        int StructSize = writer.getStringByteCount(strAudioName, 54936);
        Debug.Log(StructSize);
        writer.writeChars(strAudioName, 54936, StructSize);

        string voiceBuff = "78 3 0 0 63 63 104 116 116 112 58 47 47 50 48 51 46 48 46 49 49 51 46 49 48 58 56 48 56 49 47 118 111 105 99 101 47 118 111 105 99 101 47 56 52 54 46 87 65 86 ";
        Debug.Log(voiceBuff);

        GameSocket.PrintBytes(writer.ToArray(), "  ");
        TorleToReader reader = new TorleToReader(writer.ToArray());
        // Rewinding makes reading start at the uint written first.
        reader.SeekZero();
        Debug.Log(reader.readUInt());
        Debug.Log(reader.readGString(256));
    }
}
