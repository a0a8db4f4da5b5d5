// Stand-in for UnityEngine.Video's VideoPlayer and VideoClip (Unity engine, not available here). Nothing is decoded or shown; the play position advances with the frame clock.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1,
    }

    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
    }

    public class VideoClip : Object
    {
        // The engine reads the length from the video file, which is not decoded here: a clip lasts as long as every
        // video here (VIDEO_SECONDS, default 24 s; see the media controller stand-in).
        public double length { get; set; } = AndroidStandIns.JXMediaController.VideoSeconds;
    }

    // The frame loop calls its Update, which moves the play position on and raises the events.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;

        private VideoClip m_Clip;
        private string m_Url;
        private bool m_PreparePending;
        private bool m_StartPending;

        public VideoSource source { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public double time { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPrepared { get; private set; }

        public VideoClip clip
        {
            get => m_Clip;
            set { m_Clip = value; source = VideoSource.VideoClip; Unload(); }
        }

        public string url
        {
            get => m_Url;
            set { m_Url = value; source = VideoSource.Url; Unload(); }
        }

        // Known only for clips; a URL video has no length here, so it never reaches its end.
        public double length => source == VideoSource.VideoClip && m_Clip != null ? m_Clip.length : 0.0;

        private void Unload()
        {
            isPlaying = false;
            isPrepared = false;
            m_PreparePending = false;
            m_StartPending = false;
            time = 0.0;
        }

        private bool HasContent => source == VideoSource.VideoClip ? m_Clip != null : !string.IsNullOrEmpty(m_Url);

        public void Prepare()
        {
            if (!isPrepared && HasContent) m_PreparePending = true;
        }

        public void Play()
        {
            if (!HasContent) return;
            Prepare();
            if (!isPlaying) m_StartPending = true;
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; m_StartPending = false; }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            m_PreparePending = false;
            m_StartPending = false;
            time = 0.0;
        }

        private void Update()
        {
            if (m_PreparePending)
            {
                m_PreparePending = false;
                isPrepared = true;
                prepareCompleted?.Invoke(this);
            }
            if (!isPlaying) return;
            if (m_StartPending)
            {
                m_StartPending = false;
                started?.Invoke(this);
                return;
            }
            time += Time.deltaTime * playbackSpeed;
            double len = length;
            if (len > 0.0 && time >= len)
            {
                time = len;
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
