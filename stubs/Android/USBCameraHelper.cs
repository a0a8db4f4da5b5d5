// Stand-in for the Java class com.vallanix.skeleton.USBCameraHelper (the vendor's USB-camera watcher, not available
// here). USBCameraDetecter is its caller: at launch it takes the static Instance() and calls Start(activity, listener),
// then asks GetCameraNum(activity) whenever it wants to know whether a camera is there.
// Whether a USB camera is plugged in when the game starts is the setting USB_CAMERA: "attached", or "none" (the
// default). The setting USB_CAMERA_SWITCH_SECONDS (unset: never) pulls the camera that many seconds after Start, or
// plugs one in if there was none, and tells the listener (onDetached / onAttached with the number of cameras now).
// Unity's camera list (WebCamTexture.devices) and the camera plug-in (NatCam) see the same camera (Attached).
using System;
using System.Globalization;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.vallanix.skeleton.USBCameraHelper")]
    public class USBCameraHelper
    {
        static readonly USBCameraHelper instance = new USBCameraHelper();
        public static USBCameraHelper Instance() { return instance; }

        /// <summary>True while a USB camera is plugged in.</summary>
        public static bool Attached { get; private set; }

        AndroidJavaProxy listener;
        float switchAt;

        public void Start(object activity, AndroidJavaProxy listener)
        {
            this.listener = listener;
            Attached = Environment.GetEnvironmentVariable("USB_CAMERA") == "attached";
            EngineHost.EndOfFrame -= SwitchWhenDue;
            if (!float.TryParse(Environment.GetEnvironmentVariable("USB_CAMERA_SWITCH_SECONDS"), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return;
            switchAt = Time.unscaledTime + seconds;
            EngineHost.EndOfFrame += SwitchWhenDue;
        }

        public void Stop()
        {
            EngineHost.EndOfFrame -= SwitchWhenDue;
            listener = null;
        }

        public int GetCameraNum(object activity) { return Attached ? 1 : 0; }

        void SwitchWhenDue()
        {
            if (Time.unscaledTime < switchAt) return;
            EngineHost.EndOfFrame -= SwitchWhenDue;
            Attached = !Attached;
            listener?.Invoke(Attached ? "onAttached" : "onDetached", new object[] { Attached ? 1 : 0 });
        }
    }
}
