/*
 * Fills a results page after a dance. Init resets the money and level widgets, then writes three
 * dance statistics into the first three achievement items; NextPage plays a cutscene transition
 * and then loads the in-menu scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuResultAchievement : BaseUI
{

    public List<ItemAchievement> m_Achievements = new List<ItemAchievement>();
    public ItemLevel m_ILv;
    public ItemMoney m_IMoney;
    public GameObject m_IAchievements;

    private DanceStatistics m_MData;
    private static Action agr;

    public override void Init()
    {
        int index = 0;

        m_IMoney.Set(0);

        m_ILv.Set(0, 2f / 10);

        m_MData= GameManager.DataMgr.GetData(EDataType.MenuDance);
        // With no statistics the page keeps its zeroed money and level, and the achievement items
        // are left untouched.
        if (m_MData == null)
        {
            return;
        }

       
        // The list must hold at least three items, or indexing throws.
        m_Achievements[index].Set(1, m_MData.m_FrequencyPerfect, "达成完美次数");
        index++;
        m_Achievements[index].Set(2, m_MData.m_MaxPerfect, "连续完美次数");
        index++;
        m_Achievements[index].Set(3, m_MData.m_ContinuityAdd, "连续得分次数");
    }

    public override void NextPage()
    {
        MenuCustscenes.Create(() =>
        {
            GameManager.LoadScene(GameManager.SceneID.S_InMenu);
        }, 0.8f, false);
    }
}
