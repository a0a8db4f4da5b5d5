// Stand-in for UnityEngine.WebCamTexture and WebCamDevice (Unity engine, not available here). The one camera is the USB
// camera that the camera-helper stand-in reports plugged in (USB_CAMERA, stubs/Android/USBCameraHelper.cs): devices lists
// it while it is, facing the players; frames are black.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; set; }
        public bool isFrontFacing { get; set; }
    }

    public class WebCamTexture : Texture
    {
        private readonly int m_RequestedWidth;
        private readonly int m_RequestedHeight;

        public static WebCamDevice[] devices => AndroidStandIns.USBCameraHelper.Attached
            ? new[] { new WebCamDevice { name = "USB camera", isFrontFacing = true } }
            : new WebCamDevice[0];

        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;

        // Like the engine, the size reads 16x16 until the camera is started.
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            m_RequestedWidth = requestedWidth > 0 ? requestedWidth : 640;
            m_RequestedHeight = requestedHeight > 0 ? requestedHeight : 480;
            width = 16;
            height = 16;
        }

        public void Play()
        {
            width = m_RequestedWidth;
            height = m_RequestedHeight;
        }

        public void Stop() { }

        public Color32[] GetPixels32()
        {
            var pixels = new Color32[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(0, 0, 0, 255);
            return pixels;
        }
    }
}
