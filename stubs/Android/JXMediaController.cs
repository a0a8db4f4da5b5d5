// Stand-in for the Java class com.vallanix.media.JXMediaController (the vendor's Android video player SDK, not
// available here). ImiMediaView is its caller: it takes the controller from the static Instance(), polls
// GetPlayerState() every frame into CurState (the PLAY_STATE numbers: 1 INIT, 2 LOADING, 3 PLAYING, 4 PAUSE,
// 5 COMPLETE, 7 DESTROY), issues Start while the state is INIT and a path is set, and learns that a video has
// ended only from that polled state (COMPLETE), which DanceComparer turns into the end of the dance.
// Nothing is drawn or decoded: the controller keeps the play state and a position that advances with the
// engine's frame loop (Time.unscaledTime: a real player runs on the wall clock, not on Time.timeScale), times the
// speed that SetSpeed gives, loops when SetRepeat(true) and otherwise stops at COMPLETE at the end.
// The duration: no call passes one (Start gets only the URL; MenuInGame keeps the dance's mvPeriod to itself in
// GameVideoMgr.SetTotalLength), and the URLs name files no server here holds, so every video lasts
// VideoSeconds: the setting VIDEO_SECONDS if given, otherwise 24 s, the length the server stand-in seeds for its
// dances and the local dance tables give.
// Caching (StartCache) "downloads" in CacheSeconds, reporting progress to the listener on each poll, then
// completion. USB: the folder that USB_STICK names stands for a mounted stick (unset: no stick). DetectUSBMediaPaths
// reports it to the USB listener (onMounted) while it exists, and each poll reports a change: onUnmounted when the
// folder goes away (a pulled stick), onMounted when it appears.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.vallanix.media.JXMediaController")]
    public class JXMediaController
    {
        // ImiMediaView.PLAY_STATE numbers.
        const int INIT = 1, LOADING = 2, PLAYING = 3, PAUSE = 4, COMPLETE = 5, DESTROY = 7;
        const float LoadSeconds = 0.2f;   // LOADING before PLAYING after each Start
        const float CacheSeconds = 1f;    // how long a StartCache download takes
        const long CacheSpeed = 4096;     // the reported download speed, KB/s (well above the game's weak-net 50 KB/s)

        /// <summary>How long every video lasts, in seconds (VIDEO_SECONDS, else 24).</summary>
        public static float VideoSeconds { get; set; } = ReadSeconds();

        static readonly JXMediaController instance = new JXMediaController();
        public static JXMediaController Instance() { return instance; }

        public static void SetHttpsHeader() { }

        static float ReadSeconds()
        {
            var text = Environment.GetEnvironmentVariable("VIDEO_SECONDS");
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) && s > 0 ? s : 24f;
        }

        readonly HashSet<string> cached = new HashSet<string>();
        int state = INIT;
        bool paused, repeat;
        string url;
        float speed = 1f;
        double position, duration, loadLeft;    // seconds
        double lastClock = double.NaN;
        AndroidJavaProxy cacheListener;
        string cacheUrl;
        double cacheDone;
        int cacheQuarter;
        AndroidJavaProxy usbListener;
        string usbMounted;    // the stick folder last reported mounted

        // ---- set-up and listeners ----

        public void Init(object activity)
        {
            state = INIT;
            paused = repeat = false;
            url = cacheUrl = null;
            cacheListener = null;
            speed = 1f;
            position = duration = loadLeft = 0;
            lastClock = Now;
        }

        public void SetOnPlayerInfoListener(AndroidJavaProxy listener) { }
        public void SetOnActivityStopListener(AndroidJavaProxy listener) { }
        public void SetOnUsbFlashStateChangeListener(AndroidJavaProxy listener)
        {
            usbListener = listener;
            usbMounted = null;
        }

        public void DetectUSBMediaPaths(object activity) { CheckStick(); }
        public void SetBoolAttr(string key, bool value) { }
        public void SetCacheDirPathWithLimit(string path, int sizeLimitMB, bool isInternal, int protectSizeMB) { }
        public void SetUpLayout(int width, int height, int leftMargin, int topMargin) { }
        public void SetVolumn(float left, float right) { }
        public void ClearDraw() { }
        public void HideBG() { }
        public void SwitchSoftDecode() { }

        /// <summary>0 = the system's hardware decoder (GameVideoMgr reads it as H.265 support).</summary>
        public int GetMediaDecoderType() { return 0; }

        // ---- playback ----

        public void Start(string mediaUrl, bool isNet, float preCacheRatio)
        {
            Advance();
            url = mediaUrl;
            duration = VideoSeconds;
            position = 0;
            loadLeft = LoadSeconds;
            paused = false;
            state = LOADING;
        }

        public void Stop()
        {
            Advance();
            url = null;
            position = duration = 0;
            paused = false;
            if (state != DESTROY) state = INIT;
        }

        public void Pause()
        {
            Advance();
            if (state == LOADING || state == PLAYING) paused = true;
        }

        public void Resume()
        {
            Advance();
            paused = false;
        }

        public void SetRepeat(bool value)
        {
            Advance();
            repeat = value;
        }

        /// <summary>0.25 to 2 times (ImiMediaView's range).</summary>
        public void SetSpeed(float value)
        {
            Advance();
            speed = Mathf.Clamp(value, 0.25f, 2f);
        }

        public void SeekPosition(int milliseconds)
        {
            Advance();
            if (url == null) return;
            position = Math.Max(0, Math.Min(duration, milliseconds / 1000.0));
            if (state == COMPLETE && position < duration) state = PLAYING;
        }

        public int GetPlayerState()
        {
            Advance();
            if (paused && (state == LOADING || state == PLAYING)) return PAUSE;
            return state;
        }

        public long GetCurrentPosition()
        {
            Advance();
            return url == null ? 0 : (long)(position * 1000);
        }

        /// <summary>Known once loaded, as a player knows it after preparing; 0 before.</summary>
        public long GetDuration()
        {
            Advance();
            return url == null || state == LOADING ? 0 : (long)(duration * 1000);
        }

        public void Destroy()
        {
            Advance();
            url = cacheUrl = null;
            cacheListener = null;
            position = duration = 0;
            paused = false;
            state = DESTROY;
        }

        // ---- caching ----

        public bool IsVideoCached(string mediaUrl)
        {
            return mediaUrl != null && cached.Contains(mediaUrl);
        }

        public void StartCache(string mediaUrl, AndroidJavaProxy listener)
        {
            Advance();
            cacheUrl = mediaUrl;
            cacheListener = listener;
            cacheDone = cached.Contains(mediaUrl) ? CacheSeconds : 0;
            cacheQuarter = -1;
        }

        public void StopCache(string mediaUrl)
        {
            if (mediaUrl == cacheUrl)
            {
                cacheUrl = null;
                cacheListener = null;
            }
        }

        // ---- the clock ----

        static double Now => Time.unscaledTime;

        // Moves the video and the cache download on by the frame time passed since the last call.
        void Advance()
        {
            double now = Now;
            double dt = double.IsNaN(lastClock) || now < lastClock ? 0 : now - lastClock;   // the engine's clock restarts in tests
            lastClock = now;
            if (dt > 0 && !paused)
            {
                if (state == LOADING)
                {
                    loadLeft -= dt;
                    if (loadLeft <= 0) state = PLAYING;
                }
                else if (state == PLAYING)
                {
                    position += dt * speed;
                    if (position >= duration)
                    {
                        if (repeat && duration > 0) position %= duration;
                        else { position = duration; state = COMPLETE; }
                    }
                }
            }
            AdvanceCache(dt);
            CheckStick();
        }

        // Reports the stick (USB_STICK's folder, mounted while it exists) to the USB listener when it changed.
        void CheckStick()
        {
            if (usbListener == null) return;
            var folder = Environment.GetEnvironmentVariable("USB_STICK");
            var mounted = !string.IsNullOrEmpty(folder) && Directory.Exists(folder) ? Path.GetFullPath(folder) : null;
            if (mounted == usbMounted) return;
            if (usbMounted != null) usbListener.Invoke("onUnmounted", new object[] { usbMounted });
            usbMounted = mounted;
            if (mounted != null) usbListener.Invoke("onMounted", new object[] { mounted });
        }

        void AdvanceCache(double dt)
        {
            var listener = cacheListener;
            if (listener == null) return;
            cacheDone = Math.Min(CacheSeconds, cacheDone + dt);
            // Progress goes out in quarters (the SDK reports now and then, not every frame).
            int quarter = (int)(4 * cacheDone / CacheSeconds);
            if (quarter == cacheQuarter) return;
            cacheQuarter = quarter;
            float percent = 25f * quarter;
            long remaining = (long)Math.Ceiling(CacheSeconds - cacheDone);
            listener.Invoke("onCacheDownloading", new object[] { percent, CacheSpeed.ToString(CultureInfo.InvariantCulture), remaining, CacheSpeed * 1024 });
            if (cacheDone >= CacheSeconds)
            {
                cached.Add(cacheUrl);
                cacheListener = null;   // reported once; ImiMediaView then calls StopCache
                listener.Invoke("onCacheDownloadComplete", new object[0]);
            }
        }
    }
}
