/*
 * A Unity component that connects to a game socket server on start, logs the command IDs of each
 * incoming message and decodes messages with main command 1 and sub command 2. While connected, a
 * Login button sends a TestLogin serialized as JSON under the same command pair. The callback must
 * be registered through initSocket before connectSocket is called.
 */
using LitJson;
using UnityEngine;

namespace At.Networking
{
    public class NewBehaviourScript : MonoBehaviour
    {
        public const short C_OPCODE_LOGINPACKET = 119;
        public const short S_OPCODE_COMMONNEWS = 48;

        private GameSocketMgr gameSocketMgr;
        public string ipAddress = "203.0.113.20";
        public int port = 11053;

        void Start()
        {
            gameSocketMgr = GameSocketMgr.getInstance();
            gameSocketMgr.initSocket(ipAddress, port, new OnReadSocketDataCallback(
                (bool bSuccess, ushort wMainCmdID, ushort wSubCmdID, TorleToReader reader, int wDataSize) =>
                {
                    Debug.Log("Get Message : " + wMainCmdID + " - " + wSubCmdID);
                    if (wMainCmdID == 1 && wSubCmdID == 2)
                    {
                        Debug.Log(reader.ReadInt32());
                        // The string takes up the rest of the payload. With wDataSize 40 and the
                        // reader at position 4 after the Int32, 36 bytes are read.
                        Debug.Log(reader.ReadString((ushort)(wDataSize - reader.Position), 54936));
                    }
                }
            ));
            gameSocketMgr.connectSocket();
        }

        void OnGUI()
        {
            // Because of the short-circuit, the button is drawn only while isConnecting returns
            // true.
            if (gameSocketMgr.isConnecting() && GUILayout.Button("Login"))
            {
                TestLogin login = new TestLogin();
                string json = JsonMapper.ToJson(login);
                Debug.Log(json);
                gameSocketMgr.getSocket().SendDataStr(1, 2, json);
            }
        }

        void Update()
        {
        }

        void OnDestroy()
        {
            // This depends on Start having assigned gameSocketMgr.
            gameSocketMgr.closeSocket();
        }
    }
}
