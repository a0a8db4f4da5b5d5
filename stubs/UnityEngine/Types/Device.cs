// Stand-in for UnityEngine.Screen, SleepTimeout, SystemInfo and UserAuthorization (Unity engine, not available here).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum UserAuthorization
    {
        WebCam = 1,
    }

    // A 1920x1080 TV screen unless the host sets another resolution.
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        // Host-facing: the host may choose another screen size.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        private static string s_Id;

        // Stable per machine: an MD5 hex digest of the machine name, like the engine's Android id hash.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id == null)
                {
                    byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                    s_Id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_Id;
            }
        }

        public static string deviceModel => "Stand-in Android TV box";
        public static string graphicsDeviceName => "Stand-in GPU (renders nothing)";
    }
}
