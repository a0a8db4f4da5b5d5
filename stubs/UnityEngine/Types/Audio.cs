// Stand-in for UnityEngine.AudioClip and AudioSource (Unity engine, not available here). Nothing is heard; play state and position follow the frame clock.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Host-facing setter: the engine reads the length from the sound file, which is not decoded here.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        // A clip of known length stops by itself at its end unless it loops.
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && clip != null && clip.length > 0f && Time.time - m_StartTime >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_StartTime = Time.time;
        }

        public void Stop() { m_Playing = false; }
    }
}
