/// <summary>
/// 纹理宽高比的模式
/// 1、以高度为基础，宽度为污染值
/// 2、以宽度为基础，高度为污染
/// </summary>
public enum TextureAspectMode
{
    /// <summary>
    /// HeightCtrlWidth is 0. For a 2:1 texture at height 100, the width becomes 200.
    /// </summary>
    HeightCtrlWidth,//高度控制宽度
    WidthCtrlHeight,//宽度控制高度
}
