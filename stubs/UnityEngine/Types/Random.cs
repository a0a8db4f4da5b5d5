// Stand-in for UnityEngine.Random (Unity engine, not available here).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        // Integer range excludes max; float range includes both ends.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (Source) return Source.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            lock (Source) return minInclusive + (float)Source.NextDouble() * (maxInclusive - minInclusive);
        }

        public static float value
        {
            get { lock (Source) return (float)Source.NextDouble(); }
        }
    }
}
