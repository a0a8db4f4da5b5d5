// Stand-in for UnityEngine.Material and Shader (Unity engine, not available here). They hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new Shader with the asked name, whereas Unity returns null when no such
        /// shader exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = -1;

        public Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
    }
}
