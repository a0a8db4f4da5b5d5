// Stand-in for NatCam, the native camera plug-in (NatCamU.Core; outside code, not available here).
// The device's one camera is the USB camera that the camera-helper stand-in reports plugged in (USB_CAMERA,
// stubs/Android/USBCameraHelper.cs): while it is, it is the front camera (it faces the players); there is no rear one.
// Play starts it and OnStart follows at the end of that frame (a real camera starts after Play has returned). While it
// plays and stays plugged in, each PreviewBuffer is a black picture of the preview size: the skeleton library finds its
// dancer in its recording, not in the pixels. A pulled camera gives no picture.
using System;
using System.Runtime.InteropServices;
using AndroidStandIns;
using UnityEngine;

namespace NatCamU.Core
{
    public enum ResolutionPreset
    {
        PhotoMedium,
    }

    public enum FrameratePreset
    {
        Default,
    }

    public class DeviceCamera
    {
        static readonly DeviceCamera usbCamera = new DeviceCamera();

        public static DeviceCamera FrontCamera => USBCameraHelper.Attached ? usbCamera : null;
        public static DeviceCamera RearCamera => null;

        public Vector2 PreviewResolution { get; private set; }

        // PhotoMedium, the one preset the game asks for, is the camera's 640x480.
        public void SetPreviewResolution(ResolutionPreset preset) { PreviewResolution = new Vector2(640, 480); }
        public void SetPhotoResolution(ResolutionPreset preset) { }
        public void SetFramerate(FrameratePreset preset) { }

        public static implicit operator bool(DeviceCamera camera)
        {
            return camera is object;
        }
    }

    public static class NatCam
    {
        public static event Action OnStart;

        public static DeviceCamera Camera { get; set; }
        public static bool IsPlaying { get; private set; }
        public static Texture Preview { get; private set; }

        static byte[] picture;
        static GCHandle pinned;

        public static void Play()
        {
            IsPlaying = Camera;
            if (IsPlaying) EngineHost.EndOfFrame += Started;
        }

        static void Started()
        {
            EngineHost.EndOfFrame -= Started;
            if (!IsPlaying) return;
            Preview = new Texture2D((int)Camera.PreviewResolution.x, (int)Camera.PreviewResolution.y) { name = "camera preview" };
            OnStart?.Invoke();
        }

        public static void Pause()
        {
            IsPlaying = false;
        }

        public static void Release()
        {
            IsPlaying = false;
            Camera = null;
            Preview = null;
        }

        public static bool PreviewBuffer(out IntPtr buffer, out int width, out int height, out int size)
        {
            bool shows = IsPlaying && Preview != null && USBCameraHelper.Attached;
            width = shows ? Preview.width : 0;
            height = shows ? Preview.height : 0;
            size = width * height * 4;
            if (shows && (picture == null || picture.Length != size))
            {
                if (pinned.IsAllocated) pinned.Free();
                picture = new byte[size];
                pinned = GCHandle.Alloc(picture, GCHandleType.Pinned);
            }
            buffer = shows ? pinned.AddrOfPinnedObject() : IntPtr.Zero;
            return shows;
        }
    }
}
