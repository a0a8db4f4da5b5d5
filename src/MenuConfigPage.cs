/*
 * Lets the player pick a video quality and a playback speed with directional keys. btnsList holds
 * two columns: column 0 is quality and column 1 is speed. columnIndex and rowIndex track the
 * highlighted button, while curSelectIndexList keeps the committed choice for each column. Arrow
 * events move the highlight through SelectBtn, and NextPage commits it through BeChosenBtn after a
 * membership check. PrePage saves the committed values to PlayerPrefs and GameManager, updates
 * MenuReadyPage and closes. Init must run first, because it saves the previous awake layer and
 * fills curSelectIndexList, which the other methods index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuConfigPage : BaseUI
{
    /// <summary>
    /// Awake layer that was in effect before Init raised it to this page's layer; PrePage puts it
    /// back.
    /// </summary>
    private int preLayer;

    public List<ItemBtnList> btnsList;
    /// <summary>
    /// 提示框状态
    /// </summary>
    public GameObject selectTipGo;

    public GameObject qualityGo;
    public GameObject speedGo;
    public UILabel selectTipLabel;
    public List<UILabel> speedLabelList;

    public GameObject qualityMsk;
    public GameObject speedMsk;
    /// <summary>
    /// 需要禁止点击的画质设置选项
    /// </summary>
    public List<Collider> qualityBanColList;
    /// <summary>
    /// 需要禁止点击的速度设置选项
    /// </summary>
    public List<Collider> speedBanColList;
    /// <summary>
    /// 超清画质文本
    /// </summary>
    public UILabel ultraQualityLabel;
    /// <summary>
    /// 高清画质文本
    /// </summary>
    public UILabel hdQualityLabel;
    /// <summary>
    /// 各列已选中的序号
    /// </summary>
    private List<int> curSelectIndexList = new List<int>();

    /// <summary>
    /// Row of the highlighted button within column columnIndex. Both indices start at 0, so the
    /// first SelectBtn clears the highlight on button 0 of column 0.
    /// </summary>
    private int rowIndex;

    private int columnIndex;

    /// <summary>
    /// Read in InitBtnState; it decides which quality indices show a warning tip.
    /// </summary>
    private MediaDecorderType decorderType;

    private bool isVip;

    /// <summary>
    /// 默认设置画质
    /// </summary>
    public const int CommonQualityIndex = 3;
    /// <summary>
    /// 正常播速
    /// </summary>
    public const int NormalSpeedIndex = 2;
    /// <summary>
    /// 超清画质权限
    /// </summary>
    bool ultraQualityPermission;
    /// <summary>
    /// 高清画质权限
    /// </summary>
    bool hdQualityPermission;

    //播速＋画质设置开关
    private bool isOpenQualityConfig = true;
    private bool isOpenSpeedConfig = true;

    public override void Init()
    {
        base.Init();
        // Any VIP type other than Level_0 counts as a member, and members pass the quality checks
        // whatever the permission flags say.
        isVip = !(GameManager.Ins.AccountMgr.userData.vipType == VipType.Level_0);
        this.layer = 2;
        // Saved so that PrePage can restore it after this page closes.
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;

        InitBtnState();


    }

    private void InitBtnState()
    {
       
        decorderType = GameManager.VideoMgr.CurMediaDecorderType;
        for (int i = 0; i < speedLabelList.Count; i++)
        {
            // Assumes GameManager.ConfigSpeedLabel has at least as many entries as speedLabelList.
            speedLabelList[i].text =string.Format("播速{0}", GameManager.ConfigSpeedLabel[i]);
        }

        curSelectIndexList.Clear();
        // Speed is remembered per dance id and defaults to 2 (NormalSpeedIndex); PrePage writes
        // the same key.
        int SpeedFront = PlayerPrefs.GetInt("SpeedFrontKey_"+ GameManager.m_DanceSelect.Id, 2);

        // Order matters: entry 0 is quality and entry 1 is speed, matching the column indices of
        // btnsList.
        curSelectIndexList.Add((int)GameManager.Ins.VideoQualityClassic);
        curSelectIndexList.Add(SpeedFront);

        // Runs while isOpenQualityConfig still holds its default of true, so the quality tip is
        // evaluated here even if the config later turns quality off.
        SelectBtn(0, curSelectIndexList[0]);
        // BeChosenBtn unmarks the button at the stored index before marking the new one. Here both
        // are the same button, so afterwards only the stored choice is marked.
        BeChosenBtn(0, curSelectIndexList[0]);
        BeChosenBtn(1, curSelectIndexList[1]);

        isOpenQualityConfig = GlobalGameConfig.Ins.IsOpenQualityConfig;
        isOpenSpeedConfig = GlobalGameConfig.Ins.IsOpenSpeedConfig;

        if (!isOpenSpeedConfig)
        {
            //只展示画质配置
            qualityGo.transform.localPosition = Vector3.zero;
            SelectBtn(0, curSelectIndexList[0]);
        }

        if (!isOpenQualityConfig)
        {
            //只展示播速配置
            speedGo.transform.localPosition = Vector3.zero;
            // With quality hidden, the highlight moves to the speed column. SelectBtn now sees the
            // flag off and hides the tip.
            SelectBtn(1, curSelectIndexList[1]);
        }

        qualityGo.SetActive(isOpenQualityConfig);
        speedGo.SetActive(isOpenSpeedConfig);

        // A quality label gets the VIP suffix only when the matching permission is missing;
        // BtnConfig and NextPage check the same flags.
        ultraQualityPermission = GameManager.Ins.QualityUltraPermission;
        hdQualityPermission = GameManager.Ins.QualityHDPermission;
        ultraQualityLabel.text =  ultraQualityPermission ?  "超清画质" : "超清画质(VIP)";
        hdQualityLabel.text =  hdQualityPermission ?  "高清画质" : "高清画质(VIP)";


    }

    /// <summary>
    /// Commits index as the chosen button of column btnlayer: unmarks the previous choice, marks
    /// the new one and records it. Example: if column 1 has choice 2, BeChosenBtn(1, 3) unmarks 2,
    /// marks 3 and stores 3.
    /// </summary>
    private void BeChosenBtn(int btnlayer ,int index)
    {
        btnsList[btnlayer].BtnList[curSelectIndexList[btnlayer]].BeChosen(false);
        btnsList[btnlayer].BtnList[index].BeChosen(true);
        curSelectIndexList[btnlayer] = index;
    }

    /// <summary>
    /// Moves only the highlight, not the committed choice, then refreshes the tip. The tip follows
    /// a quality index: the highlighted one in column 0, otherwise the committed quality.
    /// </summary>
    private void SelectBtn(int btnlayer ,int index)
    {
        btnsList[columnIndex].BtnList[rowIndex].Select(false);
        btnsList[btnlayer].BtnList[index].Select(true);
        columnIndex = btnlayer;
        rowIndex = index;

        // Without a quality column there is nothing to warn about, so the tip is hidden.
        if (!isOpenQualityConfig)
        {
            ShowSelectTip(false);
            return;
        }

        if (btnlayer == 0)
        {
            ShowSelectTipByIndex(index);
        }
        else
        {
            ShowSelectTipByIndex(curSelectIndexList[0]);
        }
       
    }

    private void ShowSelectTipByIndex(int index)
    {
        // On decoders that support H.265 only CommonQualityIndex gets a tip. On other decoders every index
        // except CommonQualityIndex gets a stutter warning.
        if (decorderType == MediaDecorderType.H265Support)
        {
            ShowSelectTip(index == CommonQualityIndex, "如果您的视频播放流程无卡顿，无需勾选[FFFF00FF]通用画质[-]！");
        }
        else
        {
            if (index != CommonQualityIndex)
            {
                string des = null;
                // Indices 0, 1 and 2 map to localized format names inserted into the warning text.
                switch (index)
                {
                    case 2:
                        des = Localization.Get("Lb_Format_2K");
                        break;

                    case 1:
                        des = Localization.Get("Lb_Format_6K");
                        break;

                    case 0:
                        des = Localization.Get("Lb_Format_8K");
                        break;
                }
                ShowSelectTip(true, string.Format("您的设备播放[FFFF00FF]{0}将造成卡顿[-]，请慎重勾选！", des));
            }
            else
            {
                ShowSelectTip(false);
            }
        }
    }

    /// <summary>
    /// Hiding leaves the label text unchanged; content is applied only when the tip is shown.
    /// </summary>
    private void ShowSelectTip(bool state ,string content=null)
    {
        if (state)
        {
            selectTipLabel.text = content;
        }      
        selectTipGo.SetActive(state);
    }

    /// <summary>
    /// Handles a click on btn. It finds the first column whose list contains btn and, if allowed,
    /// highlights and commits it in one step. A button found in no column does nothing.
    /// </summary>
    public void BtnConfig(ItemBtnAttr btn)
    {
        int lastBtnlayer = 0;
        int lastIndex = 0; 
        for (int i = 0 ; i < btnsList.Count ; i++)
        {          
            lastIndex  =  btnsList[i].BtnList.IndexOf(btn);

            if (lastIndex != -1)
            {
                //验证会员
                if (i == 0 && lastIndex == 0)
                {
                    if (!isVip && !ultraQualityPermission)
                    {
                        ShowSelectTip(true, "您当前不是会员");
                        AudioTip.Open(AudioTip.Audio_Medal_Failed, 2);
                        return;
                    }
                }

                if (i == 0 && lastIndex == 1)
                {
                    if (!isVip && !hdQualityPermission)
                    {
                        ShowSelectTip(true, "您当前不是会员");
                        AudioTip.Open(AudioTip.Audio_Medal_Failed, 2);
                        return;
                    }
                }

                lastBtnlayer = i;
                SelectBtn(lastBtnlayer, lastIndex);
                BeChosenBtn(lastBtnlayer, lastIndex);
                return;
            }
           
        }
    }

    public override void NextPage()
    {

        // Applies the same gate as BtnConfig to the highlighted button. On success the highlight
        // becomes the committed choice of its column.
        if (columnIndex == 0 && rowIndex == 0)
        {
            if (!isVip && !ultraQualityPermission)
            {
                ShowSelectTip(true, "您当前不是会员");
                AudioTip.Open(AudioTip.Audio_Medal_Failed, 2);
                return;
            }
        }

        if (columnIndex == 0 && rowIndex == 1)
        {
            if (!isVip && !hdQualityPermission)
            {
                ShowSelectTip(true, "您当前不是会员");
                AudioTip.Open(AudioTip.Audio_Medal_Failed, 2);
                return;
            }
        }

        BeChosenBtn(columnIndex, rowIndex);
        AudioTip.Open(AudioTip.Audio_Medal_Normal, 2);
    }

    public override void PrePage()
    {
        // Quality is saved under one key shared by all dances; speed is saved under the per-dance
        // key that InitBtnState reads back.
        PlayerPrefs.SetInt("QualityConfigClassic_", curSelectIndexList[0]);

        PlayerPrefs.SetInt("SpeedFrontKey_" + GameManager.m_DanceSelect.Id, curSelectIndexList[1]);

        PlayerPrefs.Save();
        // The speed index becomes a multiplier through ConfigSpeedLevel, and an index outside that
        // array falls back to 1. Example: committed index 2 yields ConfigSpeedLevel[2].
        float speedFloat = 1;
        if (curSelectIndexList[1] < GameManager.ConfigSpeedLevel.Length && curSelectIndexList[1] >= 0)
        {
            speedFloat = GameManager.ConfigSpeedLevel[curSelectIndexList[1]];
        }

        GameManager.Ins.VideoQualityClassic = (VideoQuality)curSelectIndexList[0];
        GameManager.Ins.VideoSpeedClassic = speedFloat;
        GameManager.UIMgr.Get<MenuReadyPage>().UpdateConfig(GameManager.Ins.VideoQualityClassic, curSelectIndexList[1]);
        // The awake layer is restored before the page is closed.
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuConfigPage>(true);
    }

    /// <summary>
    /// Moves the highlight one row down within the current column. The failure sound plays when
    /// that column is hidden or already at its last row. Example: with 4 buttons, rowIndex 3 is not
    /// below Count - 1 = 3, so the move fails.
    /// </summary>
    protected override void Ins_DownBtnEvent(object sender, System.EventArgs e)
    {
        if (columnIndex == 0)
        {
            if (!isOpenQualityConfig)
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                return;
            }
            if (rowIndex < btnsList[columnIndex].BtnList.Count - 1)
            {
                SelectBtn(columnIndex, rowIndex + 1);
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            }
        }
        else
        {
            if (!isOpenSpeedConfig)
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                return;
            }
            if (rowIndex < btnsList[columnIndex].BtnList.Count - 1)
            {
                SelectBtn(columnIndex, rowIndex + 1);
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            }
        }
    }

    protected override void Ins_LeftBtnEvent(object sender, System.EventArgs e)
    {
        // Switching columns is allowed only when both columns are shown. Moving left from speed
        // highlights the committed quality, not the row at the same height.
        if (!isOpenQualityConfig || !isOpenSpeedConfig)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            return;
        }
        if (columnIndex == 1)
        {
            if (!isOpenQualityConfig)
            {
                SelectBtn(0, CommonQualityIndex);
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            }
            else
            {
                SelectBtn(columnIndex-1, curSelectIndexList[columnIndex-1]);
            }

            
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }

    protected override void Ins_RightBtnEvent(object sender, System.EventArgs e)
    {
        // Moving right from quality lands on the committed speed index.
        if (!isOpenQualityConfig || !isOpenSpeedConfig)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            return;
        }
        if (columnIndex == 0)
        {
            if (!isOpenSpeedConfig)
            {
                SelectBtn(1, NormalSpeedIndex);
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            }
            else
            {
                SelectBtn(columnIndex + 1, curSelectIndexList[columnIndex + 1]);
            }
            
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }

    /// <summary>
    /// Mirrors the down handler: moves up one row, and fails when the column is hidden or rowIndex
    /// is already 0.
    /// </summary>
    protected override void Ins_UpBtnEvent(object sender, System.EventArgs e)
    {
        if (columnIndex == 0)
        {
            if (!isOpenQualityConfig)
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                return;
            }
            if (rowIndex > 0)
            {
                SelectBtn(columnIndex, rowIndex - 1);
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            }
        }
        else
        {
            if (!isOpenSpeedConfig)
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                return;
            }
            if (rowIndex > 0)
            {
                SelectBtn(columnIndex, rowIndex - 1);
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            }
        }
    }
    
}
