/*
 * Shows one full-screen depth view under the UI root: Open reuses the existing instance or creates
 * one, then sets whether the depth image is visible.
 */
using UnityEngine;

/// <summary>
/// 主深度图：全屏显示玩家的深度轮廓，可带“按返回键返回”提示。同一时间只有一个。
/// </summary>
public class IMIMainDepthTex : BaseT<IMIMainDepthTex>
{
    [SerializeField]
    private ImiDepthRenderer m_DepthTex;   //深度图显示
    [SerializeField]
    private GameObject m_BackTip;          //返回提示

    /// <summary>
    /// 打开（已打开则沿用）主深度图
    /// </summary>
    /// <param name="showDepth">是否显示深度轮廓</param>
    public static IMIMainDepthTex Open(bool showDepth)
    {
        IMIMainDepthTex tex = Ins;
        if (tex == null)
        {
            tex = Create(EAssetType.UIItem, "IMIMainDepthTex", GameUIRoot.Root.gameObject);
        }
        // Runs on the reuse path too, so every Open call resets the depth image's visibility to
        // its argument.
        tex.m_DepthTex.gameObject.SetActive(showDepth);
        return tex;
    }

    /// <summary>
    /// 显示或隐藏返回提示
    /// </summary>
    public void ShowBackTip(bool show)
    {
        m_BackTip.SetActive(show);
    }
}
