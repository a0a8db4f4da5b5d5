// Stand-in for NatCam, the native camera plug-in (NatCamU.Core; outside code, not available here).
// No camera is attached here: the front and rear cameras are absent, so nothing plays and no preview buffer comes.
using System;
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
        public static DeviceCamera FrontCamera => null;
        public static DeviceCamera RearCamera => null;

        // No camera object is ever made here (both cameras are absent), so these have nothing to set.
        public Vector2 PreviewResolution { get; }

        public void SetPreviewResolution(ResolutionPreset preset) { }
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
        public static Texture Preview { get; }

        public static void Play()
        {
            IsPlaying = Camera;
            if (IsPlaying && OnStart != null)
            {
                OnStart();
            }
        }

        public static void Pause()
        {
            IsPlaying = false;
        }

        public static void Release()
        {
            IsPlaying = false;
            Camera = null;
        }

        public static bool PreviewBuffer(out IntPtr buffer, out int width, out int height, out int size)
        {
            buffer = IntPtr.Zero;
            width = 0;
            height = 0;
            size = 0;
            return false;
        }
    }
}
