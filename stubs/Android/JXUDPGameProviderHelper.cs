// Stand-in for the Java class com.vallanix.udp_provider.JXUDPGameProviderHelper (the vendor's service that finds the
// phone-controller app on the local network, not available here). EllerixDecive_KW is its caller: Launch takes the
// static Instance() and calls Start(activity, listener); HasDeviceConnected is "GetSearcherList() is not []".
// Whether a phone is there is the setting PHONE: "connected" (the default) or "none". Connected, Start reports it at
// once through the listener's onConnect (the searcher object carries gameSearcherIP/gameSearcherPort, read with
// Get), and GetSearcherList lists it until Stop; with none, nothing is reported and the list stays empty. The setting
// PHONE_DROP_SECONDS (unset: never) makes the phone drop that many seconds after it connected (pick a time that falls
// in a dance): the listener's onDisconnect, and the list is empty again until the next Start.
// The skeleton frames themselves do not pass through this class: EllerixDecive_KW reads them from the native
// library (stubs/native/native-lib-kw.c, which plays the file named by SKELETON_FRAMES).
using System;
using System.Globalization;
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
        AndroidJavaProxy listener;
        float dropAt;

        public void Start(object activity, AndroidJavaProxy listener)
        {
            this.listener = listener;
            EngineHost.EndOfFrame -= DropWhenDue;
            connected = Environment.GetEnvironmentVariable("PHONE") != "none";
            if (!connected) return;
            listener?.Invoke("onConnect", new object[] { Phone() });
            if (!float.TryParse(Environment.GetEnvironmentVariable("PHONE_DROP_SECONDS"), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return;
            dropAt = Time.unscaledTime + seconds;
            EngineHost.EndOfFrame += DropWhenDue;
        }

        public void Stop() { connected = false; }

        /// <summary>JSON list of the connected phones, read by LitJson into List&lt;GameSearcher&gt;.</summary>
        public string GetSearcherList()
        {
            return connected ? "[{\"gameSearcherIP\":\"" + PhoneIP + "\",\"gameSearcherPort\":" + PhonePort + "}]" : "[]";
        }

        void DropWhenDue()
        {
            if (Time.unscaledTime < dropAt) return;
            EngineHost.EndOfFrame -= DropWhenDue;
            if (!connected) return;
            connected = false;
            listener?.Invoke("onDisconnect", new object[] { Phone() });
        }

        static GameSearcher Phone() => new GameSearcher { gameSearcherIP = PhoneIP, gameSearcherPort = PhonePort };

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
