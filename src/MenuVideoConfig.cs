/*
 * Drives a video settings page with a quality pane and a playback speed pane, reached by button
 * clicks or by directional and page keys. Focus moves through five layers: left menu, quality tag
 * (soft or hard), soft list, hard list and speed list. The layer constants index both btnList and
 * curSelectIndexList. The Select* methods only move the cursor highlight and remember positions,
 * while SetQuality and SetSpeed move the chosen mark and may first ask for confirmation. Init
 * reads the feature switches, current quality and stored speed and a coroutine marks them a frame
 * later; ClosePage writes the choices to PlayerPrefs and GameManager and restores the previous
 * awakeLayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuVideoConfig : BaseUI
{
    
    //-----------------------------配置按钮组件引用-----------------------
    [SerializeField]
    private List<ItemBtnList> btnList;
    
    //-----------------------------未解锁画质组件引用-----------------------
    [SerializeField]
    private GameObject tipGo;
    
    //-----------------------------画质组件引用-----------------------
    [SerializeField]
    private GameObject hardQualityGo;
    [SerializeField]
    private GameObject softQualityGo;
    [SerializeField]
    private UILabel tipLabel;
    [SerializeField]
    private GameObject quality02VipGo;
    [SerializeField]
    private GameObject quality03VipGo;
    
    //-----------------------------页面内容引用-----------------------
    [SerializeField]
    private List<GameObject> contentList;
    [SerializeField]
    private ConfigMouseDetecter hardMouseDetecter;
    [SerializeField]
    private ConfigMouseDetecter softMouseDetecter;
    /// <summary>
    /// Filled by position from GameManager.ConfigSpeedLabel when speed config is on, so it must not
    /// hold more labels than that array.
    /// </summary>
    [SerializeField]
    private List<UILabel> speedLabelList;
    
    
    /// <summary>
    /// Layer that receives directional input;
    /// btnList[focusLayer].BtnList[curSelectIndexList[focusLayer]] is the button under the cursor,
    /// and UnSelectCurBtn clears exactly that one.
    /// </summary>
    private int focusLayer = 0; // 目录层
    private const int LeftMenuLayer = 0; // 总的菜单层
    private const int QualityTagLayer = 1; // 画质或者倍速菜单层
    private const int QualitySoftMenuLayer = 2; // 画质菜单层
    private const int QualityHardMenuLayer = 3; // 画质菜单层
    private const int SpeedMenuLayer = 4; // 倍速菜单层
    /// <summary>
    /// Default for the stored speed and the only speed that raises no warning in SetSpeed.
    /// </summary>
    public const int NormalSpeedIndex = 2; // 倍速菜单层的正常速度索引


    /// <summary>
    /// Holds a hard list index (0 to 2) or a soft value of 101 and up, where the soft button index
    /// is the value minus 101; ClosePage casts it to VideoQuality.
    /// </summary>
    private int curQualityIndex = 0; // 当前选择的视频质量
    /// <summary>
    /// Index of the applied speed; it can differ from curSelectIndexList[SpeedMenuLayer], which
    /// follows the cursor.
    /// </summary>
    private int curSpeedIndex = 0; // 当前选择的视频倍速
    private bool isOpenQualityConfig = false;
    private bool isOpenSpeedConfig = false;
    private bool isVip = false;
    private bool ultraQualityPermission = false;
    private bool hdQualityPermission = false;
    /// <summary>
    /// One remembered cursor position per layer, indexed by the layer constants; InitBtnState adds
    /// exactly five entries in layer order.
    /// </summary>
    private List<int> curSelectIndexList = new List<int>();
    
    /// <summary>
    /// The manager's awakeLayer from before this page opened, restored by ClosePage.
    /// </summary>
    private int preLayer;
    
    private MediaDecorderType decorderType;
    /// <summary>
    /// Button counts of the soft and hard lists, used as the modulus when left and right wrap
    /// around.
    /// </summary>
    private int softQualityCount;
    private int hardQualityCount;
    
    
    /// <summary>
    /// Each warning popup is shown at most once per instance; nothing in this class clears these
    /// flags.
    /// </summary>
    private bool hasRemindedQuality;
    private bool hasRemindedSpeed;
    /// <summary>
    /// Set during init when the stored speed is not normal, so the warning is put off until
    /// SelectLeftMenu first shows the speed pane.
    /// </summary>
    private bool needSpeedTip;

    public override void Close()
    {
        // Removes the listener Init added, so a closed page no longer reacts to quality index
        // messages.
        Messenger.RemoveListener<int>(MessageId.UI_ConfigQualityIndex.ToString(), OnQualityIndexChanged);
        base.Close();
    }

    public override void Init()
    {
        Messenger.AddListener<int>(MessageId.UI_ConfigQualityIndex.ToString(), OnQualityIndexChanged);
        
        this.isVip = GameManager.Ins.AccountMgr.userData.vipType != VipType.Level_0;
        
        // Raises the manager's awakeLayer to this page's layer, keeping the old value for
        // ClosePage to restore.
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;

        InitBtnState();
    }

    /// <summary>
    /// Mirrors a quality index received by message onto whichever list the current tag shows;
    /// needRotate is false, so the matching detecter is not asked to SelectItem again.
    /// </summary>
    private void OnQualityIndexChanged(int index)
    {
        if (curSelectIndexList[QualityTagLayer] == 0)
        {
            SelectSoftQualityMenu(index, false);
        }
        else
        {
            SelectHardQualityMenu(index, false);
        }
    }

    void InitBtnState()
    {
        decorderType = GameManager.VideoMgr.CurMediaDecorderType;
        
        // A pane is enabled only when both its switch and its open flag are set.
        this.isOpenQualityConfig = GlobalGameConfig.Ins.Switch_QualityConfig && GlobalGameConfig.Ins.IsOpenQualityConfig;
        this.isOpenSpeedConfig = GlobalGameConfig.Ins.Switch_SpeedConfig && GlobalGameConfig.Ins.IsOpenSpeedConfig;
        Debug.Log("MenuVideoConfig_    quality:" + isOpenQualityConfig + "  speed:" + isOpenSpeedConfig);
        
        if (this.isOpenSpeedConfig)
        {
            for (int i = 0; i < speedLabelList.Count; i++)
            {
                speedLabelList[i].text = GameManager.ConfigSpeedLabel[i];
            }
        }
        else
        {
            // Hides the speed entry of the left menu.
            btnList[LeftMenuLayer].BtnList[1].gameObject.SetActive(false);
        }
        
        if (!this.isOpenQualityConfig)
        {
            // With the quality entry hidden, the speed entry is moved to the local origin to take
            // its place.
            btnList[LeftMenuLayer].BtnList[1].transform.localPosition = Vector3.zero;
            btnList[LeftMenuLayer].BtnList[0].gameObject.SetActive(false);
        }
        
        this.curSelectIndexList.Clear();
        
        // Stored speed is kept per dance id and falls back to NormalSpeedIndex when none is saved.
        int preSpeedIndex = PlayerPrefs.GetInt("SpeedFrontKey_" + GameManager.m_DanceSelect.Id, NormalSpeedIndex);

        // Entries go in layer order: the left menu starts on speed when quality is off, the tag,
        // soft and hard entries come from VideoQualityClassic, and the last is the stored speed.
        this.curSelectIndexList.Add(this.isOpenQualityConfig ? 0 : 1);
        // Values of 101 and above belong to the soft list; for example 102 gives tag 0, soft index
        // 1 and hard index 2, while 1 gives tag 1, soft index 0 and hard index 1.
        this.curSelectIndexList.Add((int) GameManager.Ins.VideoQualityClassic >= 101 ? 0 : 1);
        this.curSelectIndexList.Add((int) GameManager.Ins.VideoQualityClassic >= 101 ? (int) GameManager.Ins.VideoQualityClassic - 101 : 0);
        this.curSelectIndexList.Add((int) GameManager.Ins.VideoQualityClassic >= 101 ? 2 : (int) GameManager.Ins.VideoQualityClassic);
        this.curSelectIndexList.Add(preSpeedIndex);

        this.curQualityIndex = (int) GameManager.Ins.VideoQualityClassic;
        this.curSpeedIndex = this.curSelectIndexList[SpeedMenuLayer];
        softQualityCount = btnList[QualitySoftMenuLayer].BtnList.Count;
        hardQualityCount = btnList[QualityHardMenuLayer].BtnList.Count;
        SelectLeftMenu(curSelectIndexList[LeftMenuLayer]);

        if (isOpenQualityConfig)
        {
            // Only the starting pane gets its cursor state here; with isEnter true the tag is
            // marked chosen, or the speed highlight is removed, without moving focus.
            SelectQualityTag(curSelectIndexList[QualityTagLayer], true);
        }
        else
        {
            SelectSpeedMenu(curSelectIndexList[SpeedMenuLayer], true);
        }


        this.ultraQualityPermission = GameManager.Ins.QualityUltraPermission;
            
        this.hdQualityPermission = GameManager.Ins.QualityHDPermission;

        this.quality02VipGo.SetActive(this.hdQualityPermission);
        this.quality03VipGo.SetActive(this.ultraQualityPermission);
        
        // The applied values are marked a frame later in DelaySetConfig.
        StartCoroutine(DelaySetConfig());
    }

    /// <summary>
    /// Moves the left menu cursor and shows contentList[index], where 0 is the quality pane and 1
    /// the speed pane. With isEnter false the old entry loses its highlight and chosen mark and the
    /// new one is highlighted; with isEnter true the entry is only marked chosen, which keeps it
    /// visible while focus moves into its pane. Passing the current index hides and then reshows
    /// the same pane.
    /// </summary>
    private void SelectLeftMenu(int index, bool isEnter = false)
    {
        btnList[LeftMenuLayer].BtnList[curSelectIndexList[LeftMenuLayer]].Select(false);
        int preIndex = curSelectIndexList[LeftMenuLayer];
        contentList[preIndex].SetActive(false);
        if (!isEnter)
        {
            btnList[LeftMenuLayer].BtnList[curSelectIndexList[LeftMenuLayer]].BeChosen(false);
            btnList[LeftMenuLayer].BtnList[index].Select( true);
            curSelectIndexList[LeftMenuLayer] = index;
        }
        else
        {
            btnList[LeftMenuLayer].BtnList[curSelectIndexList[LeftMenuLayer] = index].BeChosen( true);
        }
        contentList[index].SetActive(true);
        // The warning deferred by SetSpeed's init path fires once, the first time the speed pane
        // is shown.
        if (index == 1 && needSpeedTip)
        {
            needSpeedTip = false;
            MenuPopupBox.OpenItBackClose("[000000FF]切换倍速后，如果出现[-][FF0000FF]引导小人和舞者对应不上[-][000000FF]等问题，请切换回【1.0倍速】[-]", 10, null, null, "确定", "取消", 3070, true);
        }
    }
    
    
    /// <summary>
    /// Activates the speed pane for setup, then resumes on the next frame to mark the applied
    /// quality and speed with isInitSet true, and finally hides whichever pane the left menu did
    /// not select.
    /// </summary>
    private IEnumerator DelaySetConfig()
    {
        contentList[1].SetActive(true);

        yield return null;
        // The hard detecter is turned to the current hard value only when the hard tag is current
        // and the value is not 2.
        if(curSelectIndexList[QualityTagLayer] == 1 && curQualityIndex != 2)
        {
            hardMouseDetecter.SelectItem(curQualityIndex);
        }

        if (this.isOpenQualityConfig)
        {
            // With isInitSet true a due quality warning is shown but does not hold back the
            // change.
            SetQuality(this.curQualityIndex, true);
        }
        if (this.isOpenSpeedConfig)
        {
            SetSpeed(this.curSpeedIndex, true);
        }
        
        // With quality on the left menu starts on entry 0, so the speed pane is hidden; otherwise
        // the quality pane is.
        if (this.isOpenQualityConfig)
        {
            contentList[1].SetActive(false);
        }
        else
        {
            contentList[0].SetActive(false);
        }
    }
    
    
    /// <summary>
    /// Uses the same cursor rules as SelectLeftMenu for the soft/hard tag, then shows the pane for
    /// the new tag and turns hard detection on only for tag 1.
    /// </summary>
    private void SelectQualityTag(int index, bool isEnter = false)
    {
        btnList[QualityTagLayer].BtnList[curSelectIndexList[QualityTagLayer]].Select(false);
        if (!isEnter)
        {
            btnList[QualityTagLayer].BtnList[curSelectIndexList[QualityTagLayer]].BeChosen(false);
            btnList[QualityTagLayer].BtnList[index].Select( true);
            curSelectIndexList[QualityTagLayer] = index;
        }
        else
        {
            btnList[QualityTagLayer].BtnList[curSelectIndexList[QualityTagLayer] = index].BeChosen( true);
        }

        if (index == 0)
        {
            this.hardMouseDetecter.IsDetect = false;
            hardQualityGo.SetActive(false);
            softQualityGo.SetActive(true);
        }
        else
        {
            this.hardMouseDetecter.IsDetect = true;
            hardQualityGo.SetActive(true);
            softQualityGo.SetActive(false);
        }
    }


    /// <summary>
    /// Moves the hard list cursor and stores the index. When needRotate is true it also asks the
    /// hard detecter to select the same item.
    /// </summary>
    private void SelectHardQualityMenu(int index, bool needRotate = true)
    {
        this.btnList[QualityHardMenuLayer].BtnList[curSelectIndexList[QualityHardMenuLayer]].Select(false);
        this.btnList[QualityHardMenuLayer].BtnList[curSelectIndexList[QualityHardMenuLayer] = index].Select(true);

        if (needRotate)
        {
            this.hardMouseDetecter.SelectItem(index);
        }
    }


    /// <summary>
    /// Soft list counterpart of SelectHardQualityMenu.
    /// </summary>
    private void SelectSoftQualityMenu(int index, bool needRotate = true)
    {
        this.btnList[QualitySoftMenuLayer].BtnList[curSelectIndexList[QualitySoftMenuLayer]].Select(false);
        this.btnList[QualitySoftMenuLayer].BtnList[curSelectIndexList[QualitySoftMenuLayer] = index].Select(true);
        if (needRotate)
        {
            this.softMouseDetecter.SelectItem(index);
        }
    }
    
    
    /// <summary>
    /// With isEnter true only the highlight is removed and the stored index stays; otherwise the
    /// new entry is highlighted and stored.
    /// </summary>
    private void SelectSpeedMenu(int index, bool isEnter = false)
    {
        btnList[SpeedMenuLayer].BtnList[curSelectIndexList[SpeedMenuLayer]].Select(false);
        if (!isEnter)
        {
            btnList[SpeedMenuLayer].BtnList[curSelectIndexList[SpeedMenuLayer] = index].Select(true);
        }
    }



    /// <summary>
    /// Applies a quality value, showing a warning the first time it runs while the hard tag is
    /// current. During init the warning is only shown. On a user pick, _SetQuality runs only from
    /// the popup callback, so nothing changes until it is confirmed.
    /// </summary>
    void SetQuality(int index, bool isInitSet = false)
    {
        if (!hasRemindedQuality && curSelectIndexList[QualityTagLayer] == 1)
        {
            hasRemindedQuality = true;
            if (isInitSet)
            {
                MenuPopupBox.OpenItBackClose("[000000FF]切换画质后，如果出现[-][FF0000FF]卡顿、黑屏、闪退[-][000000FF]等视频播放问题，请切换回【通用画质】[-]", 10, null, null, "确定", "取消", 3070, true);
            }
            else
            {
                MenuPopupBox.OpenItBackClose("[000000FF]切换画质后，如果出现[-][FF0000FF]卡顿、黑屏、闪退[-][000000FF]等视频播放问题，请切换回【通用画质】[-]", 11, () =>
                {
                    _SetQuality(index);
                }, null, "确定", "取消", 3070, true);
                return;
            }
        }

        _SetQuality(index);
    }

    /// <summary>
    /// Applies a hard index or a soft value and moves the chosen mark. For the hard tag, index 0
    /// needs ultra permission or VIP and index 1 needs HD permission or VIP; without either, a
    /// notice is shown and nothing changes.
    /// </summary>
    void _SetQuality(int index)
    {
        if (curSelectIndexList[QualityTagLayer] == 1)
        {
            //VideoQualityClassic  0超高清   1高清  2通用画质
            if ((index == 0 && !ultraQualityPermission && !isVip) || (index == 1 && !hdQualityPermission && !isVip))
            {
                MenuPopupBox.OpenItBackClose("抱歉，您还不是会员，该画质需要会员权限才能设置", 10, null, null, "确定", "取消", 3090, false);
                return;
            }
        }
        
        
        // The old mark is cleared by the range of the stored value, not by the current tag, since
        // the previous choice may sit on the other list.
        if (curQualityIndex >= 101)
        {
            btnList[QualitySoftMenuLayer].BtnList[curQualityIndex - 101].BeChosen(false);
        }
        else
        {
            btnList[QualityHardMenuLayer].BtnList[curQualityIndex].BeChosen(false);
        }

        // Soft values carry the 101 offset, so 101 marks soft button 0.
        if (curSelectIndexList[QualityTagLayer] == 0)
        {
            curQualityIndex = index;
            btnList[QualitySoftMenuLayer].BtnList[index - 101].BeChosen(true);
        }
        else
        {
            btnList[QualityHardMenuLayer].BtnList[curQualityIndex = index].BeChosen(true);
        }
    }
    
    
    void SetSpeed(int index, bool isInitSet = false)
    {
        // The first non-normal speed raises a one-time warning. During init it is put off to when
        // the speed pane opens; on a user pick the highlight and the chosen speed move only on
        // confirm.
        if (!hasRemindedSpeed && index != NormalSpeedIndex)
        {
            hasRemindedSpeed = true;
            if (isInitSet)
            {
                needSpeedTip = true;
            }
            else
            {
                MenuPopupBox.OpenItBackClose("[000000FF]切换倍速后，如果出现[-][FF0000FF]引导小人和舞者对应不上[-][000000FF]等问题，请切换回【1.0倍速】[-]", 11, () =>
                {
                    btnList[SpeedMenuLayer].BtnList[curSelectIndexList[SpeedMenuLayer]].Select(false);
                    btnList[SpeedMenuLayer].BtnList[curSelectIndexList[SpeedMenuLayer] = index].Select(true);
                    btnList[SpeedMenuLayer].BtnList[curSpeedIndex].BeChosen(false);
                    btnList[SpeedMenuLayer].BtnList[curSpeedIndex = index].BeChosen(true);
                }, null, "确定", "取消", 3070, true);
                return;
            }
        }
        
        // No warning is due, so the chosen mark moves straight away.
        btnList[SpeedMenuLayer].BtnList[curSpeedIndex].BeChosen(false);
        btnList[SpeedMenuLayer].BtnList[curSpeedIndex = index].BeChosen(true);
    }


    /// <summary>
    /// Callers run this before changing focusLayer, since it clears the highlight on the layer
    /// being left.
    /// </summary>
    void UnSelectCurBtn()
    {
        btnList[focusLayer].BtnList[curSelectIndexList[focusLayer]].Select( false);
    }
        

    /// <summary>
    /// Saves the applied quality globally and the applied speed per dance id. It then converts the
    /// speed index to a multiplier, pushes both to GameManager and MenuReadyPage, restores
    /// awakeLayer and closes the page.
    /// </summary>
    void ClosePage()
    {
        
        PlayerPrefs.SetInt("QualityConfigClassic_", curQualityIndex);
        PlayerPrefs.SetInt("SpeedFrontKey_" + GameManager.m_DanceSelect.Id, curSpeedIndex);
        PlayerPrefs.Save();


        float speed = 1;
        // An index outside ConfigSpeedLevel falls back to a multiplier of 1.
        if (curSpeedIndex < GameManager.ConfigSpeedLevel.Length && curSpeedIndex >= 0)
        {
            speed = GameManager.ConfigSpeedLevel[curSpeedIndex];
        }
        
        GameManager.Ins.VideoQualityClassic = (VideoQuality)curQualityIndex;
        GameManager.Ins.VideoSpeedClassic = speed;
        
        GameManager.UIMgr.Get<MenuReadyPage>().UpdateConfig(GameManager.Ins.VideoQualityClassic, curSpeedIndex);

        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuVideoConfig>(true);
    }
    
    
    //-----------------------------------点击事件----------------------------------------

    public void BtnQualityMenu()
    {
        // Marks the current tag as chosen before the left highlight moves to the quality entry.
        SelectQualityTag(curSelectIndexList[QualityTagLayer], true);
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(0);
        
    }
    
    public void BtnSpeedMenu()
    {
        SelectQualityTag(curSelectIndexList[QualityTagLayer], true);
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(1);
    }
    
    /// <summary>
    /// Click handlers mark the left entry chosen and set the tag or list, but none of them change
    /// focusLayer.
    /// </summary>
    public void BtnHardDecode()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(0, true);
        SelectQualityTag(1);
    }

    
    public void BtnSoftDecode()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(0, true);
        SelectQualityTag(0);
    }

    
    
    /// <summary>
    /// Hard buttons map in reverse: 01 picks hard index 2, 02 picks index 1 and 03 picks index 0.
    /// </summary>
    public void BtnQuality01()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(0, true);
        SelectQualityTag(1, true);
        SelectHardQualityMenu(2);
        SetQuality(2);
    }
    
    public void BtnQuality02()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(0, true);
        SelectQualityTag(1, true);
        SelectHardQualityMenu(1);
        SetQuality(1);
    }

    
    public void BtnQuality03()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(0, true);
        SelectQualityTag(1, true);
        SelectHardQualityMenu(0);
        SetQuality(0);
    }

    
    public void BtnCommonQuality()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(0, true);
        SelectQualityTag(0, true);
        SelectSoftQualityMenu(0, false);
        // Common quality is applied as 101, soft index 0 plus the offset.
        SetQuality(101);
    }

    /// <summary>
    /// Speed buttons 01 to 04 pick speed indices 0 to 3; SetSpeed may hold back the chosen mark for
    /// confirmation.
    /// </summary>
    public void BtnSpeed01()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(1, true);
        SelectSpeedMenu(0);
        SetSpeed(0);
    }
    
    public void BtnSpeed02()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(1, true);
        SelectSpeedMenu(1);
        SetSpeed(1);
    }

    public void BtnSpeed03()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(1, true);
        SelectSpeedMenu(2);
        SetSpeed(2);
    }
    
    
    public void BtnSpeed04()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        SelectLeftMenu(1, true);
        SelectSpeedMenu(3);
        SetSpeed(3);
    }

    
    //-------------------------------------- 按键事件-------------------------------------

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        // Directional input is ignored while canExcute is false.
        if (!canExcute)
        {
            return;
        }
       
        switch (focusLayer)
        {
            case LeftMenuLayer:
                // Moving between left entries is allowed only when both panes are enabled;
                // otherwise the failure sound plays.
                if (isOpenSpeedConfig && isOpenQualityConfig)
                {
                    if (curSelectIndexList[focusLayer] > 0)
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                        SelectLeftMenu(curSelectIndexList[focusLayer] - 1);
                    }
                    else
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                    }
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                }
                break;
            case QualityTagLayer:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                break;
            case QualitySoftMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                // The list highlight is cleared first, then focus returns to the tag layer.
                UnSelectCurBtn();
                SelectQualityTag(curSelectIndexList[focusLayer = QualityTagLayer]);
                break;
            case QualityHardMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                UnSelectCurBtn();
                SelectQualityTag(curSelectIndexList[focusLayer = QualityTagLayer]);
                break;
            case SpeedMenuLayer:
                if (curSelectIndexList[focusLayer] > 0)
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                    SelectSpeedMenu(curSelectIndexList[focusLayer] - 1);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                }

                break;
        }
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute)
        {
            return;
        }
        switch (focusLayer)
        {
            case LeftMenuLayer:
                if (isOpenSpeedConfig && isOpenQualityConfig)
                {
                    if (curSelectIndexList[focusLayer] < btnList[focusLayer].BtnList.Count - 1)
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                        SelectLeftMenu(curSelectIndexList[focusLayer] + 1);
                    }
                    else
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                    }
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                }
                break;
            case QualityTagLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                // The tag is marked chosen before focus drops into the list it names, and that
                // list's detecter is turned to the remembered item.
                SelectQualityTag(curSelectIndexList[focusLayer], true);
                if (curSelectIndexList[focusLayer] == 0)
                {
                    SelectSoftQualityMenu(curSelectIndexList[focusLayer = QualitySoftMenuLayer], true);
                }
                else
                {
                    SelectHardQualityMenu(curSelectIndexList[focusLayer = QualityHardMenuLayer], true);
                }
                break;
            case QualitySoftMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                break;
            case QualityHardMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                break;
            case SpeedMenuLayer:
                if (curSelectIndexList[focusLayer] < btnList[focusLayer].BtnList.Count - 1)
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                    SelectSpeedMenu(curSelectIndexList[focusLayer] + 1);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                }
                break;
        }
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute)
        {
            return;
        }
        switch (focusLayer)
        {
            case LeftMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                break;
            case QualityTagLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                if (curSelectIndexList[focusLayer] > 0)
                {
                    SelectQualityTag(curSelectIndexList[focusLayer] - 1);
                }
                else
                {
                    SelectQualityTag(curSelectIndexList[focusLayer], true);
                    SelectLeftMenu(curSelectIndexList[focusLayer = LeftMenuLayer]);
                }
                break;
            case QualitySoftMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                // Left steps forward with wraparound: with three items, index 2 goes to 0.
                SelectSoftQualityMenu((curSelectIndexList[focusLayer] + 1) % softQualityCount);
                break;
            case QualityHardMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                SelectHardQualityMenu((curSelectIndexList[focusLayer] + 1) % hardQualityCount);
                break;
            case SpeedMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                UnSelectCurBtn();
                SelectLeftMenu(curSelectIndexList[focusLayer = LeftMenuLayer]);
                break;
        }
    }
    
    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute)
        {
            return;
        }
        switch (focusLayer)
        {
            case LeftMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                // The left entry is marked chosen, then focus moves into its layer: entry 0 leads
                // to the quality tag, entry 1 to the speed list.
                SelectLeftMenu(curSelectIndexList[focusLayer], true);
                switch(curSelectIndexList[focusLayer])
                {
                    case 0:
                        SelectQualityTag(curSelectIndexList[focusLayer = QualityTagLayer]);
                        break;
                    case 1:
                        SelectSpeedMenu(curSelectIndexList[focusLayer = SpeedMenuLayer]);
                        break;
                }
                break;
            case QualityTagLayer:
                if (curSelectIndexList[focusLayer] < btnList[focusLayer].BtnList.Count - 1)
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                    SelectQualityTag(curSelectIndexList[focusLayer] + 1);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                }
                break;
            case QualitySoftMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                // Right steps back with wraparound by adding the count before subtracting one:
                // with three items, index 0 gives (0 + 3 - 1) % 3 = 2.
                SelectSoftQualityMenu((curSelectIndexList[focusLayer] + softQualityCount - 1) % softQualityCount);
                break;
            case QualityHardMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                SelectHardQualityMenu((curSelectIndexList[focusLayer] + hardQualityCount - 1) % hardQualityCount);
                break;
            case SpeedMenuLayer:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
                break;
        }
    }
    
    public override void PrePage()
    {
        // Back climbs one layer; from the left menu it saves and closes the page.
        base.PrePage();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        switch (focusLayer)
        {
            case LeftMenuLayer:
                ClosePage();
                break;
            case QualityTagLayer:
                SelectQualityTag(curSelectIndexList[focusLayer], true);
                SelectLeftMenu(curSelectIndexList[focusLayer = LeftMenuLayer]);
                break;
            case QualitySoftMenuLayer:
                UnSelectCurBtn();
                SelectQualityTag(curSelectIndexList[focusLayer = QualityTagLayer]);
                break;
            case QualityHardMenuLayer:
                UnSelectCurBtn();
                SelectQualityTag(curSelectIndexList[focusLayer = QualityTagLayer]);
                break;
            case SpeedMenuLayer:
                UnSelectCurBtn();
                SelectLeftMenu(curSelectIndexList[focusLayer = LeftMenuLayer]);
                break;
        }
    }
    
    public override void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        // Confirm enters the next layer as right does on the outer layers; on a list it applies
        // the item under the cursor, adding 101 for the soft list.
        switch (focusLayer)
        {
            case LeftMenuLayer:
                SelectLeftMenu(curSelectIndexList[focusLayer], true);
                switch(curSelectIndexList[focusLayer])
                {
                    case 0:
                        SelectQualityTag(curSelectIndexList[focusLayer = QualityTagLayer]);
                        break;
                    case 1:
                        SelectSpeedMenu(curSelectIndexList[focusLayer = SpeedMenuLayer]);
                        break;
                }
                break;
            case QualityTagLayer:
                SelectQualityTag(curSelectIndexList[focusLayer], true);
                if (curSelectIndexList[focusLayer] == 0)
                {
                    SelectSoftQualityMenu(curSelectIndexList[focusLayer = QualitySoftMenuLayer], true);
                }
                else
                {
                    SelectHardQualityMenu(curSelectIndexList[focusLayer = QualityHardMenuLayer], true);
                }
                break;
            case QualitySoftMenuLayer:
                SetQuality(curSelectIndexList[QualitySoftMenuLayer] + 101);
                break;
            case QualityHardMenuLayer:
                SetQuality(curSelectIndexList[QualityHardMenuLayer]);
                break;
            case SpeedMenuLayer:
                SetSpeed(curSelectIndexList[SpeedMenuLayer]);
                break;
        }
    }
    
}
