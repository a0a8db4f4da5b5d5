/*
 * Helpers that load a dance text asset and split it into lines, and that map a tracked joint to a
 * coordinate in a depth texture, measured from the texture centre.
 */
using UnityEngine;
using Windows.Kinect;
using HjSDK;

public class DanceStaticFunc
{
    public static string[] GetTxtSource(string textName,string danceName)
    {
        TextAsset mta = GameAssetMgr.LoadAsset<TextAsset>(EAssetType.DanceTxt, textName, danceName);
        // The text is split on '\n' only, so each line may keep a trailing '\r'.
        var result = SplitText(mta, '\n');
        return result;
    }
    /// <summary>
    /// 按照分割标志分割文本
    /// </summary>
    public static string[] SplitText(TextAsset ta, char flag)
    {
        // A null asset throws here, because text is read directly.
        string txt = ta.text;
        string[] strs = txt.Split(flag);
        return strs;
    }

    /// <summary>
    /// 得到关节点对应坐标
    /// </summary>
    public static Vector2 GetBonePosInDepthTexure(IPlayerInfo playerInfo, int boneId, int TexWidth, int TexHeight)
    {
        var depthPoint = new HjStream.ImiVector4I();
        var bonePos = playerInfo.GetSkeletons()[boneId].positionV4;

        HjUtils.SkeletonPoint2DepthPoint(bonePos, TexWidth, TexHeight, ref depthPoint);

        // The origin moves to the texture centre, and y is flipped and scaled by 0.75; on a 640 by
        // 480 texture, depth point (400, 100) becomes (80, 105).
        Vector2 pos = new Vector2(depthPoint.x - TexWidth * 0.5f, -0.75f * (depthPoint.y - TexHeight * 0.5f));
        return pos;
    }
}
