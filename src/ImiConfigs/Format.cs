namespace ImiConfigs
{
    /// <summary>
    /// 流像素格式，ImiTextureConfig.Convert 转成 Unity 纹理格式
    /// </summary>
    public enum Format
    {
        RGB24,
        RGBA32,
        BGRA32,
        Alpha8,
        R16,
        RGB16,
        RHalf16,
        RGBAHalf16,
        RGHalf16,
    }
}
