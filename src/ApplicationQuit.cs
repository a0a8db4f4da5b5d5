/*
 * Shuts down the game's SDKs and services before the process ends. Three public teardown methods
 * repeat the same steps in order: destroy the pay SDK, destroy the analytics, net-speed and
 * media-view singletons if they exist, tear down skeleton tracking once the game has initialised,
 * stop the USB camera detector, hand the camera back on ixridex sub-channels, and call Exit on the
 * Java JXAppUtil instance. QuitGame alone also stops the WebCamPlayer camera, skips the Java Exit
 * on vallanix_mobile and then calls Application.Quit. QuitGame_Android and KillGame have identical
 * bodies and never call Application.Quit. RestartApp only forwards a delay to a Java restart
 * helper.
 */
using NatCamU.Core;
using UnityEngine;

public class ApplicationQuit
{
    //退出游戏
    
    public static void QuitGame()
    {
        // The pay SDK is torn down with no existence check, unlike the services below, which are
        // each guarded so that quitting does not act on a singleton that was never set up.
        PayManager.DestroyPaySDK();
        if (HuaweiAnalytics.IsInstance)
        {
            HuaweiAnalytics.Ins.DestroySDK();
        }
        if (EllerixNetSpeedTest.Instance!=null)
        {
            EllerixNetSpeedTest.Instance.Destroy();
        }
        if (ImiMediaView.IsInstance)
        {
            ImiMediaView.Instance.Destroy();
        }
        //如果已在游戏中
        if (GameManager.IsInited)
        {
            // WebCamPlayer.Instance builds a new "_WebCamPlayer" object whenever none exists, so
            // checking IsInstance first keeps quitting from creating a camera player only to stop
            // it.
            if (WebCamPlayer.IsInstance)
                WebCamPlayer.Instance.StopCamera();
            if(DeviceController.IsInstance)
                DeviceController.Instance.DestroySkeleton();
            
            
        }
        
        // The detector is stopped after skeleton teardown and before the camera is handed back to
        // the ixridex SDK below.
        if (USBCameraDetecter.Instance != null)
        {
            USBCameraDetecter.Instance.Stop();
        }

        // The ixridex channels get their SDK camera handed back before exit.
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex ||
            GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex_ali ||
            GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex_huan)
        {
            GlobalGameConfig.Ins.SetIxridexCameraState(true);//重启SDK相机
        }

        // Every channel except vallanix_mobile also tells the vendor app to exit.
        if (GlobalGameConfig.Ins.CurSubChannel != SubChannel.vallanix_mobile)
        {
            // The using block disposes the Java class handle whether or not Exit is reached; the
            // static Instance() call supplies the utility object, and Exit is invoked only when
            // that object is non-null.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.vallanix.utils.JXAppUtil"))
            {
                if (jc != null)
                {
                    AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("Instance");
                    if (jo != null)
                    {
                        jo.Call("Exit");//SDK_Exit
                    }
                }

            }
        }

        // Application.Quit runs last, after every SDK and Java-side exit call above has returned.
        Application.Quit();
    }
    
    /// <summary>
    /// Same teardown as QuitGame except that it leaves the WebCamPlayer camera running, calls the
    /// Java Exit on every sub-channel including vallanix_mobile, and does not call
    /// Application.Quit.
    /// </summary>
    public static void QuitGame_Android()
    {
        PayManager.DestroyPaySDK();
        if (HuaweiAnalytics.IsInstance)
        {
            HuaweiAnalytics.Ins.DestroySDK();
        }
        if (EllerixNetSpeedTest.Instance!=null)
        {
            EllerixNetSpeedTest.Instance.Destroy();
        }
        if (ImiMediaView.IsInstance)
        {
            ImiMediaView.Instance.Destroy();
        }
        //如果已在游戏中
        if (GameManager.IsInited)
        {
            if (DeviceController.IsInstance)
                DeviceController.Instance.DestroySkeleton();
        }
        
        if (USBCameraDetecter.Instance != null)
        {
            USBCameraDetecter.Instance.Stop();
        }

        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex ||
            GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex_ali ||
            GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex_huan)
        {
            GlobalGameConfig.Ins.SetIxridexCameraState(true);//重启SDK相机
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.vallanix.utils.JXAppUtil"))
        {
            if (jc != null)
            {
                AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("Instance");
                if (jo != null)
                {
                    jo.Call("Exit");//SDK_Exit
                }
            }
            
        }
    }
    
    /// <summary>
    /// Body matches QuitGame_Android step for step.
    /// </summary>
    public static void KillGame()
    {
        PayManager.DestroyPaySDK();
        if (HuaweiAnalytics.IsInstance)
        {
            HuaweiAnalytics.Ins.DestroySDK();
        }
        if (EllerixNetSpeedTest.Instance!=null)
        {
            EllerixNetSpeedTest.Instance.Destroy();
        }
        if (ImiMediaView.IsInstance)
        {
            ImiMediaView.Instance.Destroy();
        }

        //如果已在游戏中
        if (GameManager.IsInited)
        {
            if (DeviceController.IsInstance)
                DeviceController.Instance.DestroySkeleton();
        }
        
        if (USBCameraDetecter.Instance != null)
        {
            USBCameraDetecter.Instance.Stop();
        }

        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex ||
            GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex_ali ||
            GlobalGameConfig.Ins.CurSubChannel == SubChannel.ixridex_huan)
        {
            GlobalGameConfig.Ins.SetIxridexCameraState(true);//重启SDK相机
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.vallanix.utils.JXAppUtil"))
        {
            if (jc != null)
            {
                AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("Instance");
                if (jo != null)
                {
                    jo.Call("Exit");//SDK_Exit
                }
            }
            
        }
    }

    //重启应用
    public static void RestartApp(int delay)
    {
        // A new Java RestartApp object is created on each call, and the delay is passed through
        // unchanged to its restartApplication method.
        AndroidJavaObject jo = new AndroidJavaObject("com.zq.tools.RestartApp");
        jo.Call("restartApplication", delay);
    }
}
