/*
 * Shows the player identification panel, with one slot per dancer and a background. OpenIt picks
 * the prefab by the configured dancer count, using 1 when no config is given, and stores the
 * config. Init then sets each slot's area and chooses the background.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ItemIdentifyDancer : BaseT<ItemIdentifyDancer>
{
    public List<ItemIdentifyPlayer> m_PlayerItems;
    public ItemBgIdentity m_Bg;
    public UILabel LbTip;

    //猜舞者个数
    public int DancerNum;
    private CommonBgConfig bgConfig;

    public static ItemIdentifyDancer OpenIt(CommonBgConfig bgConfig, GameObject parent)
    {
        var danceCount = "1";
        if (bgConfig != null)
        {
            danceCount = bgConfig.DancerCount;
        }
        ItemIdentifyDancer tip = BaseT<ItemIdentifyDancer>.Create(EAssetType.UIItem, "ItemIdentifyDancer_" + danceCount, parent);
        tip.gameObject.name = "Identify_Dancers";
        tip.bgConfig = bgConfig;
        return tip;
    }

    public void Init(DanceStaticConfig config)
    {
        for (int i = 0; i < m_PlayerItems.Count; i++)
        {
            m_PlayerItems[i].Init(i, ImiConfigs.UserExtractMode.Custom_USER);
            if (GameManager.Ins.IsHandMouseVersion)
            {
                // In the hand mouse version, each slot is raised by 44 units.
                m_PlayerItems[i].transform.localPosition += Vector3.up * 44;
            }
        }

        m_Bg.gameObject.SetActive(true);
        // A given config overrides the background only when its name differs from config.info.
        // Otherwise the stage info and player count are used.
        if (this.bgConfig != null && !config.info.Equals(this.bgConfig.BgName))
        {
            this.m_Bg.Set(this.bgConfig);//特殊的..
        }
        else
        {
            this.m_Bg.Set(config.info, config.playNumberPeople);
        }
        
    }
}
