// Stand-in for UnityEngine.ParticleSystem (Unity engine, not available here). It emits nothing; play state and settings are kept.
namespace UnityEngine
{
    public enum ParticleSystemScalingMode
    {
        Local = 1,
    }

    public class ParticleSystem : Component
    {
        private ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public ParticleSystemScalingMode scalingMode
            {
                get => m_System.m_ScalingMode;
                set => m_System.m_ScalingMode = value;
            }
        }

        public MainModule main => new MainModule(this);
        /// <summary>
        /// Never turns false once played, as nothing here stops the system. Unity clears it when
        /// the system stops or finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (!withChildren) return;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                child.isPlaying = true;
        }
    }
}
