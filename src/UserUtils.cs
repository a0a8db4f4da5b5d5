/*
 * Lazily created singleton that calls static helpers in Android Java classes through Unity's Java
 * bridge. The current Activity is fetched from UnityPlayer on first use and cached for later
 * calls. GetDeviceId passes that Activity to its Java call. GetScreenInfo needs no context and
 * logs and returns the width and height reported from Java.
 */
using UnityEngine;

public class UserUtils
{
    AndroidJavaObject activityContext;

    private static UserUtils ins = null;
    public static UserUtils Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new UserUtils();
            }

            return ins;
        }
    }

    void CheckContextNull()
    {
        if (activityContext == null)
        {
            // The using block disposes the UnityPlayer class handle, while the activity object
            // read from it stays cached in activityContext.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }

    public string GetDeviceId()
    {
        CheckContextNull();
        AndroidJavaClass jc = new AndroidJavaClass("com.vallanix.user.UUIDUtil");
        string deviceid = null;
        if (jc != null)
        {
            deviceid = jc.CallStatic<string>("getDeviceUUID", activityContext);
        }

        return deviceid;
    }

    public Vector2 GetScreenInfo()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.vallanix.user.PixUtils");
        int width = 0;
        int height = 0;

        if (jc != null)
        {
            width = jc.CallStatic<int>("getScreenWidth");
            height = jc.CallStatic<int>("getScreenHeight");
        }

        Debug.Log("pixUtils_Width:" + width + " pixUtils_Height:" + height);

        return new Vector2(width, height);
    }


}
