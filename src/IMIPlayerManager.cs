/*
 * Tracks the players seen by a skeleton sensor in one persistent component. It keeps one
 * IPlayerInfo per tracking ID, plus four relay slots (main, sub, third, fourth) whose IDs point
 * into that dictionary. Each skeleton frame passed to SetSkeletonFrame is used right away:
 * IEUpdatePlayerInfos creates or refreshes every tracked player and works out derived motion
 * values, then the gesture manager runs. CalcDepthTexIds samples depth data separately and marks
 * players whose IDs no longer appear as untracked. The slot getters reset a slot to its negative
 * empty value when its player goes invalid, and Update keeps CIndex in step with IMICustom.Ins
 * every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HjStream;
using VeltaNix;

public class IMIPlayerManager : MonoBehaviour
{

    /// <summary>
    /// 玩家追踪信息
    /// </summary>
    private Dictionary<int, IPlayerInfo> m_PlayerInfos;

    /// <summary>
    /// 记录前一帧骨骼数据
    /// </summary>
    private StreamData m_StreamSkeletonDataQueue;

    /// <summary>
    /// 单实例引用
    /// </summary>
    public static IMIPlayerManager Instance { get; private set; }
    /// <summary>
    /// 枚举用的数组
    /// </summary>
    public IMICustom.CustomIndex CIndex = IMICustom.CustomIndex.CustomDance005;
    /// <summary>
    /// 记录贴图传感器
    /// </summary>
    public List<int> m_ListTexId = new List<int>();

    #region 玩家接力逻辑ID

    // 主操控玩家ID，无操控玩家为负
    int MainPlayerId = -1;
    // 副操控玩家ID，无副操控玩家为负
    int SubPlayerId = -2;
    // 第三接力玩家ID
    int ThirdPlayerId = -3;
    // 第四玩家ID
    int FourthPlayerId = -4;
    #endregion

    public int isDoublePlayer = 0;

    #region 手势初始化
    /// <summary>
    /// 手势功能需要用到的手势管理器
    /// </summary>
    private CustomGestureManager gestureManager = CustomGestureManager.GetInstance();

    #endregion
    #region MonoBehaviour接口


    void Awake()
    {
        // A second IMIPlayerManager throws rather than replacing Instance; calling Awake again on
        // the same object passes because of the Instance != this check.
        if (Instance != null && Instance != this)
        {
            throw new Exception(string.Format("{0} singleton already instanced", this.GetType()));
        }
        Instance = this;
        // Keeps this object alive across scene loads, and with it the player dictionary and the
        // slot IDs.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Builds the dictionary that IEUpdatePlayerInfos and CalcDepthTexIds read directly, so
        // frames and depth data should only arrive after Start has run.
        if (m_PlayerInfos == null)
        {
            m_PlayerInfos = new Dictionary<int, IPlayerInfo>();
        }

        // Pushes the inspector's CIndex into IMICustom once; after that, Update copies it back the
        // other way, so the value held by IMICustom.Ins is the one that wins.
        IMICustom.Ins.CIndex = CIndex;
    }

    void OnDestroy()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // Pulls CIndex from IMICustom every frame so this field mirrors whatever the custom module
        // currently holds.
        CIndex = IMICustom.Ins.CIndex;
        UpdateCustom();
    }
    #endregion

    #region 公共方法

    /// <summary>
    /// 设置动态帧
    /// </summary>
    /// <param name="frame"></param>
    public void SetSkeletonFrame(StreamData frame)
    {
        // The frame is stored only until UpdateGestures uses it in this same call;
        // IEUpdatePlayerInfos then clears it.
        m_StreamSkeletonDataQueue = frame;
        UpdateGestures();
    }

    /// <summary>
    /// 遍历所有传感器ID
    /// </summary>
    float LstCkTexTime = 0;
    public void CalcDepthTexIds(byte[] data)
    {
        // Limits the scan to once every 0.5 seconds of game time; calls in between return without
        // touching m_ListTexId or any player state.
        if (Time.time - LstCkTexTime < 0.5f)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        LstCkTexTime = Time.time;
        m_ListTexId.Clear();
        // Each pair of bytes is read as one little-endian 16-bit sample; an odd trailing byte is
        // dropped by the integer division.
        short[] dataa = new short[data.Length / 2];
        for (int i = 0; i < dataa.Length; i++)
        {
            // Example: bytes 0x0B, 0x00 give the value 11, and its low three bits (11 & 7) are 3,
            // so ID 3 is recorded.
            dataa[i] = (short)((data[i * 2] & 0xff) | ((data[i * 2 + 1] & 0xff) << 8));
            // Only the low three bits are kept, so IDs fall in 1 to 7, and a sample whose low bits
            // are 0 adds nothing.
            ushort yy = (ushort)(dataa[i] & 0x07);
            if (yy > 0)
            {
                int temIndex = -1;
                // The linear search keeps the list free of duplicates, so each distinct ID appears
                // once, in the order it was first seen.
                for (int j = 0; j < m_ListTexId.Count; j++)
                {
                    if (m_ListTexId[j] == yy)
                    {
                        temIndex = j;
                    }
                }
                if (temIndex < 0)
                {
                    m_ListTexId.Add(yy);
                }
            }
        }
        // A known player whose user ID is missing from this sample is flagged untracked but stays
        // in the dictionary; a later skeleton frame that reports it as tracked sets it tracked
        // again.
        foreach (var item in m_PlayerInfos.Values)
        {
            if (!m_ListTexId.Contains(item.GetUserId()))
            {
                item.SetTrackingState(ImiSkeletonTrackingState.NONE);
                item.SetPlayerTracked(false);
            }
        }
    }

    /// <summary>
    /// 更新字典中玩家数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, IPlayerInfo> IEUpdatePlayerInfos()
    {
        // Players stay in the dictionary between frames, so each keeps the history its joint
        // speeds are measured over.
        if (m_StreamSkeletonDataQueue != null)
        {
            ImiSkeletonData[] tempSkData = null;

            StreamData sd = m_StreamSkeletonDataQueue;
            tempSkData = sd.skeletonFrame.skeletonData;
            if (tempSkData == null)
            {
                return m_PlayerInfos;
            }
            int numPlayers = tempSkData.Length;
            for (int i = 0; i < numPlayers; i++)
            {

                // Only skeletons reported as TRACKED update players; the rest are skipped, so
                // their entries keep whatever values they had before.
                if (tempSkData[i].trackingState == ImiSkeletonTrackingState.TRACKED)
                {

                    IPlayerInfo tempPlayerInfo = new IPlayerInfo();

                    IPlayerInfo existingPlayer = null;
                    ImiSkeletonData curSkelData = tempSkData[i];
                    // A new tracking ID gets a fresh entry keyed by that ID; a known ID reuses its
                    // existing entry in place of the object created above.
                    if (!m_PlayerInfos.TryGetValue(curSkelData.trackingID, out existingPlayer))
                    {
                        //玩家数据初始化
                        tempPlayerInfo = new IPlayerInfo();
                        tempPlayerInfo.SetUserId(curSkelData.trackingID);
                        m_PlayerInfos.Add(curSkelData.trackingID, tempPlayerInfo);
                    }
                    else
                    {
                        //更新最新数据
                        tempPlayerInfo = existingPlayer;
                    }

                    //设置玩家id和位置
                    tempPlayerInfo.SetPlayerTracked(true);
                    tempPlayerInfo.SetTrackingState(curSkelData.trackingState);
                    tempPlayerInfo.SetPlayerPosition(curSkelData.position.x, curSkelData.position.y, curSkelData.position.z);

                    //设置玩家骨骼点数据
                    tempPlayerInfo.SetSkeletons(curSkelData);

                    // These run after SetSkeletons, so they work on a player that already holds
                    // this frame's skeleton data.
                    tempPlayerInfo.CalcJointsSpeed();
                    tempPlayerInfo.CalcLimbsAngular();
                    tempPlayerInfo.FixNeedPos();
                }
            }
            // Clears the stored frame, so a repeat call without a new SetSkeletonFrame returns the
            // dictionary unchanged rather than applying the same frame twice.
            m_StreamSkeletonDataQueue = null;
            return m_PlayerInfos;
        }
        else
        {
            return m_PlayerInfos;
        }
    }

    #endregion

    #region 定制开发预留

    private void UpdateCustom()
    {
        if (IMICustom.Ins != null)
        {
            IMICustom.Ins.UpdateCustom();
        }
    }

    #endregion

    #region 玩家ID相关接口
    /// <summary>
    /// 获取主操控玩家信息。
    /// </summary>
    /// <returns>The main player info.</returns>
    public IPlayerInfo GetMainPlayerInfo()
    {
        // Returns null when no players are known or when the main slot's ID is not a key;
        // GetMainPlayerId is called twice here and may clear the slot as a side effect.
        if (m_PlayerInfos == null || m_PlayerInfos.Count <= 0)
        {
            return null;
        }
        if (m_PlayerInfos.ContainsKey(GetMainPlayerId()))
        {
            return m_PlayerInfos[GetMainPlayerId()];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 获取副操控玩家信息。
    /// </summary>
    /// <returns>The sub player info.</returns>
    public IPlayerInfo GetSubPlayerInfo()
    {
        Dictionary<int, IPlayerInfo> dictPlayerInfos = m_PlayerInfos;
        if (dictPlayerInfos == null || dictPlayerInfos.Count <= 0)
        {
            return null;
        }
        if (dictPlayerInfos.ContainsKey(GetSubPlayerId()))
        {
            return dictPlayerInfos[GetSubPlayerId()];
        }
        else
        {
            return null;
        }
    }

    public List<IPlayerInfo> GetOtherInfo()
    {
        Dictionary<int, IPlayerInfo> dictPlayerInfos = m_PlayerInfos;
        List<IPlayerInfo> mplayerInfos = new List<IPlayerInfo>();
        mplayerInfos.Clear();
        // Returns an empty list whenever there are two or fewer players; above that, it collects
        // every player outside the main and sub slots.
        if (dictPlayerInfos == null || dictPlayerInfos.Count <= 2)
        {
            return mplayerInfos;
        }
        foreach (var item in dictPlayerInfos)
        {
            // Both slot getters run for every entry and can reset their slot partway through the
            // loop.
            if (item.Key != GetSubPlayerId() && item.Key != GetMainPlayerId())
            {
                mplayerInfos.Add(item.Value);
            }
        }
        return mplayerInfos;
    }
    /// <summary>
    /// 获取主操控者的ID
    /// </summary>
    /// <returns></returns>
    public int GetMainPlayerId()
    {
        // -1 means the main slot is empty. If the set ID's player is missing from the dictionary,
        // the method returns -1 but keeps the ID, so the slot comes back if that player reappears.
        // A zero position or an expired lost time clears the ID, and the lost-time case also marks
        // the player NONE.
        if (MainPlayerId != -1)
        {
            var pInfo = Instance.GetPlayerInfoByID(MainPlayerId);
            if (pInfo == null)
            {
                return -1;
            }
            if (Vector3.zero == pInfo.GetPlayerPosition())
            {
                MainPlayerId = -1;
            }
            if (pInfo.GetIsLostTime())
            {
                MainPlayerId = -1;
                pInfo.SetTrackingState(ImiSkeletonTrackingState.NONE);
            }
        }
        return MainPlayerId;
    }
    /// <summary>
    /// 获取副操控者的ID
    /// </summary>
    /// <returns></returns>
    public int GetSubPlayerId()
    {
        // Follows the same rules as the main slot, with -2 as the empty value.
        if (SubPlayerId != -2)
        {
            var sInfo = Instance.GetPlayerInfoByID(SubPlayerId);
            if (sInfo == null)
            {
                return -2;
            }
            if (Vector3.zero == sInfo.GetPlayerPosition())
            {
                SubPlayerId = -2;
            }
            if (sInfo.GetIsLostTime())
            {
                SubPlayerId = -2;
                sInfo.SetTrackingState(ImiSkeletonTrackingState.NONE);
            }
        }
        return SubPlayerId;
    }

    /// <summary>
    /// 获得第三玩家的ＩＤ
    /// </summary>
    /// <returns></returns>
    public int GetThirdPlayerId()
    {
        // The third and fourth slots use -3 and -4 as their empty values and are cleared only by a
        // zero position; they have no lost-time check.
        if (ThirdPlayerId != -3)
        {
            var pInfo = Instance.GetPlayerInfoByID(ThirdPlayerId);
            if (pInfo == null)
            {
                return -3;
            }
            if (Vector3.zero == pInfo.GetPlayerPosition())
            {
                ThirdPlayerId = -3;
            }
        }
        return ThirdPlayerId;
    }
    /// <summary>
    /// 获得第四玩家的ＩＤ
    /// </summary>
    /// <returns></returns>
    public int GetFourthPlayerId()
    {
        if (FourthPlayerId != -4)
        {
            var pInfo = Instance.GetPlayerInfoByID(FourthPlayerId);
            if (pInfo == null)
            {
                return -4;
            }
            if (Vector3.zero == pInfo.GetPlayerPosition())
            {
                FourthPlayerId = -4;
            }
        }
        return FourthPlayerId;
    }
    /// <summary>
    /// 获取所有的玩家ID
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, IPlayerInfo> GetAllPlayerInfo()
    {
        // This is the live dictionary, not a copy. Each new frame updates it.
        return m_PlayerInfos;
    }

    /// <summary>
    /// The setters store the ID as given without checking the dictionary; the getters validate it
    /// only when called.
    /// </summary>
    public void SetMainPlayerId(int id)
    {
        MainPlayerId = id;
    }
    public void SetSubControlPlayerId(int id)
    {
        SubPlayerId = id;
    }
    public void SetThirdPlayerId(int id)
    {
        ThirdPlayerId = id;
    }
    public void SetFourPlayerId(int id)
    {
        FourthPlayerId = id;
    }
    public IPlayerInfo GetPlayerInfoByID(int id)
    {
        // Returns null both when the dictionary is empty or missing and when the ID is not a key.
        if (m_PlayerInfos != null && m_PlayerInfos.Count > 0)
        {
            if (m_PlayerInfos.ContainsKey(id))
            {
                return m_PlayerInfos[id];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 一共有几个玩家
    /// </summary>
    /// <returns></returns>
    public int GetPlayerCount()
    {
        if (m_PlayerInfos == null)
        {
            return 0;
        }
        return m_PlayerInfos.Count;
    }
    #endregion

    #region 手势接口
    /// <summary>
    /// 更新手势
    /// </summary>
    private void UpdateGestures()
    {
        // Uses the pending frame first, so the gesture passes below see this frame's players.
        IEUpdatePlayerInfos();

        // Gestures are evaluated only once at least one player is known, with the non-fixed pass
        // running before the fixed-frame pass.
        if (m_PlayerInfos != null && m_PlayerInfos.Count > 0)
        {
            //非定帧的
            gestureManager.UpdateGestures();
            //定帧的
            gestureManager.UpdateGesturesFixed();
        }
    }

    /**
	 * 添加手势的外部调用接口，添加手势成功才能响应
	 * @param  ges        手势的类型，目前可选项：滑动，拖拽，旋转，开合，单手举高，点击，悬停
	 * @param callBack 添加的手势的回调
	 * @sa CSwipe.cs
	 */
    /// <summary>
    /// 添加指定手势事件
    /// </summary>
    /// <param name="ges">手势类型</param>
    /// <param name="callBack">回调</param>
    /// <param name="isfix">是否定帧</param>
    public void AddGesture(Type ges, Action<CustomGesture, IPlayerInfo, CustomGesture.GestureEvent> callBack, bool isfix = false)
    {
        if (gestureManager != null)
        {
            // The caller's callback is wrapped in a lambda that passes the gesture, player and
            // event through unchanged.
            gestureManager.AddGesture(ges, (gesture, iplayerInfo, gevent) =>
            {
                callBack(gesture, iplayerInfo, gevent);
            }, isfix);
        }
    }

    /// <summary>
    /// 移除指定手势
    /// </summary>
    /// <param name="gesture">手势类型</param>
    public void RemoveGesture(Type gesture)
    {
        if (gestureManager != null)
        {
            gestureManager.RemoveGesture(gesture);
        }
    }
    /// <summary>
    /// 移除所有手势
    /// </summary>
    public void CustomRemoveAllGestures()
    {
        if (gestureManager != null)
        {
            gestureManager.RemoveAllGestures();
        }
    }

    #endregion
}
