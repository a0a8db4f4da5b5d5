/*
 * Reply listing newly earned medals, with a count beside the node list.
 */
using System.Collections.Generic;

/// <summary>
/// 新获得的勋章
/// </summary>
public class Recv_MedalAdd
{
    public int count;
    public List<UpdateMedalNode> UpdateMedalNodes;
}
