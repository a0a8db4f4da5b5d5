/*
 * Scores a player's dance against a recorded reference by stepping through timed judge nodes while
 * a video plays. Init resets all state and reads per-area weights and speed limits from the dance
 * selection. It then parses the JSON event data into judge nodes and the newline-separated bone
 * text into timestamped reference poses; comparison runs only once both are ready and
 * StartComparer has set the compare flag. On each physics tick, FixedUpdate reads the video time
 * and moves the bone cursor. While that time is inside the current node's window, it keeps the
 * best limb-comparison score. Once the window closes, it commits that score and advances to the
 * next node.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class DanceComparer : MonoBehaviour
{

    public DanceLogicData data;
    /// <summary>
    /// Gate for all comparison work: set by StartComparer, cleared by PauseComparer, RemoveComparer
    /// and when the video finishes.
    /// </summary>
    private bool isCompare = false;
    public string[] boneStrs;
    /// <summary>
    /// Cursor into boneTimes and bonePos, kept near the current video time by UptBoneIndex.
    /// </summary>
    private int curBoneIndex = 0;
    private int totalBoneNum = 0;
    private float curBoneTime = 0;
    /// <summary>
    /// First and last pose timestamps, used by UptBoneIndex to clamp the cursor to either end of
    /// the recording.
    /// </summary>
    private float minBoneTime = 0, maxBoneTime = 0;
    /// <summary>
    /// Parallel lists: boneTimes[i] is the timestamp of the reference pose bonePos[i].
    /// </summary>
    public List<float> boneTimes = new List<float>();
    public List<List<Vector3>> bonePos = new List<List<Vector3>>();
    /// <summary>
    /// Set only by a successful prepare step, so bad or empty input leaves the flag false and
    /// FixedUpdate never compares.
    /// </summary>
    public bool isReadyBone = false;
    public bool isReadyLogic = false;

    public string m_BodyData;
    public string m_EventData;



    /// <summary>
    /// Clearing isServerDance enables the fallback at the end of FixedUpdate, which finishes the
    /// game when a VideoType 1 video completes even if no comparison runs.
    /// </summary>
    public void NoCompareInit()
    {
        isServerDance = false;
    }
    /// <summary>
    /// Must run before StartComparer: it wipes all node, cursor and score state, then parses both
    /// inputs, which sets the readiness flags.
    /// </summary>
    public void Init(bool b_single,int areaIndex, string bodyData, string eventData)
    {

        b_SinglePlayer = b_single;
        m_AreaIndex = areaIndex;
        data = null;
        boneStrs = null;
        boneTimes.Clear();
        bonePos.Clear();

        isCompare = false;
        cfrontTime = 0;
        cmarkTime = 0;
        cbackTime = 0;
        nfrontTime = 0;
        nmarkTime = 0;
        nbackTime = 0;
        b_hasCur = false;
        b_curIsIn = false;
        b_hasNext = false;
        b_nextIsIn = false;

        m_CurIndex = 0;

        m_CurNode = null;
        m_NextNode = null;
        m_LstNode = null;
        curBoneIndex = 0;
        totalBoneNum = 0;
        curBoneTime = 0;
        minBoneTime = 0;
        maxBoneTime = 0;
        BestJudge = 0;
        isReadyBone = false;
        isReadyLogic = false;
        

        m_BodyData = bodyData;
        m_EventData = eventData;

        // Single-player mode always reads slot 0 of each weight table; otherwise the area index
        // picks the slot, e.g. areaIndex 1 reads slot 1.
        PERFECT_WEIGHT = GameManager.m_DanceSelect.PerfectWeight[b_single ? 0 : areaIndex];
        GREAT_WEIGHT = GameManager.m_DanceSelect.GreatWeight[b_single ? 0 : areaIndex];
        GOOD_WEIGHT = GameManager.m_DanceSelect.GoodWeight[b_single ? 0 : areaIndex];
        OK_WEIGHT = GameManager.m_DanceSelect.OKWeight[b_single ? 0 : areaIndex];

        //变化的评分
        HEAD_ADD_SCORE = GameManager.m_DanceSelect.HeadAdd[b_single ? 0 : areaIndex];
        HIPC_ADD_SCORE = GameManager.m_DanceSelect.HipCAdd[b_single ? 0 : areaIndex];
        SPINE_ADD_SCORE = GameManager.m_DanceSelect.SpineAdd[b_single ? 0 : areaIndex];

        HEAD_SPD_LMT = GameManager.m_DanceSelect.HeadSpdLMT[b_single ? 0 : areaIndex];
        HIPC_SPD_LMT = GameManager.m_DanceSelect.HipCSpdLMT[b_single ? 0 : areaIndex];
        SPINE_SPD_LMT = GameManager.m_DanceSelect.SpineSpdLMT[b_single ? 0 : areaIndex];

        // Shifts the moment checkToShowMotion shows a motion hint.
        Motion_Time = Convert.ToSingle(GameManager.m_DanceSelect.MotionDelayTime);

        m_IsThird = Convert.ToInt32(GameManager.m_DanceSelect.IsThird);

        GroupID = 0;
        BestGroupJudges = new List<int>();

        // The flags are passed by ref so each prepare step can mark its own data ready.
        PrepareLogicData(ref isReadyLogic);
        PrepareBoneData(ref isReadyBone);


    }

    public void StartComparer()
    {
        isCompare = true;
    }

    public void PauseComparer()
    {
        isCompare = false;
    }

    /// <summary>
    /// Destroys the whole GameObject, not only this component; the null check uses Unity's
    /// overloaded comparison, which is false for an already destroyed object.
    /// </summary>
    public void RemoveComparer()
    {
        isCompare = false;//跳舞已停止，停止比较器


        if (this != null)
        {
            Destroy(this.gameObject);
        }
    }

    void FixedUpdate()
    {
        // Comparison needs both parsed inputs and the started flag.
        if (isReadyBone && isReadyLogic && isCompare)
        {
            //本轮操作
            if (GlobalGameConfig.Ins.UseAVProVideo)
            {
                if (ImiMediaView.Instance.IsAVProPlaying)
                {
                    m_CurVideoTime = GameManager.VideoMgr.Time;
                    UptBoneIndex();
                    CompareMainLogic();
                }
            }
            else if (GameManager.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.PLAYING)
            {
                m_CurVideoTime = GameManager.VideoMgr.Time;
                UptBoneIndex();
                CompareMainLogic();
            }
            //当视频是播放项目时
            if (GameManager.Ins.VideoType == 1)
            {
                if (GlobalGameConfig.Ins.UseAVProVideo)
                {
                    if (ImiMediaView.Instance.IsAVProFinished)
                    {
                        isCompare = false;
                        GameManager.Ins.ChangeState(GameStatus.Finished);
                    }
                }
                else
                {
                    if (ImiMediaView.Instance.CurState == ImiMediaView.PLAY_STATE.COMPLETE)
                    {
                        isCompare = false;
                        if (!GameManager.VideoMgr.IsUninstallUsb)
                        {
                            GameManager.Ins.ChangeState(GameStatus.Finished);
                        }
                    }
                }
            }
            else
            {
                if (GlobalGameConfig.Ins.UseAVProVideo)
                {
                    if (ImiMediaView.Instance.IsAVProFinished)
                    {
                        isCompare = false;
                        GameManager.Ins.ChangeState(GameStatus.Finished);
                    }
                }
            }
        }

        // Runs whatever the comparison flags are, so games started with NoCompareInit still reach
        // the Finished state.
        if (!isServerDance && GameManager.Ins.VideoType == 1 && ImiMediaView.Instance.CurState == ImiMediaView.PLAY_STATE.COMPLETE)
        {
            if (!GameManager.VideoMgr.IsUninstallUsb)
            {
                GameManager.Ins.ChangeState(GameStatus.Finished);
            }
        }
    }
    private void UptBoneIndex()
    {
        // Times past the last pose pin the cursor to the final pose; times before the first pose
        // pin it to 0.
        if (m_CurVideoTime >= maxBoneTime)
        {
            curBoneIndex = totalBoneNum - 1;
            return;
        }
        if (m_CurVideoTime < minBoneTime)
        {
            curBoneIndex = 0;
            return;
        }
        if (curBoneIndex >= totalBoneNum - 1) //最后一个bone不修改
            return;

        // Holds the cursor while the video is still before the current node's back time and the
        // current pose is at or before that time.
        if (m_CurVideoTime < cbackTime && boneTimes[curBoneIndex] <= cbackTime)
            return;
        if (m_CurVideoTime >= boneTimes[curBoneIndex] && m_CurVideoTime < boneTimes[curBoneIndex + 1])
        {
            if (m_CurVideoTime - boneTimes[curBoneIndex] > m_CurVideoTime - boneTimes[curBoneIndex + 1])
                curBoneIndex++;
        }
        else if (m_CurVideoTime >= boneTimes[curBoneIndex + 1])
        {
            curBoneIndex++;
            UptBoneIndex();
        }
        else
        {

        }
    }
    /// <summary>
    /// Entry point for one tick of judging; CheckSuitableNode may advance the node and call back
    /// here, so several passed nodes can be handled in one tick.
    /// </summary>
    private void CompareMainLogic()
    {
        if (!isCompare)
            return;


        if (data == null)
        {
            Debug.LogError("Error: Data was Null");
            return;
        }


        // Loads the first node lazily; after the list is used up, m_CurNode is null but m_CurIndex
        // is above 0, so nothing reloads.
        if (m_CurNode == null && m_CurIndex == 0)
            GetDanceLogicNode();

        //已经有了当前节点
        if (b_hasCur)
        {
            CompareLogicWithTime();
        }
        CheckSuitableNode();
    }


    /// <summary>
    /// 显示比分代替动作提示
    /// </summary>
    private void checkToShowMotion()
    {
        //多人情况下不播放三级联动提示(参数控制)
        if (m_IsThird == 1)
            return;
        //单人模式后副区域--简易模式不做联动提示
        if (b_SinglePlayer && m_AreaIndex != 0)
            return;

        //显示下一个index
        for (int i = m_CurIndex; i < m_Count; i++)
        {
            // Scans from the current node onward; a node's hint fires when the video time first
            // crosses its mark time minus Montion_PreTime plus Motion_Time, e.g. mark 10,
            // deviation 0, Motion_Time 0.4 gives 8.0.
            DanceLogicNode node = data.m_DanceLogicList[i];
            float realTime = Convert.ToSingle(node.m_CurrentTime) + Convert.ToSingle(data.m_Deviation);
            //提前出现
            if (lstCheckTime < realTime - Montion_PreTime + Motion_Time && m_CurVideoTime >= realTime - Montion_PreTime + Motion_Time)
            {
                GameManager.UIMgr.Get<MenuInGame>().ShowMotionNow(m_AreaIndex, GameManager.m_DanceSelect.info + "/" + node.m_ImageName, b_SinglePlayer);
                // Recording the current time makes the crossing test false on later ticks, so each
                // hint shows once.
                lstCheckTime = m_CurVideoTime;

            }
            else
            {
                //没有达到时间
                if (m_CurVideoTime <= cmarkTime - 2)
                {
                    // Stops scanning while the video is still at least 2 seconds before the
                    // current node's mark time.
                    break;
                }
            }
        }

    }


    /// <summary>
    /// 主要的比较逻辑
    /// </summary>
    private void CompareLogicWithTime()
    {
        // Hints are checked on every tick that has a current node, whether or not the video is
        // inside the judge window.
        checkToShowMotion();
        if (m_CurVideoTime >= cfrontTime && m_CurVideoTime < cbackTime)
        {
            // Inside [cfrontTime, cbackTime) every tick compares the player against the reference
            // pose and keeps the best score in BestJudge.
            CompareToJudge(GetBonesPos());
        }
        else
        {
            //超过前置时间
            if (m_CurVideoTime < cfrontTime)
            {

            }
            //过了后置时间
            else if (m_CurVideoTime >= cbackTime)
            {
                // Only GroupID 0 nodes are committed; CommitJudge sets GroupID to -1, so neither
                // branch fires again for the same node.
                if (GroupID == 0)
                {
                    CommitJudge(m_AreaIndex, BestJudge);
                }
                else if (GroupID > 0)
                {
                    // A node with a positive GroupID is logged and never committed.
                    Debug.LogError("Error:  数据错误，检测到 groupId >0 的打点数据 !!!");
                    return;
                }

            }
        }
    }
    private List<int> BestGroupJudges = new List<int>();//这轮判定的最高分


    private bool isServerDance = true;

    //PerfectJudge 代表差那么多座标系统的单位内，可以判定位Perfect
    public int DANCE_PEFECT_JUDGE = 6;

    /// <summary>
    /// Seconds before a node's mark time that its motion hint appears, before the Motion_Time
    /// offset.
    /// </summary>
    private float Montion_PreTime = 2.4f;//提前时间

    /// <summary>
    /// Video time at which the last motion hint was shown.
    /// </summary>
    private double lstCheckTime;

    private int GroupID = 0;
    /// <summary>
    /// Highest score seen in the current window; 0 after Init and -1 after each commit.
    /// </summary>
    private int BestJudge;

    private float HEAD_SPD_LMT = 0.05f;
    private float HIPC_SPD_LMT = 0.05f;
    private float SPINE_SPD_LMT = 0.05f;

    /// <summary>
    /// Hand joint positions captured at the last commit; CompareToJudge compares against them to
    /// detect hands that have not moved.
    /// </summary>
    private Vector3 RHandPos_LST = Vector3.zero;
    private Vector3 LHandPos_LST = Vector3.zero;
    /// <summary>
    /// Area 0 is the main player and area 1 the sub player; for any other area no hand positions
    /// are captured, but the score is still added.
    /// </summary>
    private void CommitJudge(int AreaId,  int score)
    {

        IPlayerInfo player = null;
        if (AreaId == 0)
        {
            player = IMIPlayerManager.Instance.GetMainPlayerInfo();
        }
        else if (AreaId == 1)
        {
            player = IMIPlayerManager.Instance.GetSubPlayerInfo();
        }
        if (player != null)
        {
            // Joints 7 and 11 are the same indices CompareToJudge reads as left and right hand.
            LHandPos_LST = player.GetPlayerJointsPos()[7];
            RHandPos_LST = player.GetPlayerJointsPos()[11];
        }
        //吧判定分送到UI显示
        GameManager.Ins.AddScore(AreaId, score);
        if (GroupID != 0)
        {
            BestGroupJudges.Clear();
        }
        // Resetting to -1 lets any real score in the next window replace it; a window with no
        // comparison commits -1.
        GroupID = -1;
        BestJudge = -1;
    }

    /// <summary>
    /// Integer mean, truncated toward zero: scores 3 and 4 give 3.
    /// </summary>
    private int CalcFinalJudge(List<int> judges)
    {
        int sum = 0;
        foreach (int judge in judges)
        {
            sum += judge;
        }
        return sum / judges.Count;
    }

    private Vector3[] GetBonesPos()
    {
        // ToArray gives a new array, so callers may change it without altering the stored pose.
        return bonePos[curBoneIndex].ToArray();
    }

    /// <summary>
    /// When IsThird is nonzero, it swaps joints 4–7 with 8–11 and 12–15 with 16–19 in place; the
    /// array needs at least 20 entries.
    /// </summary>
    private void SwapBodyData(Vector3[] OriPos)
    {
        if (Convert.ToInt32(GameManager.m_DanceSelect.IsThird) == 0)
            return;
        Vector3 temp = OriPos[4];
        OriPos[4] = OriPos[8];
        OriPos[8] = temp;
        temp = OriPos[5];
        OriPos[5] = OriPos[9];
        OriPos[9] = temp;
        temp = OriPos[6];
        OriPos[6] = OriPos[10];
        OriPos[10] = temp;
        temp = OriPos[7];
        OriPos[7] = OriPos[11];
        OriPos[11] = temp;

        temp = OriPos[12];
        OriPos[12] = OriPos[16];
        OriPos[16] = temp;

        temp = OriPos[13];
        OriPos[13] = OriPos[17];
        OriPos[17] = temp;
        temp = OriPos[14];
        OriPos[14] = OriPos[18];
        OriPos[18] = temp;
        temp = OriPos[15];
        OriPos[15] = OriPos[19];
        OriPos[19] = temp;
    }

    private void ShowSkeltonInUI(Vector3[] pos)
    {
        // Draws the pose in red on the SkeCompare view, only if the in-game menu exists.
        MenuInGame ui = GameManager.UIMgr.Get<MenuInGame>();
        if (ui != null)
        {
            ui.SkeCompare.RefreshBones(pos, 2, Color.red);
        }
    }
    private void ShowSkeltonInUI2(Vector3[] pos)
    {
        // Same as ShowSkeltonInUI but draws on the SkeCom view.
        MenuInGame ui = GameManager.UIMgr.Get<MenuInGame>();
        if (ui != null)
        {
            ui.SkeCom.RefreshBones(pos, 2, Color.red);
        }
    }

    private int m_IsThird;

    private int HEAD_ADD_SCORE;
    private int HIPC_ADD_SCORE;
    private int SPINE_ADD_SCORE;

    /// <summary>
    /// PERFECT_WEIGHT is the score below which CompareToJudge checks for unmoved hands.
    /// </summary>
    private int PERFECT_WEIGHT;
    private int GREAT_WEIGHT;
    private int GOOD_WEIGHT;
    private int OK_WEIGHT;

    //单人模式对比方式二
    private void CompareToJudge(Vector3[] ori) //  ori一组骨点
    {
        // If the area has no player, BestJudge is left unchanged for this tick.
        int score = 0;
        List<IMICustom.ImiCustomArea> GameAreas = IMICustom.Ins.GameAreas;

        IPlayerInfo player = null;
        if (m_AreaIndex == 0)
        {
            player = IMIPlayerManager.Instance.GetMainPlayerInfo();
        }
        else if (m_AreaIndex == 1)
        {
            player = IMIPlayerManager.Instance.GetSubPlayerInfo();
        }


        if (player != null)
        {

            // The limb comparison uses the current node's angle limits and weights against the
            // reference pose at the bone cursor.
            score = LimbsMgr.CompareLimbs(ori, player.GetPlayerJointsPos(), m_CurNode.m_AngleLimits, m_CurNode.m_Weight, false);

            // If any single coordinate of either hand is within 2% of its value at the last
            // commit, e.g. 0.505 against 0.50, the score becomes -1 and speed bonuses are skipped.
            if (score < PERFECT_WEIGHT)
            {
                //判定是否跳过检测
                Vector3 lh = player.GetPlayerJointsPos()[7];
                Vector3 rh = player.GetPlayerJointsPos()[11];

                if (Mathf.Abs(lh.x / LHandPos_LST.x - 1) < 0.02f || Mathf.Abs(lh.y / LHandPos_LST.y - 1) < 0.02f
                    || Mathf.Abs(rh.x / RHandPos_LST.x - 1) < 0.02f || Mathf.Abs(rh.y / RHandPos_LST.y - 1) < 0.02f)
                {
                    score = -1;
                }
            }

            // Bonuses for movement: speed entries 1, 0 and 3 are checked against the spine,
            // hip-center and head limits. For example, score 60 with spine speed 0.08 above 0.05
            // and SPINE_ADD_SCORE 5 gives 65.
            if (score != -1)
            {
                Vector3[] spd = player.GetPlayerJointsSpeed();
                if (spd[1].magnitude > SPINE_SPD_LMT)
                {
                    score += SPINE_ADD_SCORE;
                }
                if (spd[0].magnitude > HIPC_SPD_LMT)
                {
                    score += HIPC_ADD_SCORE;
                }
                if (spd[3].magnitude > HEAD_SPD_LMT)
                {
                    score += HEAD_ADD_SCORE;
                }
            }


            


            // Keeps the maximum over all ticks of the window.
            BestJudge = BestJudge > score ? BestJudge : score;
        }

    }


    /// <summary>
    /// Index into data.m_DanceLogicList; it reaches m_Count after the last node is passed.
    /// </summary>
    private int m_CurIndex; //当前index
    private DanceLogicNode m_LstNode;
    private DanceLogicNode m_CurNode;
    private DanceLogicNode m_NextNode;
    private int m_Count;
    private double m_CurVideoTime;

    /// <summary>
    /// Absolute window times of the current node, with data.m_Deviation already added.
    /// </summary>
    private float cfrontTime;
    private float cmarkTime;
    private float cbackTime;


    /// <summary>
    /// Same window times for the node after the current one.
    /// </summary>
    private float nfrontTime;
    private float nmarkTime;
    private float nbackTime;
    /// <summary>
    /// 检查找到合适的当前节点
    /// </summary>
    /// <returns></returns>
    private int CheckSuitableNode()
    {
        if (m_CurNode == null && m_CurIndex == 0)
            GetDanceLogicNode();

        if (m_CurNode == null)
            return -1;
        if (m_CurVideoTime < cfrontTime)
        {
            return 0;
        }
        else if (m_CurVideoTime >= cfrontTime && m_CurVideoTime < cbackTime)
            return 1;
        if (m_CurVideoTime >= cbackTime)
        {
            //to next node
            GetNextDanceLogicNode();
            CompareMainLogic();
        }
        return -1;
    }
    private void GetNextDanceLogicNode()
    {
        m_CurIndex++;
        GetDanceLogicNode();
    }
    /// <summary>
    /// b_hasCur gates CompareLogicWithTime; it is false once m_CurIndex runs past the list.
    /// </summary>
    private bool b_hasCur = false;
    private bool b_curIsIn = false;
    private bool b_hasNext = false;
    private bool b_nextIsIn = false;

    private int m_AreaIndex;

    /// <summary>
    /// 两个算法不一致，需要分开
    /// </summary>
    private bool b_SinglePlayer;
    /// <summary>
    /// Loads the previous, current and next nodes around m_CurIndex, using null outside the list,
    /// and turns the node's string times into absolute times, e.g. front time "10.2" with deviation
    /// "0.5" gives 10.7.
    /// </summary>
    private void GetDanceLogicNode()
    {
        m_LstNode = m_CurIndex - 1 < 0 ? null : data.m_DanceLogicList[m_CurIndex - 1];
        m_CurNode = m_CurIndex < m_Count ? data.m_DanceLogicList[m_CurIndex] : null;
        m_NextNode = m_CurIndex + 1 < m_Count ? data.m_DanceLogicList[m_CurIndex + 1] : null;
        if (m_CurNode != null)
        {
            GroupID = m_CurNode.m_GroupID;
            cfrontTime = Convert.ToSingle(m_CurNode.m_FrontTime) + Convert.ToSingle(data.m_Deviation);
            cmarkTime = Convert.ToSingle(m_CurNode.m_CurrentTime) + Convert.ToSingle(data.m_Deviation);
            cbackTime = Convert.ToSingle(m_CurNode.m_BackTime) + Convert.ToSingle(data.m_Deviation);
            b_hasCur = true;
            b_curIsIn = IsInJudgeTime(m_CurVideoTime, cmarkTime, cfrontTime, cbackTime);


            // Each node needs three speed and three weight entries in head, spine, hip-center
            // order; otherwise the values from Init or the previous node stay. An unparsable
            // weight becomes 0.
            if (m_CurNode.m_SpeedWeight.Count < 3 || m_CurNode.m_Speed.Count < 3)
            {
                Debug.LogError("ERROR: EventData.txt的 m_Speed、m_SpeedWeight 属性存在错误!!!");
            }
            else
            {
                HEAD_ADD_SCORE = 0;
                int.TryParse(m_CurNode.m_SpeedWeight[0], out HEAD_ADD_SCORE);
                SPINE_ADD_SCORE = 0;
                int.TryParse(m_CurNode.m_SpeedWeight[1], out SPINE_ADD_SCORE);
                HIPC_ADD_SCORE = 0;
                int.TryParse(m_CurNode.m_SpeedWeight[2], out HIPC_ADD_SCORE);
                HEAD_SPD_LMT = Convert.ToSingle(m_CurNode.m_Speed[0]);
                SPINE_SPD_LMT = Convert.ToSingle(m_CurNode.m_Speed[1]);
                HIPC_SPD_LMT = Convert.ToSingle(m_CurNode.m_Speed[2]);
            }
        }
        else
        {
            b_hasCur = false;
        }
        if (m_NextNode != null)
        {
            nfrontTime = Convert.ToSingle(m_NextNode.m_FrontTime) + Convert.ToSingle(data.m_Deviation);
            nmarkTime = Convert.ToSingle(m_NextNode.m_CurrentTime) + Convert.ToSingle(data.m_Deviation);
            nbackTime = Convert.ToSingle(m_NextNode.m_BackTime) + Convert.ToSingle(data.m_Deviation);

            b_hasNext = true;
            b_nextIsIn = IsInJudgeTime(m_CurVideoTime, nmarkTime, nfrontTime, nbackTime);
        }
        else
        {
            b_hasNext = false;
        }
    }

    /// <summary>
    /// Each node's base score is ScoreTotal / count × ratio when its ratio is below 1; nodes with
    /// ratio 1 share the remainder equally. Example: total 100, ratios 0.5, 0.5, 1, 1 give 12.5,
    /// 12.5, 37.5 and 37.5. Scores are stored as strings with a leading space.
    /// </summary>
    private void PrepareLogicData(ref bool isReady)
    {
        // Empty event data leaves the logic flag false.
        if (string.IsNullOrEmpty(m_EventData))
        {
            Debug.LogError("Error: EventData was Null ");
            return;
        }
        data = LitJson.JsonMapper.ToObject<DanceLogicData>(m_EventData);

        m_Count = data.m_DanceLogicList.Count;
        GameManager.Ins.ScorePointCount = m_Count;
        float useRation = 0;
        int ratioCount = 0;


        //计算设置的比例DecideRatio比例，在h5侧计算总分与总节点的比例
        for (int i = 0; i < data.m_DanceLogicList.Count; i++)
        {

            if (float.Parse(data.m_DanceLogicList[i].m_DecideRatio) < 1)//比例为一的节点单独做处理
            {
                float currentBaseScore = (float)GameStaticDataMgr.GetDanceGlobalConfig().ScoreTotal / (float)data.m_DanceLogicList.Count
                  * float.Parse(data.m_DanceLogicList[i].m_DecideRatio);
                data.m_DanceLogicList[i].m_BaseScore = " " + currentBaseScore;
                useRation += currentBaseScore;
                ratioCount++;
            }
        }
        float remainRatio = GameStaticDataMgr.GetDanceGlobalConfig().ScoreTotal - useRation;

        for (int i = 0; i < data.m_DanceLogicList.Count; i++)
        {
            if (float.Parse(data.m_DanceLogicList[i].m_DecideRatio) == 1)
            {
                int point = (int)((float)GameStaticDataMgr.GetDanceGlobalConfig().ScoreTotal / (float)data.m_DanceLogicList.Count
                    * float.Parse(data.m_DanceLogicList[i].m_DecideRatio));
                data.m_DanceLogicList[i].m_BaseScore = " " + remainRatio / (data.m_DanceLogicList.Count - ratioCount);
            }
        }

        isReady = true;

    }

    private void PrepareBoneData(ref bool isReady)
    {
        // Body data of 100 characters or fewer is rejected, which leaves the bone flag false.
        if (string.IsNullOrEmpty(m_BodyData) || m_BodyData.Length <= 100)
        {
            Debug.LogError("Error: BodyData Was Null");
            return;
        }
        PrepareBones(m_BodyData, ref isReady);
    }

    private string GetTxt(string textName, string danceName)
    {
        // Loads the named dance text asset and returns its contents.
        TextAsset textasset = GameAssetMgr.LoadAsset<TextAsset>(EAssetType.DanceTxt, textName, danceName);
        return textasset.text;
    }

    private bool IsInJudgeTime(double videoTime, float cmarkTime, float cfrontTime, float cbackTime)
    {
        return videoTime >= cmarkTime - cfrontTime && m_CurVideoTime < cmarkTime + cbackTime;
    }

    private float Motion_Time;

    /// <summary>
    /// 目前格式为  time#vector(以,分割的string)
    /// time为时间戳，分割符为#
    /// vector为一系列的vector3，以,分割
    /// </summary>
    /// <param name="boneText"></param>
    private void PrepareBones(string boneText, ref bool isReady)
    {
        // Each line has the form time#x,y,z&x,y,z…, parsed with the invariant culture; lines that
        // do not split into exactly two parts on '#' are skipped. Timestamps are read in file
        // order, and the first and last become the clamp bounds.
        boneStrs = boneText.Split('\n');
        for (int i = 0; i < boneStrs.Length; i++)
        {
            string bstr = boneStrs[i];
            string[] time_bstrs = bstr.Split('#');
            if (time_bstrs.Length == 2)
            {
                float time = Convert.ToSingle(time_bstrs[0], CultureInfo.InvariantCulture);
                string[] bones_bstrs = time_bstrs[1].Split('&');
                if (bones_bstrs.Length > 0)
                {
                    List<Vector3> bs = new List<Vector3>();
                    for (int j = 0; j < bones_bstrs.Length; j++)
                    {
                        bs.Add(SplitToVector3(bones_bstrs[j]));
                    }
                    if (bs == null)
                        Debug.LogError("Read Bones ,Find Pos Null");
                    if (bonePos == null)
                        Debug.LogError("Read Bones,Find BonePos Null");
                    bonePos.Add(bs);
                    boneTimes.Add(time);
                }
            }
        }
        curBoneIndex = 0;
        totalBoneNum = boneTimes.Count;
        curBoneTime = boneTimes[0];
        minBoneTime = boneTimes[0];
        maxBoneTime = boneTimes[totalBoneNum - 1];

        isReady = true;
    }


    /// <summary>
    /// Fewer than three parts yields Vector3.zero; parts beyond the third are ignored.
    /// </summary>
    private Vector3 SplitToVector3(string str)
    {
        string[] splits = str.Split(',');
        if (splits.Length >= 3)
        {
            float x = Convert.ToSingle(splits[0], CultureInfo.InvariantCulture);
            float y = Convert.ToSingle(splits[1], CultureInfo.InvariantCulture);
            float z = Convert.ToSingle(splits[2], CultureInfo.InvariantCulture);
            return new Vector3(x, y, z);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Returns the stored base score string of the current node, or "0" once the index is past the
    /// last node.
    /// </summary>
    public string GetEdBaseScore()
    {
        if (m_CurIndex >= 0 && m_CurIndex < data.m_DanceLogicList.Count)
        {
            return data.m_DanceLogicList[m_CurIndex].m_BaseScore;
        }
        return "0";
    }
}
