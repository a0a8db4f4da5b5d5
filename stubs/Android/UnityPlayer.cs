// Stand-in for the Java classes com.unity3d.player.UnityPlayer and its activity (Unity's Android player, not available here).
// Java-class stand-ins live in this folder: a class marked [JavaClass("java.class.Name")] (or whose full C# name is the
// Java name) receives AndroidJavaClass/AndroidJavaObject calls by name and argument count; listeners arrive as the
// AndroidJavaProxy objects and are called back with proxy.Invoke("onXxx", args).
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    [JavaClass("com.unity3d.player.UnityPlayerActivity")]
    public class UnityPlayerActivity
    {
        // The box grants both permissions; the answers come back through the listener as on Android.
        public void GetPermission(int type, AndroidJavaProxy callback)
        {
            callback.Invoke("OnStorageResult", new object[] { true });
            callback.Invoke("OnCameraResult", new object[] { true });
        }
    }
}
