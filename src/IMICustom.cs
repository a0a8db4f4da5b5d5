/*
 * Decides on each UpdateCustom call which tracked players hold the main and sub control slots in
 * IMIPlayerManager, using the strategy that CIndex selects; -1 marks no main player and -2 no sub
 * player. The default mode and modes 002/003 remember the main's position in ConstIMI and re-pick
 * players by nearness to it. Modes 005–011 pick players by horizontal distance from a screen or
 * skeleton centre. Dance modes 100/101 need InitDanceLogic first: each update then filters
 * candidates into mayDancers, lets a dancer claim an area after a one-second dwell, and writes
 * per-area directions into PlayerPosition.Ins.PlayerPositionDic.
 */
using HjStream;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds all selection state as instance fields, so code that goes through Ins shares one set of
/// dancers, areas and delay counters, and switching modes does not clear them.
/// </summary>
public class IMICustom
{
    /// <summary>
    /// Backing field for Ins; it stays null until the first read of Ins creates the instance.
    /// </summary>
    private static IMICustom ins;
    //设置自定义模式
    private int AREA_MAX_NUM = 8; //区域最大个数
    /// <summary>
    /// AREA_MAX_NUM and PLAYER_MAX_NUM are defaults that InitDanceLogic overwrites: the first sets
    /// how many equal strips InitAreas builds, the second is the count at which IsIdentifyFull
    /// reports true.
    /// </summary>
    private int PLAYER_MAX_NUM = 3; //玩家最大个数
    //主玩家的Avatar
    private int m_Mainframe = 0;
    /// <summary>
    /// Same delay counter for the sub slot: any replacement of an existing sub, not only a removal,
    /// waits until it exceeds 60, unless the old sub was -2 or the main/sub swap path asked for an
    /// immediate change.
    /// </summary>
    private int m_Subframe = 0;

    /// <summary>
    /// Selects the strategy UpdateCustom runs; Custom000 has no case of its own and reaches the
    /// default branch, the depth-based selection in updateControlPlayerIdNear2.
    /// </summary>
    public enum CustomIndex
    {
        Custom000,
        Custom001,
        Custom002,
        Custom003,
        CustomDance100,
        CustomDance101,
        CustomDance005,
        CustomDance006,
        CustomDance007,
        CustomDance008,
        CustomDance009,
        CustomDance010,
        CustomDance011,
    }
    //玩家控制模式
    public CustomIndex CIndex = CustomIndex.Custom000;
    //显示设备的宽度
    public int ResolutionWidth = 0;
    //显示设备的高度
    public int ResolutionHigh = 0;
    //自定义应用的旋转角度
    public int rotation = 0;
    
    /// <summary>
    /// Lazily creates the instance on first access and returns that same object on later reads.
    /// </summary>
    public static IMICustom Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new IMICustom();
                if (ins == null)
                {
                    Debug.LogError("Error :  There is not have Any ImiManager Object !");
                }
            }
            return ins;
        }
    }

    //#公开的接口
    public void UpdateCustom()
    {
        // Runs exactly one strategy per call, chosen by the current CIndex; each strategy writes
        // its result straight into IMIPlayerManager through SetMainPlayerId and
        // SetSubControlPlayerId instead of returning it.
        switch (CIndex)
        {
            case CustomIndex.Custom001:
                UptSingleCustom001();
                break;
            case CustomIndex.Custom002:
                UptSingleCustom002();
                break;
            case CustomIndex.Custom003:
                UptSingleCustom003();
                break;
            case CustomIndex.CustomDance100:
                UptDancersCustom100();
                break;
            case CustomIndex.CustomDance101:
                UptDancersCustom101();
                break;
            //舞控2.0
            case CustomIndex.CustomDance005:
                UptSingleCustom005();
                break;
            case CustomIndex.CustomDance006:
                UptSingleCustom006();
                break;
            case CustomIndex.CustomDance007:
                UptSingleCustom007();
                break;
            case CustomIndex.CustomDance008:
                UptSingleCustom008();
                break;
            case CustomIndex.CustomDance009:
                UptSingleCustom009();
                break;
            case CustomIndex.CustomDance010:
                UptSingleCustom010();
                break;
            case CustomIndex.CustomDance011:
                UptSingleCustom011();
                break;
            //经典舞控
            default:
                // Custom000, and any value without its own case, lands here.
                updateControlPlayerIdNear2();
                break;
        }
    }

    /// <summary>
    /// 首次判断背后或者两个人重合的处理
    /// </summary>
    private void updateControlPlayerIdNear2()
    {
        // newMainId and newSubId start at the empty markers -1 and -2; a branch below that finds
        // no candidate leaves them so, and the commit step at the end treats that as a request to
        // clear the slot.
        int newMainId = -1,newSubId = -2;
        int oldmainId = IMIPlayerManager.Instance.GetMainPlayerId();
        int oldsubId = IMIPlayerManager.Instance.GetSubPlayerId();

        // A previous main or sub counts as holding its place only if it is still tracked and its z
        // exceeds 0.5; these two flags choose one of the four branches below.
        bool isInMainTopArea = false; ;
        bool isInSubTopArea = false;

        // Six fixed slots of id and depth for candidates inside the judge area; only the first num
        // entries get filled, and the rest keep id 0 and depth 0.
        arrayData[] newinfo = new arrayData[6];
        for (int i = 0; i < 6; i++)
        {
            newinfo[i].InitarrayData();
        }

        int num = 0;
        //是否连续异常的状态更新
        bool isContinueChangeWrong = false;
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (int id1 in (team.Keys))
        {
            IPlayerInfo info = team[id1];
            if (info == null || info.GetPlayerTracked() == false)
                continue;
            if (info.GetUserId() == oldmainId && oldmainId != -1)
            {
                if (info.GetPlayerPosition().z > 0.5f)
                {
                    isInMainTopArea = true;
                }
            }
            if (info.GetUserId() == oldsubId && oldsubId != -2)
            {
                if (info.GetPlayerPosition().z > 0.5f)
                {
                    isInSubTopArea = true;
                }
            }
            // The hold flags are set before this filter, so an old main or sub outside the judge
            // area can still count as held, but only players inside the judge area become
            // candidates.
            if (!isInJudgeArea(info.GetPlayerPosition()))
                continue;
            newinfo[num].trackingID = info.GetUserId();
            newinfo[num].z = info.GetPlayerPosition().z;
            num++;
        }

        arrayData temp = new arrayData();
        temp.InitarrayData();
        // Sorts the first num candidates by ascending z, so index 0 is closest to the sensor.
        // Example with z 2.4, 1.8, 2.0: the i=0 pass swaps in 1.8, giving 1.8, 2.4, 2.0; the i=1
        // pass swaps 2.4 and 2.0, giving 1.8, 2.0, 2.4.
        for (int i = 0; i < num - 1; i++)
        {
            for (int j = i; j < num - 1; j++)
            {
                if (newinfo[i].z > newinfo[j + 1].z)
                {
                    temp = newinfo[i];
                    newinfo[i] = newinfo[j + 1];
                    newinfo[j + 1] = temp;
                }
            }
        }

        // Neither old player holds its place: either reacquire the main near its remembered
        // position, or rebuild both slots from the depth order.
        if (!isInMainTopArea && !isInSubTopArea)//两个LastId都小于0.5附近
        {
            // While ConstIMI reports the remembered main as lost, only a candidate near
            // ConstIMI.mainPos may take over; the main is set directly here and newSubId stays -2,
            // and if no one is near enough this branch leaves the main slot untouched.
            if (ConstIMI.IsMainInited() && ConstIMI.IsMainInLostTime())//是否主ID完全丢失了
            {
                IPlayerInfo nearest = JustFindNearnestPlayer(newinfo);
                if (nearest != null)
                {
                    newMainId = nearest.GetUserId();
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                }
                else
                {
                }
            }
            else
            {
                // The nearest candidate becomes main and the second nearest becomes sub; with one
                // candidate the sub stays -2, and with none both stay at their empty markers.
                // Example: candidates at z 1.7 and 2.3 give main = the 1.7 player and sub = the
                // 2.3 player.
                if (num >= 2)//保存MainId
                {
                    newMainId = newinfo[0].trackingID;
                    newSubId = newinfo[1].trackingID;
                }
                else if (num == 1)
                {
                    newMainId = newinfo[0].trackingID;
                }
                // Records the new main in ConstIMI so later calls can test lost time and distance
                // against it; the record is written only when the lookup returns a player.
                IPlayerInfo info = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
                if (info != null)
                {
                    ConstIMI.SetNewMainData(newMainId, info.GetPlayerPosition());
                }
            }
        }
        else if (!isInMainTopArea && isInSubTopArea)//lastMainId小于0.5附近，lastSubId大于0.5附近
        {
            // The old sub holds its place but the main does not. If the main is in lost time it is
            // reacquired by nearness, as in the first branch, and the sub slot is repaired
            // directly when the reacquired player was the sub.
            if (ConstIMI.IsMainInited() && ConstIMI.IsMainInLostTime())
            {
                IPlayerInfo nearest = JustFindNearnestPlayer(newinfo);
                if (nearest != null)
                {
                    newMainId = nearest.GetUserId();
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                    // When the re-picked main was the sub, the sub slot goes to the first other
                    // candidate in newinfo, or is emptied (-2) when there is none.
                    if (newMainId == oldsubId)
                    {
                        IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
                        for (int j = 0; j < num; j++)
                        {
                            if (newMainId != newinfo[j].trackingID)
                            {
                                IMIPlayerManager.Instance.SetSubControlPlayerId(newinfo[j].trackingID);
                                break;
                            }
                        }
                    }
                }
                else
                {
                }
            }
            else
            {
                // Otherwise the old sub is promoted to main and the nearest other candidate
                // becomes sub; isContinueChangeWrong lets the commit step apply the sub change at
                // once. Example: old sub 7 at z 2.0 and candidate 4 at z 1.6 sort as 4, 7, so main
                // becomes 7 and sub becomes 4.
                isContinueChangeWrong = true;
                newMainId = oldsubId;
                for (int i = 0; i < num; i++)
                {
                    if (newMainId != newinfo[i].trackingID)
                    {
                        newSubId = newinfo[i].trackingID;
                        break;
                    }
                }
            }
        }
        else if (isInMainTopArea && !isInSubTopArea)//lastMainId大于0.5的位置
        {
            // The main holds its place: it is kept, its ConstIMI record is refreshed, and the
            // nearest other candidate becomes sub, or -2 if there is none.
            newMainId = oldmainId;
            ConstIMI.SetNewMainData(newMainId, IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerPosition());
            for (int i = 0; i < num; i++)
            {
                if (newMainId != newinfo[i].trackingID)
                {
                    newSubId = newinfo[i].trackingID;
                    break;
                }
            }
        }
        else if (isInMainTopArea && isInSubTopArea)//lastMainId、lastSubId大于0.5
        {
            // Both hold their places. They are kept unless the current main differs from
            // ConstIMI.mainId or is outside IsMainInDistance of the record; then the player
            // nearest the remembered position takes the main, and the sub is repaired if that
            // player was the sub.
            newMainId = oldmainId;
            newSubId = oldsubId;
            IPlayerInfo mInfo = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
            if (newMainId != ConstIMI.mainId || ((mInfo != null) && !ConstIMI.IsMainInDistance(mInfo.GetPlayerPosition())))
            {
                IPlayerInfo nearest = JustFindNearnestPlayer(newinfo);
                if (nearest != null)
                {
                    newMainId = nearest.GetUserId();
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());

                    if (newMainId == oldsubId)
                    {
                        IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
                        for (int j = 0; j < num; j++)
                        {
                            if (newMainId != newinfo[j].trackingID)
                            {
                                IMIPlayerManager.Instance.SetSubControlPlayerId(newinfo[j].trackingID);
                                break;
                            }
                        }
                    }
                }
                else
                {

                }
            }
            else
            {
                // The main is unchanged and still within range, so only its recorded position is
                // refreshed.
                ConstIMI.SetNewMainData(newMainId, IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId).GetPlayerPosition());
            }
        }

        // Commit step for the main. It is skipped while the remembered main is in lost time,
        // because the branches above then set the main directly. A switch to a real id, or filling
        // an empty main, applies at once; only dropping an existing main to -1 goes through the
        // m_Mainframe delay.
        if (!ConstIMI.IsMainInited() || !ConstIMI.IsMainInLostTime())
        {
            if (oldmainId != newMainId)
            {
                if ((oldmainId == -1) || (newMainId != -1))
                {
                    m_Mainframe = 0;
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    IPlayerInfo nearest = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
                    if (nearest != null)
                    {
                        ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                    }
                }
                else
                {
                    // Example: the main stops being tracked and no replacement is found; calls 1
                    // to 61 raise m_Mainframe from 0 to 61, and the 62nd call, seeing 61 > 60,
                    // clears the main. If a call in between picks the current main again, the
                    // count resets to 0.
                    if (m_Mainframe > 60)
                    {
                        m_Mainframe = 0;
                        IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                        IPlayerInfo nearest = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
                        if (nearest != null)
                        {
                            ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                        }
                    }
                    else
                    {
                        m_Mainframe++;
                    }
                }
            }
            else
            {
                m_Mainframe = 0;
            }
        }

        // Commit step for the sub, which runs on every path, including lost time. Filling an empty
        // sub, or a swap flagged by isContinueChangeWrong, applies at once; any other change,
        // including removal to -2, waits until m_Subframe exceeds 60, so a reorder that lasts
        // fewer than 62 calls never reaches the sub slot.
        if (oldsubId != newSubId)
        {
            if (oldsubId == -2)
            {
                m_Subframe = 0;
                IMIPlayerManager.Instance.SetSubControlPlayerId(newSubId);
            }
            else if (isContinueChangeWrong)
            {
                m_Subframe = 0;
                IMIPlayerManager.Instance.SetSubControlPlayerId(newSubId);
            }
            else
            {
                if (m_Subframe > 60)
                {
                    m_Subframe = 0;
                    IMIPlayerManager.Instance.SetSubControlPlayerId(newSubId);
                }
                else
                {
                    m_Subframe++;
                }
            }
        }
        else
        {
            // Any call whose chosen sub equals the current one restarts the delay.
            m_Subframe = 0;
        }
    }

    /// <summary>
    /// The judge area is an open box: |x| below 0.5 and z strictly between 1.5 and 2.8. Example:
    /// (0.3, y, 2.0) is inside, while (0.6, y, 2.0) and (0.1, y, 2.8) are not.
    /// </summary>
    private bool isInJudgeArea(ImiVector4 p)
    {
        float left = 0.5f;
        float near = 1.5f;
        float far = 2.8f;
        bool flag = Mathf.Abs(p.x) < left && p.z > near && p.z < far;
        return flag;
    }

    /// <summary>
    /// Same test for a Vector3 position; if the bounds change, both overloads need the same values.
    /// </summary>
    private bool isInJudgeArea(Vector3 p)
    {
        float left = 0.5f;
        float near = 1.5f;
        float far = 2.8f;
        bool flag = Mathf.Abs(p.x) < left && p.z > near && p.z < far;
        return flag;
    }

    /// <summary>
    /// Strict box test on x and z; y is ignored, and a point exactly on any bound counts as
    /// outside.
    /// </summary>
    public bool IsInCenterArea(Vector3 p, float minDis, float maxDis, float left, float right)
    {
        bool flag = p.z > minDis && p.z < maxDis && p.x > left && p.x < right;
        return flag;
    }

    /// <summary>
    /// Accepts points beyond z = 1 that lie inside a wedge whose half-width is 0.413 times z.
    /// Example: at z = 2 the allowed x range is -0.826 to 0.826; at z = 1 or nearer the point is
    /// rejected.
    /// </summary>
    public bool IsInEffectiveArea(Vector3 pos)
    {
        if (pos.z <= 1f)
        {
            return false;
        }
        return IsInLRBorder(pos.x, pos.z * 0.413f);
    }

    /// <summary>
    /// Open interval test: an x equal to either border is outside.
    /// </summary>
    private bool IsInLRBorder(float x, float borderLR)
    {
        return (x > -borderLR && x < borderLR);
    }

    //距中心最近的人
    private IPlayerInfo JustFindNearnestPlayer(arrayData[] newinfo)
    {
        // Scans all six slots and returns the player closest to ConstIMI.mainPos whose distance is
        // below both ConstIMI.minDis and 1, or null when none qualifies. On equal distances the
        // earlier slot wins, because the comparison is strict.
        IPlayerInfo nearest = null;
        float old_distance = 1f;
        for (int j = 0; j < newinfo.Length; j++)
        {
            IPlayerInfo ip = IMIPlayerManager.Instance.GetPlayerInfoByID(newinfo[j].trackingID);
            if (ip != null)
            {
                // The distance is full 3D, between the live position and the remembered main
                // position, so height differences count too.
                float distance = Vector3.Distance(ip.GetPlayerPosition(), ConstIMI.mainPos);
                //认为可以
                if (distance < ConstIMI.minDis && distance < old_distance)
                {
                    nearest = ip;
                    old_distance = distance;
                }
            }

        }
        return nearest;
    }

    /// <summary>
    /// 舞控2.0
    /// </summary>
    private void UptSingleCustom005()
    {
        // Left/right split mode: both slots are cleared first, then each non-lost player is placed
        // by the x of joint 1 against half the display extent. Left players compete for the main
        // and right players for the sub, and on each side the player nearest the centre wins.
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();

        // Half the horizontal display extent: the width for rotation 0 or 2, the height for
        // rotation 1, 3 or any other value. Example: width 1280 with rotation 0 gives a centre of
        // 640.
        float center_x = ResolutionHigh * 0.5f;
        if (rotation == 0 || rotation == 2)
        {
            center_x = ResolutionWidth * 0.5f;
        }

        string test1 = string.Empty;
        IMIPlayerManager.Instance.SetMainPlayerId(-1);
        IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
        foreach (IPlayerInfo item in team.Values)
        {
            // The current slots are re-read on every iteration, because earlier iterations of this
            // same loop may already have filled them.
            int curMainId = IMIPlayerManager.Instance.GetMainPlayerId();
            int curSubId = IMIPlayerManager.Instance.GetSubPlayerId();

            if (item.GetIsLostTime())
                continue;


            int id = item.GetUserId();

            // Joint 1's x is compared directly against half the display extent below.
            Vector3 pos = item.GetPlayerJointsPos()[1];
            float x = 0;
            // Rotations 1 and 2 negate x, rotations 0 and 3 keep it, and any other rotation leaves
            // x at 0.
            if (rotation == 0)
            {
                x = pos.x;
            }
            else if (rotation == 2)
            {
                x = -pos.x;
            }
            else if (rotation == 1)
            {
                x = -pos.x;
            }
            else if (rotation == 3)
            {
                x = pos.x;
            }

            //左边
            bool isLeft = true;
            // For rotation 0 or 3, left means x below the centre; for 1 or 2 it means x above it.
            // With any other rotation isLeft stays true, so every player becomes a main candidate.
            if (rotation == 0 || rotation == 3)
            {
                isLeft = (x < center_x);
            }
            else if (rotation == 2 || rotation == 1)
            {
                isLeft = (x > center_x);
            }

            test1 += pos + "=========";
            //设置左右玩家
            if (isLeft == true)
            {
                //左边当前玩家是右边玩家
                if (curSubId != -2 && curSubId == id)
                {
                    IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
                }

                // The first left player takes the empty main, and later ones replace it only when
                // closer to the centre. Example with centre 640 and rotation 0: x 500 becomes main
                // (distance 140), then x 600 (distance 40) replaces it, while x 450 would not.
                if (curMainId == -1)
                {
                    IMIPlayerManager.Instance.SetMainPlayerId(id);
                }
                else
                {
                    //curMainPlayer 左边的值
                    Vector3 mpos = IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerJointsPos()[1];

                    // The current main's joint-1 x gets the same sign change as x for this
                    // rotation before the distances are compared; with a rotation outside 0 to 3
                    // none of these branches runs, and the first left player keeps the main.
                    if (rotation == 0)
                    {
                        float mainx1 = Mathf.Abs(mpos.x - center_x);
                        float posx1 = Mathf.Abs(x - center_x);
                        if (posx1 < mainx1)
                        {
                            IMIPlayerManager.Instance.SetMainPlayerId(id);
                        }
                    }
                    else if (rotation == 2)
                    {
                        float mainx2 = Mathf.Abs(-mpos.x - center_x);
                        float posx2 = Mathf.Abs(x - center_x);
                        if (posx2 < mainx2)
                        {
                            IMIPlayerManager.Instance.SetMainPlayerId(id);
                        }
                    }
                    else if (rotation == 1)
                    {
                        float mainx3 = Mathf.Abs(-mpos.x - center_x);
                        float posx3 = Mathf.Abs(x - center_x);
                        if (posx3 < mainx3)
                        {
                            IMIPlayerManager.Instance.SetMainPlayerId(id);
                        }
                    }
                    else if (rotation == 3)
                    {
                        float mainx4 = Mathf.Abs(mpos.x - center_x);
                        float posx4 = Mathf.Abs(x - center_x);
                        if (posx4 < mainx4)
                        {
                            IMIPlayerManager.Instance.SetMainPlayerId(id);
                        }
                    }
                }

            }
            else
            {
                //右边当前玩家是左边玩家
                if (curMainId != -1 && curMainId == id)
                {
                    // A right-side player that currently holds the main gives it up before
                    // competing for the sub.
                    IMIPlayerManager.Instance.SetMainPlayerId(-1);
                }

                if (curSubId == -2)
                {
                    IMIPlayerManager.Instance.SetSubControlPlayerId(id);
                }
                else
                {
                    // Same nearest-to-centre contest for the sub, compared against the current
                    // sub's joint-1 x.
                    Vector3 mpos = IMIPlayerManager.Instance.GetSubPlayerInfo().GetPlayerJointsPos()[1];

                    if (rotation == 0)
                    {
                        float mainx1 = Mathf.Abs(mpos.x - center_x);
                        float posx1 = Mathf.Abs(x - center_x);
                        if (posx1 < mainx1)
                        {
                            IMIPlayerManager.Instance.SetSubControlPlayerId(id);
                        }
                    }
                    else if (rotation == 2)
                    {
                        float mainx2 = Mathf.Abs(-mpos.x - center_x);
                        float posx2 = Mathf.Abs(x - center_x);
                        if (posx2 < mainx2)
                        {
                            IMIPlayerManager.Instance.SetSubControlPlayerId(id);
                        }
                    }
                    else if (rotation == 1)
                    {
                        float mainx3 = Mathf.Abs(-mpos.x - center_x);
                        float posx3 = Mathf.Abs(x - center_x);
                        if (posx3 < mainx3)
                        {
                            IMIPlayerManager.Instance.SetSubControlPlayerId(id);
                        }
                    }
                    else if (rotation == 3)
                    {
                        float mainx4 = Mathf.Abs(mpos.x - center_x);
                        float posx4 = Mathf.Abs(x - center_x);
                        if (posx4 < mainx4)
                        {
                            IMIPlayerManager.Instance.SetSubControlPlayerId(id);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// 扫码区域内，最佳区域
    /// </summary>
    private void UptSingleCustom006()
    {
        // Main-only mode: the sub is cleared, and the non-lost player whose |x| is nearest
        // |centre| becomes main. The main is not cleared first, so with no usable player it keeps
        // its previous value.
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();

        float center_x = ResolutionHigh * 0.5f;
        if (rotation == 0 || rotation == 2)
        {
            center_x = ResolutionWidth * 0.5f;
        }

        string test1 = string.Empty;
        IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
        // While min_dis is 0, the next player is taken without comparison; after that, only a
        // strictly smaller distance replaces the choice.
        float min_dis = 0;
        foreach (IPlayerInfo item in team.Values)
        {
            int curMainId = IMIPlayerManager.Instance.GetMainPlayerId();

            if (item.GetIsLostTime())
                continue;


            int id = item.GetUserId();

            Vector3 pos = item.GetPlayerJointsPos()[1];
            float x = 0;
            if (rotation == 0)
            {
                x = pos.x;
            }
            else if (rotation == 2)
            {
                x = -pos.x;
            }
            else if (rotation == 1)
            {
                x = -pos.x;
            }
            else if (rotation == 3)
            {
                x = pos.x;
            }

            // The distance is the gap between |x| and |centre|. Example: with centre 640, x 600
            // gives 40 and x 700 gives 60, so the x 600 player wins.
            float dis = Math.Abs(Math.Abs(x) - Math.Abs(center_x));
            if (min_dis == 0)
            {
                min_dis = dis;
                IMIPlayerManager.Instance.SetMainPlayerId(id);
            }
            else
            {
                if (dis < min_dis)
                {
                    min_dis = dis;
                    IMIPlayerManager.Instance.SetMainPlayerId(id);
                }
            }

        }
    }

    /// <summary>
    /// 最佳区域
    /// </summary>
    private void UptSingleCustom007()
    {
        // Mirror of UptSingleCustom006 for the sub: the main is cleared and the player nearest the
        // centre becomes sub. The sub is not cleared first, so with no usable player it keeps its
        // previous value.
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();

        float center_x = ResolutionHigh * 0.5f;
        if (rotation == 0 || rotation == 2)
        {
            center_x = ResolutionWidth * 0.5f;
        }

        string test1 = string.Empty;
        IMIPlayerManager.Instance.SetMainPlayerId(-1);
        float min_dis = 0;
        foreach (IPlayerInfo item in team.Values)
        {
            int curSubId = IMIPlayerManager.Instance.GetSubPlayerId();

            if (item.GetIsLostTime())
                continue;


            int id = item.GetUserId();

            Vector3 pos = item.GetPlayerJointsPos()[1];
            float x = 0;
            if (rotation == 0)
            {
                x = pos.x;
            }
            else if (rotation == 2)
            {
                x = -pos.x;
            }
            else if (rotation == 1)
            {
                x = -pos.x;
            }
            else if (rotation == 3)
            {
                x = pos.x;
            }

            float dis = Math.Abs(Math.Abs(x) - Math.Abs(center_x));
            if (min_dis == 0)
            {
                min_dis = dis;
                IMIPlayerManager.Instance.SetSubControlPlayerId(id);
            }
            else
            {
                if (dis < min_dis)
                {
                    min_dis = dis;
                    IMIPlayerManager.Instance.SetSubControlPlayerId(id);
                }
            }
        }
    }

    /// <summary>
    /// 最佳区域
    /// </summary>
    private void UptSingleCustom008()
    {
        // Two-pass mode: the first pass picks the main nearest the centre as UptSingleCustom006
        // does, and the second pass repeats the search over the remaining players for the sub.
        // Each slot is cleared before its pass, so with fewer players it stays at -1 or -2.
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();

        float center_x = ResolutionHigh * 0.5f;
        if (rotation == 0 || rotation == 2)
        {
            center_x = ResolutionWidth * 0.5f;
        }

        IMIPlayerManager.Instance.SetMainPlayerId(-1);
        float min_dis = 0;
        foreach (IPlayerInfo item in team.Values)
        {
            if (item.GetIsLostTime())
                continue;


            int id = item.GetUserId();

            Vector3 pos = item.GetPlayerJointsPos()[1];
            float x = 0;
            if (rotation == 0)
            {
                x = pos.x;
            }
            else if (rotation == 2)
            {
                x = -pos.x;
            }
            else if (rotation == 1)
            {
                x = -pos.x;
            }
            else if (rotation == 3)
            {
                x = pos.x;
            }

            float dis = Math.Abs(Math.Abs(x) - Math.Abs(center_x));
            if (min_dis == 0)
            {
                min_dis = dis;
                IMIPlayerManager.Instance.SetMainPlayerId(id);
            }
            else
            {
                if (dis < min_dis)
                {
                    min_dis = dis;
                    IMIPlayerManager.Instance.SetMainPlayerId(id);
                }
            }

        }
        //==========Sub
        IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
        // Separate marker for the sub search; 0 again means no candidate yet.
        float min_dis2 = 0;
        foreach (IPlayerInfo item in team.Values)
        {
            if (item.GetIsLostTime())
                continue;

            int id = item.GetUserId();

            // Skips the player just chosen as main, so main and sub differ; with one usable player
            // the sub stays -2.
            if (id == IMIPlayerManager.Instance.GetMainPlayerId())
                continue;

            Vector3 pos = item.GetPlayerJointsPos()[1];
            float x = 0;
            if (rotation == 0)
            {
                x = pos.x;
            }
            else if (rotation == 2)
            {
                x = -pos.x;
            }
            else if (rotation == 1)
            {
                x = -pos.x;
            }
            else if (rotation == 3)
            {
                x = pos.x;
            }

            float dis = Math.Abs(Math.Abs(x) - Math.Abs(center_x));
            if (min_dis2 == 0)
            {
                min_dis2 = dis;
                IMIPlayerManager.Instance.SetSubControlPlayerId(id);
            }
            else
            {
                if (dis < min_dis2)
                {
                    min_dis2 = dis;
                    IMIPlayerManager.Instance.SetSubControlPlayerId(id);
                }
            }
        }
    }

    /// <summary>
    /// Horizontal extent that modes 009–011 measure their centre from and that GetAreaId_2D
    /// divides; it stays 0 until something sets it.
    /// </summary>
    public int SkeletonWidth { get; set; }

    /// <summary>
    /// 近者为主模式
    /// </summary>
    void UptSingleCustom009()
    {
        // Single-player mode: among tracked, non-lost players, the one whose joint-1 x is nearest
        // SkeletonWidth / 2 becomes main, or -1 if there is none; the sub slot is not touched.
        NearPlayer nearPlayer = new NearPlayer(-1, 0);
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var key in team.Keys)
        {
            IPlayerInfo info = team[key];
            if (info == null || info.GetIsLostTime() == true || info.GetPlayerTracked() == false)
                continue;
            int id = info.GetUserId();
            float distance = GetCenterDistance(info.GetPlayerJointsPos()[1].x);
            // The absolute value treats left and right alike; NearPlayer keeps the smaller
            // distance, and the earlier player on a tie.
            nearPlayer.SetNearPlayer(id, Mathf.Abs(distance));
        }
        if (nearPlayer.Id != -1)
        {
            IMIPlayerManager.Instance.SetMainPlayerId(nearPlayer.Id);
        }
        else
        {
            IMIPlayerManager.Instance.SetMainPlayerId(-1);
        }
    }

    /// <summary>
    /// 近者为主，左右区域
    /// </summary>
    void UptSingleCustom010()
    {
        // Split mode by joint-2 x: players right of SkeletonWidth / 2 compete for the sub, and
        // players at or left of it for the main, with the player nearest the centre winning each
        // side. A side with no players sets its slot to -1 or -2.
        NearPlayer minPlayer = new NearPlayer(-1, 0);
        NearPlayer maxPlayer = new NearPlayer(-1, 0);
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var key in team.Keys)
        {
            IPlayerInfo info = team[key];
            if (info == null || info.GetIsLostTime() == true || info.GetPlayerTracked() == false)
                continue;
            int id = info.GetUserId();
            float distance = GetCenterDistance(info.GetPlayerJointsPos()[2].x);
            // A positive distance is right of centre, and zero counts as left. Example: with
            // SkeletonWidth 640, x 400 gives +80 and is a sub candidate, while x 250 gives -70 and
            // enters the main contest with 70.
            if (distance > 0)//右
            {
                maxPlayer.SetNearPlayer(id, distance);
            }
            else
            {
                minPlayer.SetNearPlayer(id, -distance);
            }
        }
        if(maxPlayer.Id != -1)
        {
            IMIPlayerManager.Instance.SetSubControlPlayerId(maxPlayer.Id);
        }
        else
        {
            IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
        }
        if(minPlayer.Id != -1)
        {
            IMIPlayerManager.Instance.SetMainPlayerId(minPlayer.Id);
        }
        else
        {
            IMIPlayerManager.Instance.SetMainPlayerId(-1);
        }
    }

    /// <summary>
    /// Signed offset from the middle of SkeletonWidth. Example: with width 640, x 400 gives 80 and
    /// x 250 gives -70.
    /// </summary>
    float GetCenterDistance(float x)
    {
        return x - SkeletonWidth / 2f;
    }
    /// <summary>
    /// Maps x to area 0 or 1 across the middle 60% of SkeletonWidth, and to -1 for the outer 20% on
    /// each side or when the width is not positive. Example with width 1000: x 150 gives -1, x 300
    /// gives 0, x 600 gives 1 and x 850 gives -1.
    /// </summary>
    int GetAreaId_2D(float x)
    {
        if (SkeletonWidth > 0)
        {
            if(x <= SkeletonWidth * 0.2f)
            {
                return -1;
            }
            else if (x < SkeletonWidth * 0.5f)
            {
                return 0;
            }
            else if (x < SkeletonWidth * 0.8f)
            {
                return 1;
            }
            else
            {
                return -1;
            }

        }
        return -1;
    }

    /// <summary>
    /// True when joint 3 is tracked and joint 10 or joint 6 is tracked with a larger y than joint
    /// 3; false when either array is null.
    /// </summary>
    bool IsRaisingHands_2D(IPlayerInfo pInfo)
    {
        bool[] tracked = pInfo.GetPlayerJointsTracked();
        Vector3[] deviceJoint = pInfo.GetPlayerJointsPos();

        if (deviceJoint != null && tracked != null)
        {
            ///设备上的骨骼点
            if ((tracked[10] && tracked[3] && deviceJoint[10].y > deviceJoint[3].y)
                || (tracked[6] && tracked[3] && deviceJoint[6].y > deviceJoint[3].y))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 近者为主，左右区域
    /// </summary>
    void UptSingleCustom011()
    {
        // Like UptSingleCustom010, but the number of usable players decides: with none both slots
        // are cleared; with exactly one, that player becomes main whichever side it stands on and
        // the sub is cleared; with two or more the left/right split applies.
        NearPlayer minPlayer = new NearPlayer(-1, 0);
        NearPlayer maxPlayer = new NearPlayer(-1, 0);
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        int num = 0;
        foreach (var key in team.Keys)
        {
            IPlayerInfo info = team[key];
            if (info == null || info.GetIsLostTime() == true || info.GetPlayerTracked() == false)
                continue;
            int id = info.GetUserId();
            float distance = GetCenterDistance(info.GetPlayerJointsPos()[2].x);
            if (distance > 0)//右
            {
                maxPlayer.SetNearPlayer(id, distance);
            }
            else
            {
                minPlayer.SetNearPlayer(id, -distance);
            }
            // Counts every tracked, non-lost player regardless of side; this count, not the side
            // contest, chooses the switch case.
            num++;

        }
        switch (num)
        {
            case 0:
                {
                    IMIPlayerManager.Instance.SetMainPlayerId(-1);
                    IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
                }
                break;
            case 1:
                {
                    // With one player only one of the two contests can hold an id, so whichever
                    // one is set becomes main.
                    if (maxPlayer.Id != -1)
                    {
                        IMIPlayerManager.Instance.SetMainPlayerId(maxPlayer.Id);
                    }
                    else if(minPlayer.Id != -1)
                    {
                        IMIPlayerManager.Instance.SetMainPlayerId(minPlayer.Id);
                    }
                    IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
                }
                break;
            default:
                {

                    if (maxPlayer.Id != -1)
                    {
                        IMIPlayerManager.Instance.SetSubControlPlayerId(maxPlayer.Id);
                    }
                    else
                    {
                        IMIPlayerManager.Instance.SetSubControlPlayerId(-2);
                    }
                    if (minPlayer.Id != -1)
                    {
                        IMIPlayerManager.Instance.SetMainPlayerId(minPlayer.Id);
                    }
                    else
                    {
                        IMIPlayerManager.Instance.SetMainPlayerId(-1);
                    }
                }
                break;
        }

    }
    /// <summary>
    /// 使用中心位置的点来操控
    /// </summary>
    private void UptSingleCustom001()
    {
        // Hand-raise takeover: the first tracked player, in dictionary order, that is inside the
        // isInCamera cone and the box 1.5 < z < 2.8, -1 < x < 1 and passes IsRaisedHands becomes
        // main, unless it already is. Nothing is cleared here, and the sub is not touched.
        int curMain = IMIPlayerManager.Instance.GetMainPlayerId();

        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var key in team.Keys)
        {
            IPlayerInfo IP = team[key];
            if (IP == null || IP.GetPlayerTracked() == false)
                continue;
            if (isInCamera(IP.GetPlayerPosition()) == false)
                continue;
            if (IsInCenterArea(IP.GetPlayerPosition(), 1.5f, 2.8f, -1f, 1f) && IsRaisedHands(IP))
            {
                // A raising player who is already main does not stop the loop, so another raising
                // player later in the order can take over in the same call.
                if (key != curMain)
                {
                    IMIPlayerManager.Instance.SetMainPlayerId(key);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// True only when joints 11 and 3 are both tracked and joint 11 has the larger y;
    /// UptDancersCustom101 uses this to let a player take an occupied area.
    /// </summary>
    private bool IsRaisedRHand(IPlayerInfo pInfo)
    {
        bool[] tracked = pInfo.GetPlayerJointsTracked();
        Vector3[] deviceJoint = pInfo.GetPlayerJointsPos();

        if (deviceJoint != null && tracked != null)
        {
            ///设备上的骨骼点
            if (tracked[11] && tracked[3] && deviceJoint[11].y > deviceJoint[3].y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as IsRaisedRHand, but joint 7 above joint 3 is also accepted; either joint is
    /// enough.
    /// </summary>
    private bool IsRaisedHands(IPlayerInfo pInfo)
    {
        bool[] tracked = pInfo.GetPlayerJointsTracked();
        Vector3[] deviceJoint = pInfo.GetPlayerJointsPos();

        if (deviceJoint != null && tracked != null)
        {
            ///设备上的骨骼点
            if ((tracked[11] && tracked[3] && deviceJoint[11].y > deviceJoint[3].y)
                || (tracked[7] && tracked[3] && deviceJoint[7].y > deviceJoint[3].y))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 使用距离镜头最近的玩家来操控
    /// </summary>
    private void UptSingleCustom002()
    {
        // Depth-nearest mode with hand-raise entry. Candidates are gathered and sorted as in
        // updateControlPlayerIdNear2, but there is no sub slot and no delay counter.
        int newMainId = -1;
        int oldmainId = IMIPlayerManager.Instance.GetMainPlayerId();
        bool isInMainTopArea = false;

        arrayData[] newinfo = new arrayData[6];
        for (int i = 0; i < 6; i++)
        {
            newinfo[i].InitarrayData();
        }

        int num = 0;
        bool isContinueChangeWrong = false;

        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var id1 in team.Keys)
        {
            IPlayerInfo info = team[id1];
            if (info == null || info.GetPlayerTracked() == false)
                continue;
            // Here the old main holds its place just by being tracked; there is no z test.
            if (info.GetUserId() == oldmainId && oldmainId != -1)
            {
                isInMainTopArea = true;
            }
            if (!isInJudgeArea(info.GetPlayerPosition()))
                continue;
            newinfo[num].trackingID = info.GetUserId();
            newinfo[num].z = info.GetPlayerPosition().z;
            num++;
        }

        arrayData temp = new arrayData();
        temp.InitarrayData();
        for (int i = 0; i < num - 1; i++)
        {
            for (int j = i; j < num - 1; j++)
            {
                if (newinfo[i].z > newinfo[j + 1].z)
                {
                    temp = newinfo[i];
                    newinfo[i] = newinfo[j + 1];
                    newinfo[j + 1] = temp;
                }
            }
        }

        // The old main is untracked or not set yet. If ConstIMI reports it lost, the main is
        // reacquired by nearness to its remembered position; otherwise the nearest candidate in
        // the judge area that passes IsRaisedHands becomes main.
        if (!isInMainTopArea)//主玩家未被追踪
        {
            if (ConstIMI.IsMainInited() && ConstIMI.IsMainInLostTime())//是否主ID完全丢失了
            {
                IPlayerInfo nearest = JustFindNearnestPlayer(newinfo);
                if (nearest != null)
                {
                    newMainId = nearest.GetUserId();
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                }
                else
                {
                }
            }
            else
            {

                // Candidates are in ascending z, so among several raising players the one closest
                // to the sensor wins.
                for (int i = 0; i < num; i++)
                {
                    IPlayerInfo info = IMIPlayerManager.Instance.GetPlayerInfoByID(newinfo[i].trackingID);
                    if (info != null
                        && isInJudgeArea(info.GetPlayerPosition())
                        && IsRaisedHands(info))
                    {
                        newMainId = info.GetUserId();
                        IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                        IPlayerInfo nearest = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
                        if (nearest != null)
                        {
                            ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                        }
                        break;
                    }
                }
            }
        }
        else if (isInMainTopArea)//主玩家仍被追踪
        {
            // The old main is still tracked: it is kept unless it differs from the ConstIMI record
            // or has left IsMainInDistance, and then it is reacquired by nearness; if no one is
            // near enough, the current main stays.
            newMainId = oldmainId;
            IPlayerInfo mInfo = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
            if (newMainId != ConstIMI.mainId || ((mInfo != null) && !ConstIMI.IsMainInDistance(mInfo.GetPlayerPosition())))
            {
                IPlayerInfo nearest = JustFindNearnestPlayer(newinfo);
                if (nearest != null)
                {
                    newMainId = nearest.GetUserId();
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                }
            }
            else
            {
                ConstIMI.SetNewMainData(newMainId, IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId).GetPlayerPosition());
            }
        }
    }

    /// <summary>
    /// 使用中心位置的镜头最近的玩家来操控
    /// </summary>
    private void UptSingleCustom003()
    {
        // Like UptSingleCustom002, except that an untracked main not in lost time is left alone.
        // After the keep-or-reacquire step, any candidate in the narrow box |x| < 0.3, 1.5 < z <
        // 2.8 that passes IsRaisedHands overrides the main.
        int newMainId = -1;
        int oldmainId = IMIPlayerManager.Instance.GetMainPlayerId();
        bool isInMainTopArea = false;

        arrayData[] newinfo = new arrayData[6];
        for (int i = 0; i < 6; i++)
        {
            newinfo[i].InitarrayData();
        }

        int num = 0;
        bool isContinueChangeWrong = false;

        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var id1 in team.Keys)
        {
            IPlayerInfo info = team[id1];
            if (info == null || info.GetPlayerTracked() == false)
                continue;
            if (info.GetUserId() == oldmainId && oldmainId != -1)
            {
                isInMainTopArea = true;
            }
            if (!isInJudgeArea(info.GetPlayerPosition()))
                continue;
            newinfo[num].trackingID = info.GetUserId();
            newinfo[num].z = info.GetPlayerPosition().z;
            num++;
        }

        arrayData temp = new arrayData();
        temp.InitarrayData();
        for (int i = 0; i < num - 1; i++)
        {
            for (int j = i; j < num - 1; j++)
            {
                if (newinfo[i].z > newinfo[j + 1].z)
                {
                    temp = newinfo[i];
                    newinfo[i] = newinfo[j + 1];
                    newinfo[j + 1] = temp;
                }
            }
        }

        if (!isInMainTopArea)//主玩家未被追踪
        {
            if (ConstIMI.IsMainInited() && ConstIMI.IsMainInLostTime())//是否主ID完全丢失了
            {
                IPlayerInfo nearest = JustFindNearnestPlayer(newinfo);
                if (nearest != null)
                {
                    newMainId = nearest.GetUserId();
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                }
                else
                {
                }
            }
            else
            {

            }
        }
        else if (isInMainTopArea)//主玩家仍被追踪
        {
            newMainId = oldmainId;
            IPlayerInfo mInfo = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
            if (newMainId != ConstIMI.mainId || ((mInfo != null) && !ConstIMI.IsMainInDistance(mInfo.GetPlayerPosition())))
            {
                IPlayerInfo nearest = JustFindNearnestPlayer(newinfo);
                if (nearest != null)
                {
                    newMainId = nearest.GetUserId();
                    IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                }
            }
            else
            {
                ConstIMI.SetNewMainData(newMainId, IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId).GetPlayerPosition());
            }
        }

        // Runs after the keep-or-reacquire logic, so a raising player in the centre strip
        // overrides whatever that logic chose; candidates are in ascending z, so the nearest
        // raiser is chosen.
        for (int i = 0; i < num; i++)
        {
            IPlayerInfo info = IMIPlayerManager.Instance.GetPlayerInfoByID(newinfo[i].trackingID);
            if (info != null
                && IsInCenterArea(info.GetPlayerPosition(), 1.5f, 2.8f, -0.3f, 0.3f)
                  && IsRaisedHands(info))
            {
                newMainId = info.GetUserId();
                IMIPlayerManager.Instance.SetMainPlayerId(newMainId);
                IPlayerInfo nearest = IMIPlayerManager.Instance.GetPlayerInfoByID(newMainId);
                if (nearest != null)
                {
                    ConstIMI.SetNewMainData(newMainId, nearest.GetPlayerPosition());
                }
                break;
            }
        }
    }

    //Send Unity the new CustomMode
    public void SetCustomMode(CustomIndex index)
    {
        // Only stores the mode: UpdateCustom uses it on its next call, and nothing is reset here.
        CIndex = index;
    }
    //Return 目标玩家
    public List<int> GetAreaUsers()
    {
        // In the two dance modes this returns the AreaUserIds list itself, which the next dance
        // update clears and refills; every other mode returns null.
        if (CIndex == CustomIndex.CustomDance100
            || CIndex == CustomIndex.CustomDance101)
        {
            return AreaUserIds;
        }
        return null;
    }

    private void UptDancersCustom100()
    {
        // Dance mode 100 does nothing until InitDanceLogic has finished. Each call rebuilds the
        // visible set and updates each dancer's history. It frees areas whose owner has been gone
        // or outside for over a second and lets dancers claim a free area after a one-second
        // dwell. It then publishes per-area directions and owner ids and sets the main to the
        // owner of the lowest-index claimed area.
        if (isInited == false)
        {
            return;
        }
        // OriginUsers holds only this call's visible players: tracked, z above 0 and inside the
        // isInCamera cone.
        OriginUsers.Clear();
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var key in team.Keys)
        {
            IPlayerInfo info = team[key];
            if (info == null || info.GetPlayerTracked() == false)
                continue;
            if (info.GetPlayerPosition().z <= 0)
                continue;
            if (isInCamera(info.GetPlayerPosition()) == false)
                continue;
            OriginUsers.Add(info.GetUserId(), info.GetPlayerPosition());
        }

        //dancersId
        List<int> dancers = new List<int>(mayDancers.Keys);
        // Iterates a copy of the keys, because entries are removed from mayDancers inside the
        // loop. A dancer missing from this call is dropped, and so is a dancer whose last ten
        // positions are all equal.
        for (int k = 0; k < dancers.Count; k++)
        {
            int target = dancers[k];
            //OriginUsers Search
            if (OriginUsers.ContainsKey(target))
            {
                mayDancers[target].AddPosition(OriginUsers[target]);
            }
            else
            {
                mayDancers.Remove(target);
            }

            // IsInSamePos needs a full ten-sample history, so a dancer has been seen in at least
            // ten calls before this check can remove it.
            if (mayDancers.ContainsKey(target) && mayDancers[target].IsInSamePos())
            {
                mayDancers.Remove(target);
            }
        }
        //Search OriginUsers
        foreach (var key in OriginUsers.Keys)
        {
            // A visible player not yet known gets a new ImiCustomPlayer with a one-entry history;
            // this includes a dancer just removed for standing still, whose history starts over.
            if (!mayDancers.ContainsKey(key))
            {
                ImiCustomPlayer icp = new ImiCustomPlayer(team[key], OriginUsers[key]);
                mayDancers.Add(key, icp);
            }
        }
        //MayDancers Param
        for (int i = 0; i < GameAreas.Count; i++)
        {
            // Release step: an owner that is no longer a dancer, or is outside its area, loses the
            // area only once more than 1 second has passed since Identify_Time, which the owner
            // refreshes while inside. A free area, with User_Id -1, also takes this path and is
            // simply reset again.
            if (!mayDancers.ContainsKey(GameAreas[i].User_Id))
            {
                if (UnityEngine.Time.time - GameAreas[i].Identify_Time > 1.0f)
                {
                    GameAreas[i].User_Id = -1;
                    GameAreas[i].Identify_Time = 0.0f;
                }
            }
            else if (!GameAreas[i].isInArea(mayDancers[GameAreas[i].User_Id].player.GetPlayerPosition()))
            {
                if (UnityEngine.Time.time - GameAreas[i].Identify_Time > 1.0f)
                {
                    GameAreas[i].User_Id = -1;
                    GameAreas[i].Identify_Time = 0.0f;
                }
            }
        }
        // Cleared here and refilled below with the ids of occupied areas, in area order.
        AreaUserIds.Clear();
        //Move To Area 
        for (int i = 0; i < GameAreas.Count; i++)
        {
            foreach (var item in mayDancers.Values)
            {
                // The areas are disjoint strips, so a dancer is inside at most one of them per
                // call.
                if (GameAreas[i].isInArea(item.player.GetPlayerPosition()))
                {
                    //NOT SAME
                    if (GameAreas[i].Area_Id != item.Area_Next)
                    {
                        //update time
                        item.lstCTime = Time.time;
                        // Entering a different area restarts the dwell: lstCTime marks the entry
                        // and Area_Next remembers the area, so the claim test below cannot pass
                        // until more than 1 second later. Example: a dancer entering area 2 at t =
                        // 5.0 can claim it on the first call after t = 6.0 if the area is still
                        // free.
                        item.Area_Next = GameAreas[i].Area_Id;
                    }

                    //Same PlayerUpdateTime
                    if (GameAreas[i].User_Id == item.player.GetUserId())
                    {
                        // An owner standing inside its own area keeps the area from being freed by
                        // the release step above.
                        GameAreas[i].Identify_Time = Time.time;
                    }

                    //set identity
                    if (item.lstCTime > 0 && (Time.time - item.lstCTime) > 1.0f && item.Area_Next == GameAreas[i].Area_Id)
                    {
                        // Only a free area, with a negative User_Id, can be claimed here; in this
                        // mode an occupied area cannot be taken over.
                        if (GameAreas[i].User_Id < 0)
                        {
                            GameAreas[i].User_Id = item.player.GetUserId();
                            GameAreas[i].Identify_Time = Time.time;
                            item.Area_ID = GameAreas[i].Area_Id;
                            item.IdentifyTime = Time.time;
                        }
                    }
                }
            }
            //有人占位
            if (GameAreas[i].User_Id > 0)
            {
                // Reached only for owner ids above 0; the owner's direction within area i is
                // stored under key i of PlayerPositionDic.
                AreaUserIds.Add(GameAreas[i].User_Id);
                if (mayDancers.ContainsKey(GameAreas[i].User_Id))
                {
                    if (PlayerPosition.Ins.PlayerPositionDic.ContainsKey(i))
                    {
                        PlayerPosition.Ins.PlayerPositionDic[i] = GameAreas[i].GetPlayerPosition100(GameAreas.Count, mayDancers[GameAreas[i].User_Id].player.GetPlayerPosition());
                    }
                    else
                    {
                        PlayerPosition.Ins.PlayerPositionDic.Add(i, GameAreas[i].GetPlayerPosition100(GameAreas.Count, mayDancers[GameAreas[i].User_Id].player.GetPlayerPosition()));
                    }
                }
            }
            else
            {
                // An area without an owner publishes None/None under its index, so
                // PlayerPositionDic keeps one entry per area.
                if (PlayerPosition.Ins.PlayerPositionDic.ContainsKey(i))
                {
                    PlayerPosition.Ins.PlayerPositionDic[i] = new PlayerDirection(PlayerPositionInfo.None, PlayerPositionInfo.None);
                }
                else
                {
                    PlayerPosition.Ins.PlayerPositionDic.Add(i, new PlayerDirection(PlayerPositionInfo.None, PlayerPositionInfo.None));
                }
            }
        }

        int mainId = -1;
        // With no areas configured, the first dancer in dictionary order becomes main. Otherwise
        // the owner of the lowest-index claimed area does, and if no area is claimed the main is
        // left unchanged.
        if (GameAreas.Count <= 0)
        {
            foreach (var item in mayDancers.Values)
            {
                IMIPlayerManager.Instance.SetMainPlayerId(item.player.GetUserId());
                break;
            }
            return;
        }
        for (int i = 0; i < GameAreas.Count; i++)
        {
            mainId = GameAreas[i].User_Id;
            if (mainId >= 0)
            {
                IMIPlayerManager.Instance.SetMainPlayerId(mainId);
                break;
            }
        }
    }

    private void UptDancersCustom101()
    {
        // Dance mode 101 differs from mode 100 in four ways: candidates must also pass
        // IsInEffectiveArea, an owner keeps its area until it stops being a dancer, a right-hand
        // raise can take an occupied area, and directions come from GetPlayerPosition101. There is
        // also no fallback when no areas exist.
        if (isInited == false)
        {
            return;
        }
        OriginUsers.Clear();
        Dictionary<int, IPlayerInfo> team = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var key in team.Keys)
        {
            IPlayerInfo info = team[key];
            if (info == null || info.GetPlayerTracked() == false)
                continue;

            if (info.GetPlayerPosition().z <= 0)
                continue;
            if (isInCamera(info.GetPlayerPosition()) == false)
                continue;
            if (!IsInEffectiveArea(info.GetPlayerPosition()))
                continue;
            OriginUsers.Add(info.GetUserId(), info.GetPlayerPosition());
        }

        //dancersId
        List<int> dancers = new List<int>(mayDancers.Keys);
        for (int k = 0; k < dancers.Count; k++)
        {
            int target = dancers[k];
            //OriginUsers Search
            if (OriginUsers.ContainsKey(target))
            {
                mayDancers[target].AddPosition(OriginUsers[target]);
            }
            else
            {
                mayDancers.Remove(target);
            }

            if (mayDancers.ContainsKey(target) && mayDancers[target].IsInSamePos())
            {
                mayDancers.Remove(target);
            }
        }
        //Search OriginUsers
        foreach (var key in OriginUsers.Keys)
        {
            if (!mayDancers.ContainsKey(key))
            {
                ImiCustomPlayer icp = new ImiCustomPlayer(team[key], OriginUsers[key]);
                mayDancers.Add(key, icp);
            }
        }
        //MayDancers Param
        for (int i = 0; i < GameAreas.Count; i++)
        {
            // Unlike mode 100 there is no one-second grace and no release for an owner standing
            // outside its area; only an owner gone from mayDancers loses the area, and it loses it
            // at once.
            if (!mayDancers.ContainsKey(GameAreas[i].User_Id))
            {
                GameAreas[i].User_Id = -1;
                GameAreas[i].Identify_Time = 0.0f;
            }
        }
        AreaUserIds.Clear();
        //Move To Area 
        for (int i = 0; i < GameAreas.Count; i++)
        {
            foreach (var item in mayDancers.Values)
            {
                if (GameAreas[i].isInArea(item.player.GetPlayerPosition()))
                {
                    //NOT SAME
                    if (GameAreas[i].Area_Id != item.Area_Next)
                    {
                        //update time
                        item.lstCTime = Time.time;
                        item.Area_Next = GameAreas[i].Area_Id;
                    }

                    //Same PlayerUpdateTime
                    if (GameAreas[i].User_Id == item.player.GetUserId())
                    {
                        // An owner standing in its own area refreshes both its own IdentifyTime
                        // and the area's Identify_Time.
                        item.IdentifyTime = Time.time;

                        GameAreas[i].Identify_Time = Time.time;
                    }

                    //set identity
                    if (item.lstCTime > 0 && (Time.time - item.lstCTime) > 1.0f
                        && item.Area_Next == GameAreas[i].Area_Id)
                    {
                        //2017-12-22 修改增加人员上限
                        if ((GameAreas[i].User_Id < 0 || IsRaisedRHand(item.player)))
                        {
                            // A dancer that already owns any area, this one included, cannot claim
                            // again, so a player gains at most one area this way, and an owner
                            // raising a hand in its own area changes nothing.
                            if (!AlreadyHasPlayer(item.player.GetUserId()))
                            {
                                // A displaced owner is Reset, which clears its dwell state, so it
                                // must stay inside an area for over a second again before it can
                                // claim one.
                                if (GameAreas[i].User_Id >= 0 && mayDancers.ContainsKey(GameAreas[i].User_Id))
                                {
                                    mayDancers[GameAreas[i].User_Id].Reset();
                                }
                                GameAreas[i].User_Id = item.player.GetUserId();
                                GameAreas[i].Identify_Time = Time.time;
                                item.Area_ID = GameAreas[i].Area_Id;
                                item.IdentifyTime = Time.time;
                            }

                        }
                    }
                }
            }
            //有人占位
            if (GameAreas[i].User_Id > 0)
            {
                AreaUserIds.Add(GameAreas[i].User_Id);
                if (mayDancers.ContainsKey(GameAreas[i].User_Id))
                {
                    if (PlayerPosition.Ins.PlayerPositionDic.ContainsKey(i))
                    {
                        PlayerPosition.Ins.PlayerPositionDic[i] = GameAreas[i].GetPlayerPosition101(GameAreas.Count, mayDancers[GameAreas[i].User_Id].player.GetPlayerPosition());
                    }
                    else
                    {
                        PlayerPosition.Ins.PlayerPositionDic.Add(i, GameAreas[i].GetPlayerPosition101(GameAreas.Count, mayDancers[GameAreas[i].User_Id].player.GetPlayerPosition()));
                    }
                }
            }
            else
            {
                if (PlayerPosition.Ins.PlayerPositionDic.ContainsKey(i))
                {
                    PlayerPosition.Ins.PlayerPositionDic[i] = new PlayerDirection(PlayerPositionInfo.None, PlayerPositionInfo.None);
                }
                else
                {
                    PlayerPosition.Ins.PlayerPositionDic.Add(i, new PlayerDirection(PlayerPositionInfo.None, PlayerPositionInfo.None));
                }
            }
        }

        int mainId = -1;
        // The main is the owner of the lowest-index area with a non-negative id; if there is none,
        // the main keeps its previous value.
        for (int i = 0; i < GameAreas.Count; i++)
        {
            mainId = GameAreas[i].User_Id;
            if (mainId >= 0)
            {
                IMIPlayerManager.Instance.SetMainPlayerId(mainId);
                break;
            }
        }
    }

    /// <summary>
    /// Linear scan over all areas for an owner equal to pId.
    /// </summary>
    public bool AlreadyHasPlayer(int pId)
    {
        for (int i = 0; i < GameAreas.Count; i++)
        {
            if (GameAreas[i].User_Id == pId)
            {
                return true;
            }
        }
        return false;
    }

    //Check in Camera 
    public bool isInCamera(Vector3 pos)
    {
        // The half-width of the visible cone grows with depth as z times the tangent of a fixed
        // angle. A point is inside when |x| is strictly below it, so any point with z at or below
        // 0 fails.
        float half_width = pos.z * Mathf.Tan(0.3926991f);
        bool flag = Mathf.Abs(pos.x) < half_width;

        return flag;
    }

    /// <summary>
    /// True once mayDancers holds PLAYER_MAX_NUM or more entries; with the default of 3, that means
    /// three dancers.
    /// </summary>
    public bool IsIdentifyFull
    {
        get { return (mayDancers.Keys.Count >= PLAYER_MAX_NUM); }
    }

    ///
    ///init DanceLogic
    ///
    public void InitDanceLogic(int PlayerLimit, int AreaLimit)
    {
        // isInited gates the dance updates: they return early until this call has stored the
        // limits, rebuilt the areas and cleared the dancers. PlayerPositionDic entries and
        // AreaUserIds are not cleared here.
        isInited = false;
        PLAYER_MAX_NUM = PlayerLimit;
        AREA_MAX_NUM = AreaLimit;
        InitAreas();
        InitDancers();
        isInited = true;
    }
    /// <summary>
    /// False until InitDanceLogic completes; while it is false, both dance updates do nothing.
    /// </summary>
    private bool isInited = false;
    /// <summary>
    /// Visible players of the current dance update, mapped to their positions; rebuilt from scratch
    /// on every call.
    /// </summary>
    private Dictionary<int, Vector3> OriginUsers = new Dictionary<int, Vector3>();
    /// <summary>
    /// Candidate dancers kept across calls, keyed by user id, with their position history and area
    /// dwell state.
    /// </summary>
    public Dictionary<int, ImiCustomPlayer> mayDancers = new Dictionary<int, ImiCustomPlayer>();
    /// <summary>
    /// Areas in index order; Area_Id equals the index, and index order is the priority order for
    /// choosing the main.
    /// </summary>
    public List<ImiCustomArea> GameAreas = new List<ImiCustomArea>();
    /// <summary>
    /// Owner ids of the occupied areas from the last dance update, exposed through GetAreaUsers.
    /// </summary>
    private List<int> AreaUserIds = new List<int>();

    /// <summary>
    /// 设置区域 左右区域是ID赋值
    /// </summary>
    void InitAreas()
    {
        //Left -0.9  Right 0.9; Width 1.8, UnitWidth = Width / 总区域个数
        float totalWidth = 1.8f;
        // Divides the strip from x = -0.9 to 0.9 into AREA_MAX_NUM equal areas. Example with 3:
        // the areas span -0.9 to -0.3, -0.3 to 0.3 and 0.3 to 0.9. With 0 or fewer the loop adds
        // nothing and GameAreas ends up empty.
        float unitWidth = totalWidth / AREA_MAX_NUM;

        GameAreas.Clear();
        float areaLeft = -0.9f;
        for (int i = 0; i < AREA_MAX_NUM; i++)
        {
            float left = areaLeft + i * unitWidth;
            float right = left + unitWidth;
            ImiCustomArea area = new ImiCustomArea(i, left, right);
            GameAreas.Add(area);
        }
    }

    void InitDancers()
    {
        mayDancers.Clear();
    }

    /// <summary>
    /// Candidate slot holding a user id and its depth z, used to sort candidates nearest first.
    /// </summary>
    struct arrayData
    {
        public int trackingID;
        public float z;
        /// <summary>
        /// Resets to id 0 and depth 0, the same values a new struct already has.
        /// </summary>
        public void InitarrayData()
        {
            trackingID = 0;
            z = 0;
        }
    };
    /// <summary>
    /// Running minimum, where Id -1 marks no candidate yet. Being a struct, it is updated in place
    /// only through the local variable that holds it.
    /// </summary>
    struct NearPlayer
    {
        public int Id;
        public float Distance;
        public NearPlayer(int id, float distance)
        {
            Id = id;
            Distance = distance;
        }
        /// <summary>
        /// While Id is -1 the call stores its arguments unconditionally; after that, only a
        /// strictly smaller distance replaces them, so ties keep the earlier id.
        /// </summary>
        public void SetNearPlayer(int id, float distance)
        {
            if (Id != -1)
            {
                if (distance < Distance)
                {
                    Id = id;
                    Distance = distance;
                }
            }
            else
            {
                Id = id;
                Distance = distance;
            }
        }
    };
    /// <summary>
    /// 跳舞类
    /// </summary>
    public class ImiCustomPlayer
    {
        /// <summary>
        /// Candidate dancer: the tracker's player object, a sliding window of up to MAXCOUNT
        /// positions used to drop players who do not move, and the area dwell and claim state.
        /// </summary>
        public IPlayerInfo player;
        private int MAXCOUNT = 10;
        public List<Vector3> playerPos = new List<Vector3>();
        public int Area_ID;
        /// <summary>
        /// Area_Next is the area the dancer was last seen inside, and lstCTime is when it entered
        /// that area; both feed the one-second dwell test, and -1 and 0 mean none yet.
        /// </summary>
        public int Area_Next;
        public float IdentifyTime;
        public float lstCTime;
        public ImiCustomPlayer(IPlayerInfo p, Vector3 oriP)
        {
            player = p;
            playerPos.Clear();
            playerPos.Add(oriP);
            Area_ID = -1;
            Area_Next = -1;
            IdentifyTime = 0.0f;
            lstCTime = 0.0f;
        }
        /// <summary>
        /// Clears area and timing state but keeps the player and the position history, so a
        /// displaced owner remains a dancer.
        /// </summary>
        public void Reset()
        {
            Area_ID = -1;
            Area_Next = -1;
            IdentifyTime = 0.0f;
            lstCTime = 0.0f;
        }
        /// <summary>
        /// True only when the history holds ten positions and every adjacent pair compares equal
        /// under Vector3 equality. Example: with nine samples, the check at i = 8 reaches the end
        /// of the history and returns false; with ten identical samples, all nine comparisons pass.
        /// </summary>
        public bool IsInSamePos()
        {
            for (int i = 0; i < (MAXCOUNT - 1); i++)
            {
                if (i >= playerPos.Count - 1)
                {
                    return false;
                }
                if (playerPos[i] != playerPos[i + 1])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Appends the newest position, first dropping the oldest once the window holds ten, so the
        /// history never exceeds MAXCOUNT entries.
        /// </summary>
        public void AddPosition(Vector3 newPos)
        {
            if (playerPos.Count >= MAXCOUNT)
            {
                playerPos.RemoveAt(0);
            }
            playerPos.Add(newPos);
        }
    };
    //@2017-12-22
    public class ImiCustomArea
    {
        /// <summary>
        /// One horizontal area: its bounds in world x, the owning user id (-1 when free) and the
        /// time the owner was last confirmed inside.
        /// </summary>
        public int Area_Id = -1;
        public int User_Id = -1;
        public float Area_Left;
        public float Area_Right;
        public float Identify_Time;
        public Vector3 LHandPos_LST;
        public Vector3 RHandPos_LST;
        public bool BonusTime = false;

        /// <summary>
        /// Same 0.413 slope that IsInEffectiveArea uses for its wedge; GetPlayerPosition101 uses it
        /// to scale the area bounds with depth.
        /// </summary>
        private float angle = 0.41300f;
        private const float Tan30 = 0.57735f;

        public ImiCustomArea(int id, float left, float right)
        {
            Area_Id = id;
            Area_Left = left;
            Area_Right = right;
            User_Id = -1;
        }
        /// <summary>
        /// 是否在区域
        /// </summary>
        /// <param name="curX"></param>
        /// <param name="curZ"></param>
        /// <returns></returns>
        public bool isInArea(float curX, float curZ)
        {
            // Inside means strictly between the bounds after each is moved 0.01 inward, so
            // adjacent areas leave a 0.02 gap where a player belongs to neither; curZ is not used.
            if ((curX > Area_Left + 0.01f) && (curX < Area_Right - 0.01f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test on a position's x; y and z are ignored.
        /// </summary>
        public bool isInArea(Vector3 pos)
        {
            if ((pos.x > (Area_Left + 0.01f)) && (pos.x < (Area_Right - 0.01f)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Classifies the player against the fixed area bounds with a 0.1 margin and against fixed
        /// depth bands. Example for the area -0.3 to 0.3: x -0.25 is Left, x 0 is Center and x 0.25
        /// is Right; z 1.7 is Forward, 2.0 is Center and 2.6 is Backward. areaCount is not used.
        /// </summary>
        public PlayerDirection GetPlayerPosition100(int areaCount, Vector3 pos)
        {
            PlayerDirection pd = new PlayerDirection();
            if (pos.x < (Area_Left + 0.1f))
            {
                pd.X_Direction = PlayerPositionInfo.Left;
            }
            else if (pos.x >= (Area_Left + 0.1f)
                && pos.x <= Area_Right - 0.1f)
            {
                pd.X_Direction = PlayerPositionInfo.Center;
            }
            else
            {
                pd.X_Direction = PlayerPositionInfo.Right;
            }
            if (pos.z < 1.8f)
            {
                pd.Z_Direction = PlayerPositionInfo.Forward;
            }
            else if (pos.z >= 1.8f && pos.z <= 2.4f)
            {
                pd.Z_Direction = PlayerPositionInfo.Center;
            }
            else
            {
                pd.Z_Direction = PlayerPositionInfo.Backward;
            }
            return pd;
        }
        public PlayerDirection GetPlayerPosition101(int areaCount, Vector3 pos)
        {


            // Recomputes this area's bounds at the player's depth by splitting a total width of
            // 2·z·0.413 into areaCount strips, then classifies with a 0.15 margin. Example: at z 2
            // with two areas, area 1 has unit 0.826 and bounds 0 to 0.826, so x 0.1 is Left, x 0.4
            // is Center and x 0.7 is Right.
            float unitWidth = 2 * pos.z * angle / areaCount;
            float areaLeft = -pos.z * angle + unitWidth * Area_Id;
            float _Area_Right = areaLeft + unitWidth;
            PlayerDirection pd = new PlayerDirection();
            if (pos.x < (areaLeft + 0.15f))
            {
                pd.X_Direction = PlayerPositionInfo.Left;
            }
            else if (pos.x >= (areaLeft + 0.15f)
                && pos.x <= _Area_Right - 0.15f)
            {
                pd.X_Direction = PlayerPositionInfo.Center;
            }
            else
            {
                pd.X_Direction = PlayerPositionInfo.Right;
            }
            if (pos.z < 1.8f)
            {
                pd.Z_Direction = PlayerPositionInfo.Forward;
            }
            else if (pos.z >= 1.8f && pos.z <= 2.4f)
            {
                pd.Z_Direction = PlayerPositionInfo.Center;
            }
            else
            {
                pd.Z_Direction = PlayerPositionInfo.Backward;
            }
            return pd;
        }
    };
    //@END 2017-12-22
}
