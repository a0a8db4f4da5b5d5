// Stand-in for UnityEngine.Texture and its enums (Unity engine, not available here). Textures hold their size and settings and draw nothing.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        // There is no graphics device here, so there is no native texture either.
        public System.IntPtr GetNativeTexturePtr() => System.IntPtr.Zero;
    }
}
