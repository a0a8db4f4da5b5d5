// Stand-in for AVPro Video's MediaPlayer component (RenderHeads.Media.AVProVideo; outside code, not available here).
// Nothing is decoded: the player keeps its open/play/loop/volume state and a position that advances with the
// frame time while playing; the duration is unknown (0), so a video never finishes on its own. While a video is
// open its texture is a blank placeholder named after the video path.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaControl
    {
        internal string path;
        internal bool playing;
        internal bool looping;
        internal float volume = 1f;
        internal float timeMs;

        public bool IsPlaying() { return playing; }
        public bool IsFinished() { return false; }
        public void SetLooping(bool loop) { looping = loop; }
        public void SetVolume(float value) { volume = value; }
        public void Play() { playing = path != null; }
        public void Pause() { playing = false; }
        public void Seek(float ms) { timeMs = ms; }
        public float GetCurrentTimeMs() { return timeMs; }

        public void Stop()
        {
            playing = false;
            timeMs = 0f;
        }

        public void CloseVideo()
        {
            path = null;
            Stop();
        }
    }

    public class MediaInfo
    {
        public float GetDurationMs() { return 0f; }
    }

    public class MediaTextureProducer
    {
        private readonly MediaControl control;
        private Texture2D texture;

        internal MediaTextureProducer(MediaControl control)
        {
            this.control = control;
        }

        public Texture GetTexture(int index = 0)
        {
            if (control.path == null)
            {
                return null;
            }
            if (texture == null || texture.name != control.path)
            {
                texture = new Texture2D();
                texture.name = control.path;
            }
            return texture;
        }
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            AbsolutePathOrURL,
        }

        private readonly MediaControl control = new MediaControl();
        private readonly MediaInfo info = new MediaInfo();
        private MediaTextureProducer producer;

        public MediaControl Control => control;
        public MediaInfo Info => info;
        public MediaTextureProducer TextureProducer => producer ?? (producer = new MediaTextureProducer(control));

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay)
        {
            control.CloseVideo();
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            control.path = path;
            control.playing = autoPlay;
            return true;
        }

        public void Play() { control.Play(); }
        public void Pause() { control.Pause(); }
        public void Stop() { control.Pause(); }
        public void CloseVideo() { control.CloseVideo(); }

        private void Update()
        {
            if (control.playing)
            {
                control.timeMs += Time.deltaTime * 1000f;
            }
        }
    }
}
