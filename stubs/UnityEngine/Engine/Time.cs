// Stand-in for UnityEngine.Time: clocks driven by EngineHost.Step (Unity engine, not available here).
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_FixedTime;
        internal static float s_Delta, s_UnscaledDelta;
        internal static int s_Frame;
        internal static bool s_InFixed;

        public static float time => (float)(s_InFixed ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float unscaledTime => (float)s_Unscaled;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_Frame;
        /// <summary>
        /// This is the stepped unscaled time, so it stays fixed within a frame, whereas Unity reads
        /// the real clock here.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_Unscaled;

        internal static void Clear()
        {
            s_Time = s_Unscaled = s_FixedTime = 0;
            s_Delta = s_UnscaledDelta = 0f;
            s_Frame = 0;
            s_InFixed = false;
            timeScale = 1f;
        }
    }
}
