// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity engine, not available here). It animates nothing; the current state and its normalized time are kept.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        // Clip lengths are not known here, so every state is taken to last one second.
        private const float StateLength = 1f;

        private int m_StateHash;
        private float m_StateStart;
        private float m_ExtraTime;

        private static int Hash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? string.Empty) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void Play(string stateName) => Play(Hash("Base Layer." + stateName), -1);

        public void Play(int stateNameHash, int layer)
        {
            m_StateHash = stateNameHash;
            m_StateStart = Time.time;
            m_ExtraTime = 0f;
        }

        // Transitions are not blended: the target state starts at once.
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            Play(stateName);
            if (!float.IsInfinity(normalizedTimeOffset) && !float.IsNaN(normalizedTimeOffset)) m_ExtraTime = normalizedTimeOffset * StateLength;
        }

        public void Update(float deltaTime) { m_ExtraTime += deltaTime; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo
        {
            fullPathHash = m_StateHash,
            normalizedTime = (Time.time - m_StateStart + m_ExtraTime) / StateLength,
        };

        // No transition is ever in progress.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }
}
