/*
 * Medal list reply: a count field beside the list of medal nodes.
 */
using System.Collections.Generic;

/// <summary>
/// 勋章列表
/// </summary>
public class Recv_MedalListData
{
    public int count;
    public List<MedalNodeData> MedalNodeDatas;
}
