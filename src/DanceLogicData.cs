/*
 * Holds the editor's timed scoring checkpoints and keeps them in time order. Each DanceLogicNode
 * stores its settings as strings, so it serializes straight to JSON, and numbers are parsed only
 * where they are needed. DanceLogicData owns the node list. AddDeviation appends a node and
 * re-sorts the list by m_CurrentTime. RemoveDeviation drops the first node whose time string
 * matches and deletes that node's pose image. isSame reports whether a time string is already
 * present.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#region 打卡点
/// <summary>
/// 打点节点，第一，计算时间差;第二计算单向骨骼座位对比；第三实时判断得分，输出得分等级；
/// 玩家显示动态骨骼；2.提示打点姿势图片；3.游戏bgm和视频时间同步播放。
/// </summary>
public class DanceLogicNode
{
    public int m_GroupID;

    //角度约束
    public List<string> m_AngleLimits;

    //权重
    public List<string> m_Weight;

    //速度约束
    public List<string> m_Speed;
    // 速度约束权重{ 速度约束,权重异常}
    public List<string> m_SpeedWeight;

    //当前时间片
    public string m_CurrentTime = "" + 0;

    //骨骼id;
    public string BoneIndex = "" + 0;

    //区间前
    public string m_FrontTime = "" + 0;

    //区间后
    public string m_BackTime = "" + 0;

    //遍历的当前时间
    public string m_Time = "" + 0;

    //区间半径
    public string m_TimeR = "" + 0;

    //动态姿势图片路径
    public string m_ImageName = string.Empty;

    //判定比例
    public string m_DecideRatio = "" + 1;

    //该区间的基础分
    public string m_BaseScore = "" + 0;


    /// <summary>
    /// Field initializers have already run before this body, and the two lists have none, so both
    /// checks always pass and every node starts with empty angle-limit and weight lists; m_Speed
    /// and m_SpeedWeight stay null.
    /// </summary>
    public DanceLogicNode()
    {
        if (m_AngleLimits == null)
        {
            m_AngleLimits = new List<string>();
        }
        if (m_Weight == null)
        {
            m_Weight = new List<string>();
        }
    }
}

/// <summary>
/// 触发的节点数据，包含骨骼信息，时间进度（触发信号，解锁节点）
/// </summary>
public class DanceLogicData
{
    public string m_DanceName;
    /// <summary>
    /// Sync offset kept as text; EdMarkSave writes mPlayGap here and initDanceLogicData parses it
    /// back into mPlayGap on load.
    /// </summary>
    public string m_Deviation;
    public string m_BaseAllScore;

    public List<DanceLogicNode> m_DanceLogicList;

    /// <summary>
    /// 构造方法
    /// </summary>
    public DanceLogicData()
    {
        m_DanceLogicList = new List<DanceLogicNode>();
        m_DanceLogicList.Clear();
    }

    public void setDeviation(float dev)
    {
        m_Deviation = "" + dev;
    }

    /// <summary>
    /// The list was already sorted before the append, so a single bubble pass carries the new node
    /// into place and the next pass stops early.
    /// </summary>
    public void AddDeviation(DanceLogicNode node)
    {
        m_DanceLogicList.Add(node);
        m_DanceLogicList = BubbleSort(m_DanceLogicList);
        
    }


    /// <summary>
    /// Matches by exact string equality, so "0.1" and "0.10" count as different times. Only the
    /// first match is removed, after its PNG under zzzDanceTxt/&lt;clip&gt;Image is deleted if it
    /// exists.
    /// </summary>
    public void RemoveDeviation(string CurrentTime)
    {

        for (int i = 0; i < m_DanceLogicList.Count; i++)
        {
            if (m_DanceLogicList[i].m_CurrentTime == CurrentTime)
            {
                string dir = MonoSingleton<DanceToolEditor>.instance.vPlayer.clip.name;
                string imagePath = UnityEngine.Application.dataPath + "/zzzDanceTxt/" + dir + "Image" + "/" + m_DanceLogicList[i].m_ImageName + ".png";
                UnityEngine.Debug.Log(imagePath);
                if (System.IO.File.Exists(imagePath))
                {
                    System.IO.File.Delete(imagePath);
                }
                m_DanceLogicList.RemoveAt(GetDeviationIndex(m_DanceLogicList[i]));
                break;
            }
        }
      
    }

    /// <summary>
    /// Exact string comparison, the same rule RemoveDeviation uses.
    /// </summary>
    public bool isSame(string CurrentTime)
    {
        for (int i = 0; i < m_DanceLogicList.Count; i++)
        {
            if(m_DanceLogicList[i].m_CurrentTime == CurrentTime)
            {
                return true;
            }
        }
        return false;
    }
    public int GetDeviationIndex(DanceLogicNode node)
    {
        return m_DanceLogicList.IndexOf(node);
    }


    //冒泡升序
    public List<DanceLogicNode> BubbleSort(List<DanceLogicNode> R)
    {
        // Sorts R in place by float.Parse of each m_CurrentTime and returns the same list. Each
        // pass walks back from the end and carries the smallest remaining time down to index i.
        // Equal times never swap, so ties keep insertion order. Example [0.1, 0.5, 0.3]: pass 0
        // swaps 0.3 and 0.5, then pass 1 makes no swap and stops.
        DanceLogicNode temp;//交换数据时会用到的临时变量

        for (int i = 0; i < R.Count; i++)
        {
            bool flag = false;//标记变量，表示本趟排序是否发生了交换。若未发生交换，则  
            //说明待排序数据已全部有序，可结束排序  

            for (int j = R.Count - 2; j >= i; j--)
            {
                float p1 = float.Parse(R[j + 1].m_CurrentTime);
                float p2 = float.Parse(R[j].m_CurrentTime);
                if( p1 < p2 )//比较相邻两个数据的大小，决定是否交换位置  
                {

                    temp = R[j + 1];
                    
                    R[j + 1] = R[j];
                    R[j] = temp;

                    flag = true;
                }
            }

            //若本趟排序未发生交换，提前终止算法  
            if (!flag)
            {
                break;
            }

        }
        return R;
    }

}
#endregion
