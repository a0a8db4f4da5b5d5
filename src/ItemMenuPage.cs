/*
 * Holds one menu page's dance list, either normal configs or rhythm entries, and passes it to an
 * ItemContainer for display. Init or Init_Usb runs first: it names the page object, sets PageType
 * and PID, and links the container's DanceInfo back to the page. An AddItems overload, AddUsbItems
 * or SetSortId then numbers the entries by position and calls mContainer.Set. m_mode records which
 * kind of list was filled last, and ClearDance empties the container and both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemMenuPage : BaseT<ItemMenuPage>
{
    public ItemContainer mContainer;

    [HideInInspector]
    public VixVideoPlayer VideoPlayer;
    public List<DanceStaticConfig> configs = new List<DanceStaticConfig>();
    public GameMode m_mode;
    public List<RhythmDanceCls> rhythms = new List<RhythmDanceCls>();
    public int PID;
    public string PageType;
    /// <summary>
    /// Numbers the configs 0, 1, 2... in list order as ServerSortId and shows them in normal mode
    /// with no sort maps. configs then refers to the caller's own list, so a later Clear in Init or
    /// ClearDance empties that same list.
    /// </summary>
    public void AddItems(List<DanceStaticConfig> _confs)
    {
        m_mode = GameMode.NormalMode;

        var i = 0;
        foreach (var cfg in _confs)
        {
            cfg.ServerSortId = i++;
        }

        configs = _confs;
        mContainer.Set(configs, null, null, false);
    }

    /// <summary>
    /// Works like the normal AddItems, except that the container also receives isExceededLimit.
    /// </summary>
    public void AddUsbItems(List<DanceStaticConfig> _confs, bool isExceededLimit)
    {
        m_mode = GameMode.NormalMode;

        var i = 0;
        foreach (var cfg in _confs)
        {
            cfg.ServerSortId = i++;
        }

        configs = _confs;
        mContainer.Set(configs, null, null, isExceededLimit);
    }

    /// <summary>
    /// The rhythm version: it numbers entries the same way, switches to RhythmMode and keeps the
    /// caller's list in rhythms.
    /// </summary>
    public void AddItems(List<RhythmDanceCls> _rhythms)
    {
        m_mode = GameMode.RhythmMode;
        var i = 0;
        foreach (var cfg in _rhythms)
        {
            cfg.ServerSortId = i++;
        }
        rhythms = _rhythms;
        mContainer.Set(_rhythms, null, null);
    }

    /// <summary>
    /// Gives each config two orders. ServerSortId is its position in confs. DifficultySortId is its
    /// rank after grouping by Difficulty "1" to "4" and sorting each group by CreateTime string,
    /// descending. Example: A (difficulty 2), B (1, time "a"), C (1, time "c") gives C=0, B=1, A=2
    /// for difficulty and A=0, B=1, C=2 for server order. Both directions of this mapping go to the
    /// container.
    /// </summary>
    List<DanceStaticConfig> SetSortId(List<DanceStaticConfig> confs)
    {
        var list1 = new Dictionary<string, string>();
        var list2 = new Dictionary<string, string>();
        var list3 = new Dictionary<string, string>();
        var list4 = new Dictionary<string, string>();
        // Dictionary.Add throws on a repeated NetID, so NetIDs in confs must be unique.
        foreach (var danceInfo in confs)
        {
            switch (danceInfo.Difficulty)
            {
                case "1":
                    list1.Add(danceInfo.NetID, danceInfo.CreateTime);
                    break;
                case "2":
                    list2.Add(danceInfo.NetID, danceInfo.CreateTime);
                    break;
                case "3":
                    list3.Add(danceInfo.NetID, danceInfo.CreateTime);
                    break;
                case "4":
                    list4.Add(danceInfo.NetID, danceInfo.CreateTime);
                    break;
                // Other difficulty values are only logged, so that config gets no rank and the
                // idAndOrder lookup below throws KeyNotFoundException for it.
                default:
                    Debug.LogError("itemMenuPage-----   the dance difficulty is wrong:" + danceInfo.Difficulty);
            		break;
            }
        }

        Dictionary<string, string> m_list1 = new Dictionary<string, string>();
        Dictionary<string, string> m_list2 = new Dictionary<string, string>();
        Dictionary<string, string> m_list3 = new Dictionary<string, string>();
        Dictionary<string, string> m_list4 = new Dictionary<string, string>();
        if (list1.Count > 0)
        {
            m_list1 = list1.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
        }
        if (list2.Count > 0)
        {
            m_list2 = list2.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
        }
        if (list3.Count > 0)
        {
            m_list3 = list3.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
        }
        if (list4.Count > 0)
        {
            m_list4 = list4.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
        }
        Dictionary<string, int> idAndOrder = new Dictionary<string, int>();
        Dictionary<int, int> diffIdAndSIdDic = new Dictionary<int, int>();
        Dictionary<int, int> sIdAndDiffIdDic = new Dictionary<int, int>();

        // order keeps counting across the four groups, so difficulty 1 takes the lowest ranks,
        // then 2, 3 and 4.
        int order = 0;
        foreach (KeyValuePair<string, string> o in m_list1)
        {
            idAndOrder.Add(o.Key, order++);
        }
        foreach (KeyValuePair<string, string> o in m_list2)
        {
            idAndOrder.Add(o.Key, order++);
        }
        foreach (KeyValuePair<string, string> o in m_list3)
        {
            idAndOrder.Add(o.Key, order++);
        }
        foreach (KeyValuePair<string, string> o in m_list4)
        {
            idAndOrder.Add(o.Key, order++);
        }

        var j = 0;
        foreach (var cfg in confs)
        {
            cfg.ServerSortId = j++;
            cfg.DifficultySortId = idAndOrder[cfg.NetID];

            diffIdAndSIdDic.Add(cfg.DifficultySortId, cfg.ServerSortId);
            sIdAndDiffIdDic.Add(cfg.ServerSortId, cfg.DifficultySortId);
        }
        mContainer.Set(confs, diffIdAndSIdDic, sIdAndDiffIdDic, false);
        return confs;
    }

    /// <summary>
    /// Normal mode clears configs and rhythm mode clears rhythms. PID comes from the last type
    /// entry whose key equals pType; if none matches, PID keeps its earlier value. The container's
    /// DanceInfo is initialised with that PID and pointed back at this page.
    /// </summary>
    public void Init(string pType, GameMode _mode)
    {
        m_mode = _mode;

        gameObject.name = "Page_" + pType;

        if (m_mode == GameMode.NormalMode)
        {
            configs.Clear();
            foreach(var item in GameManager.StaticDataMgr.DanceTypesList.DanceTypeConfig)
            {
                if (item.key == pType) { PID = Convert.ToInt32(item.id); }
            }
        }
        else
        {
            rhythms.Clear();
            foreach(var item in GameManager.StaticDataMgr.RhythmTypesList.DanceTypeConfig)
            {
                if (item.key == pType) { PID = Convert.ToInt32(item.id); }
            }
        }

        PageType = pType;
        mContainer.m_configs = configs;
        mContainer.m_DanceInfo.Init(PID);
        mContainer.m_DanceInfo.ownPage = this;
    }

    /// <summary>
    /// Unlike Init, this does not look up PID, so DanceInfo.Init gets whatever PID already holds (0
    /// on a new page). configs is cleared whatever the mode.
    /// </summary>
    public void Init_Usb(string pType, GameMode _mode)
    {
        m_mode = _mode;

        gameObject.name = "Page_" + pType;
        PageType = pType;
        configs.Clear();
        mContainer.m_configs = configs;
        mContainer.m_DanceInfo.Init(PID);
        mContainer.m_DanceInfo.ownPage = this;
    }

    /// <summary>
    /// The container is cleared first, then both local lists.
    /// </summary>
    public void ClearDance()
    {
        mContainer.ClearDanceData();
        configs.Clear();
        rhythms.Clear();
    }
}
