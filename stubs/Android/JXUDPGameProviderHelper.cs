// Stand-in for the Java class com.vallanix.udp_provider.JXUDPGameProviderHelper (the vendor's service that finds the
// phone-controller app on the local network, not available here). EllerixDecive_KW is its caller: Launch takes the
// static Instance() and calls Start(activity, listener); HasDeviceConnected is "GetSearcherList() is not []".
// Here the phone is always there: Start reports it connected at once through the listener's onConnect (the
// searcher object carries gameSearcherIP/gameSearcherPort, read with Get), and GetSearcherList lists it until
// Stop. The skeleton frames themselves do not pass through this class: EllerixDecive_KW reads them from the
// native library (stubs/native/native-lib-kw.c, which plays the file named by SKELETON_FRAMES).
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.vallanix.udp_provider.JXUDPGameProviderHelper")]
    public class JXUDPGameProviderHelper
    {
        // The phone as the service would list it (an address on the box's local network).
        const string PhoneIP = "127.0.0.1";
        const int PhonePort = 9090;

        static readonly JXUDPGameProviderHelper instance = new JXUDPGameProviderHelper();
        public static JXUDPGameProviderHelper Instance() { return instance; }

        bool connected;

        public void Start(object activity, AndroidJavaProxy listener)
        {
            connected = true;
            listener?.Invoke("onConnect", new object[] { new GameSearcher { gameSearcherIP = PhoneIP, gameSearcherPort = PhonePort } });
        }

        public void Stop() { connected = false; }

        /// <summary>JSON list of the connected phones, read by LitJson into List&lt;GameSearcher&gt;.</summary>
        public string GetSearcherList()
        {
            return connected ? "[{\"gameSearcherIP\":\"" + PhoneIP + "\",\"gameSearcherPort\":" + PhonePort + "}]" : "[]";
        }

        // Messages to the phone app: nothing listens here.
        public void SendEnterGame() { }
        public void SendExitGame() { }
        public void SendPlayerInfo(bool exist) { }
        public void SendCalorie(int calorie) { }

        /// <summary>The Java searcher object handed to onConnect/onDisconnect (its Java name is not seen by the game).</summary>
        public class GameSearcher
        {
            public string gameSearcherIP;
            public int gameSearcherPort;
        }
    }
}
