/*
 * Drives the dance settings panel. It loads the stored quality and speed choices for the current
 * game mode from PlayerPrefs, marks them as chosen and shows the best score. The player moves a
 * hover cursor across both button rows with the left and right keys, or picks a button by
 * clicking. Quality and speed buttons share one cursor index: the quality row comes first and the
 * speed row follows it. A switch button slides the panel in and out with DOTween, and SaveConfigs
 * writes the final choice to GameManager, the media view and PlayerPrefs.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using System;

public class ItemDanceConfig : MonoBehaviour
{
    /// <summary>
    /// Set from the account in InitConfig. For a non-VIP player the third quality button is greyed,
    /// skipped by the arrow keys and never given a collider.
    /// </summary>
    private bool isVip = false;
    public GameObject myScore;
    public UILabel curQualityLabel;
    public UILabel curSpeedLabel;
    public UILabel HighestScore;
    public UIEventTrigger btnSwitch;
    public Transform configPage;
    public Transform bgStrip;
    public List<BtnSelectCom> qualityBtns;
    public List<BtnSelectCom> speedBtns;
    public UIButton backMask;
    public ItemStar star;
    public Transform arrow;
    private Collider backMaskCollider;
    /// <summary>
    /// Tint for buttons the player cannot pick.
    /// </summary>
    private Color gary = new Color(0.3529412f, 0.3529412f, 0.3529412f);

    /// <summary>
    /// True while the panel is open. Only BtnSwitchClick changes it.
    /// </summary>
    public bool CanSetConfig { get; private set; }
    /// <summary>
    /// While true, only speedBtns[1] can be chosen. The other two speed buttons are greyed, get no
    /// collider and are skipped by the arrow keys.
    /// </summary>
    private bool isLockSpeed = true;

    /// <summary>
    /// Fallback indices used when PlayerPrefs has no entry yet. Speed index 1 is the one
    /// SaveConfigs maps to 1x.
    /// </summary>
    const int DefaultQuality = 0;
    const int DefaultSpeed = 1;
    /// <summary>
    /// Chosen index within each row. -1 means no choice, and both SetConfigLabel and SaveConfigs
    /// skip a negative index.
    /// </summary>
    int lastQualityIndex = -1;
    int lastSpeedIndex = -1;
    private Tweener arrowTw;
    private TweenPosition arrowTP;
    private int arDifficulty = 2;
    public int ArDifficulty
    {
        get
        {
            return arDifficulty;
        }
        set
        {
            // Refreshes the score only when the value really changes. GetScore reads the
            // difficulty from InterlockingMgr, not from this field.
            if (arDifficulty != value)
            {
                arDifficulty = value;
                GetScore();
            }
        }
    }
    /// <summary>
    /// Combined cursor index: 0 to qualityBtns.Count-1 is a quality button, and the next
    /// speedBtns.Count values are speed buttons. With three buttons in each row, 4 means
    /// speedBtns[1].
    /// </summary>
    public int curSelectIndex;
    /// <summary>
    /// Set while a slide tween runs, so BtnSwitchClick ignores clicks until OnComplete clears it.
    /// </summary>
    private bool isTransfering;

    void Start()
    {
        InitConfig();

        // Every button gets the same handler. ConfigOnClick decides which button was meant from
        // curSelectIndex, not from the sender.
        for (int i = 0; i < qualityBtns.Count; i++)
        {
            qualityBtns[i].eventTrigger.onClick.Add(new EventDelegate(new EventDelegate.Callback(ConfigOnClick)));
        }
        for (int i = 0; i < speedBtns.Count; i++)
        {
            speedBtns[i].eventTrigger.onClick.Add(new EventDelegate(new EventDelegate.Callback(ConfigOnClick)));
        }
    }

    /// <summary>
    /// 根据GameManager，设置画质速度条
    /// </summary>
    void InitConfig()
    {
        // These key strings must match the ones in SaveConfigs, including the trailing underscore,
        // or saved choices are not found on the next load.
        string qualityKey = null;
        string speedKey = null;

        switch (GameManager.Ins.m_CurMode)
        {
            case GameMode.NormalMode:
                qualityKey = "QualityConfigClassic_";
                speedKey = "SpeedConfigClassic";
                break;
            case GameMode.RhythmMode:
                qualityKey = "QualityConfigAr";
                speedKey = "SpeedConfigAr";
                break;
            default:
                Debug.LogError("DanceConfig init--------  the game mode is wrong: " + GameManager.Ins.m_CurMode);
                break;
        }

        if (qualityKey != null)
        {
            if (PlayerPrefs.HasKey(qualityKey))
            {
                lastQualityIndex = PlayerPrefs.GetInt(qualityKey);
            }
            else
            {
                lastQualityIndex = DefaultQuality;
            }
        }

        if (speedKey != null)
        {
            if (PlayerPrefs.HasKey(speedKey))
            {
                lastSpeedIndex = PlayerPrefs.GetInt(speedKey);
            }
            else
            {
                lastSpeedIndex = DefaultSpeed;
            }
        }

        // The stored values are used directly as list indices, so they must lie within each row.
        qualityBtns[lastQualityIndex].BeChosen(true);
        speedBtns[lastSpeedIndex].BeChosen(true);

        GetScore();
        SetConfigLabel(lastQualityIndex, lastSpeedIndex);

        // curSelectIndex starts at 0, so this removes hover from the first quality button and then
        // hovers it again.
        Select(0);

        backMaskCollider = backMask.transform.GetComponent<Collider>();

        // The arrow keeps bouncing through its TweenPosition until ShowConfigList stops it when
        // the panel opens.
        arrowTP = arrow.GetComponent<TweenPosition>();
        arrowTP.PlayForward();

        // Greying only changes the tint. The lock itself comes from the colliders ShowConfigList
        // enables and from the skips in LeftButton and RightButton.
        if (isLockSpeed)
        {
            speedBtns[0].GetComponent<UISprite>().color = gary;
            speedBtns[2].GetComponent<UISprite>().color = gary;
        }
        else
        {
            speedBtns[0].GetComponent<UISprite>().color = Color.white;
            speedBtns[2].GetComponent<UISprite>().color = Color.white;
        }

        isVip = (GameManager.Ins.AccountMgr.userData.vip == 1);

        if (!isVip)
        {
            qualityBtns[2].GetComponent<UISprite>().color = gary;
        }
        else
        {
            qualityBtns[2].GetComponent<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Normal mode uses the selected dance's maxScore. Rhythm mode uses the stored AR score for the
    /// selected rhythm at the current difficulty. Any other mode shows 0, and the stars shown are
    /// derived from the same score.
    /// </summary>
    void GetScore()
    {
        int score = 0;

        if (GameManager.Ins.m_CurMode == GameMode.NormalMode)
        {
            score = GameManager.m_DanceSelect.maxScore;
        }
        else if (GameManager.Ins.m_CurMode == GameMode.RhythmMode)
        {
            score = GameStaticDataMgr.GetARHighestScore(GameManager.m_RhythmSelect, InterlockingMgr.Ins.curDiff);
        }
        HighestScore.text = score.ToString();
        star.SetHighestStar(GameManager.Ins.GetHighestStar(score));
    }

    /// <summary>
    /// A negative argument leaves that label untouched, which lets ConfigOnClick refresh one row at
    /// a time. Indices 0 to 2 map to the localization keys below.
    /// </summary>
    private void SetConfigLabel(int quality, int speed)
    {
        if (quality >= 0)
        {
            switch (quality)
            {
                case 0:
                    curQualityLabel.text = Localization.Get("Lb_Format_2K");
                    break;
                case 1:
                    curQualityLabel.text = Localization.Get("Lb_Format_4K");
                    break;
                case 2:
                    curQualityLabel.text = Localization.Get("Lb_Format_8K");
                    break;
                default:
                    Debug.LogError("MenuIdentifyPlayer-----  the quality is wrong:" + quality);
                    break;
            }
        }
        if (speed >= 0)
        {
            switch (speed)
            {
                case 0:
                    curSpeedLabel.text = Localization.Get("Lb_Config_Speed_1");
                    break;
                case 1:
                    curSpeedLabel.text = Localization.Get("Lb_Config_Speed_2");
                    break;
                case 2:
                    curSpeedLabel.text = Localization.Get("Lb_Config_Speed_3");
                    break;
                default:
                    Debug.LogError("MenuIdentifyPlayer-----  the speed is wrong:" + speed);
                    break;
            }
        }
    }

    #region 左右翻页，外部调用
    public void BtnSwitchHoverOn()
    {
        // Enlarges the switch by 8% while it is hovered.
        btnSwitch.transform.localScale = Vector3.one * 1.08f;
    }

    public void BtnSwitchHoverOut()
    {
        btnSwitch.transform.localScale = Vector3.one;
    }

    public void BtnSwitchClick()
    {
        if (!isTransfering)
        {
            // Ignored while a slide runs. Otherwise it flips the panel state and enables the back
            // mask collider only while the panel is open, so the mask catches clicks just then.
            CanSetConfig = !CanSetConfig;
            backMaskCollider.enabled = CanSetConfig;
            ShowConfigList(CanSetConfig);
        }
    }

    public void SetSwitchOnClick(EventDelegate eventDelegate)
    {
        btnSwitch.onClick.Add(eventDelegate);
    }

    public void SetBackMaskOnClick(EventDelegate eventDelegate)
    {
        backMask.onClick.Add(eventDelegate);
    }
    #endregion

    /// <summary>
    /// Acts on the hovered index. With three quality buttons, index 4 deselects the old speed
    /// choice, selects speedBtns[1] and updates only the speed label. Choosing the current choice
    /// again, or an index past both rows, does nothing.
    /// </summary>
    public void ConfigOnClick()
    {
        if (curSelectIndex < qualityBtns.Count)
        {
            if (lastQualityIndex != curSelectIndex)
            {
                if (lastQualityIndex >= 0)
                {
                    qualityBtns[lastQualityIndex].BeChosen(false);
                }
                lastQualityIndex = curSelectIndex;
                qualityBtns[lastQualityIndex].BeChosen(true);
                SetConfigLabel(lastQualityIndex, -1);
            }
        }
        else if (curSelectIndex < qualityBtns.Count + speedBtns.Count)
        {
            if (lastSpeedIndex != curSelectIndex - qualityBtns.Count)
            {
                if (lastSpeedIndex >= 0)
                {
                    speedBtns[lastSpeedIndex].BeChosen(false);
                }
                lastSpeedIndex = curSelectIndex - qualityBtns.Count;
                speedBtns[lastSpeedIndex].BeChosen(true);
                SetConfigLabel(-1, lastSpeedIndex);
            }
        }
    }

    /// <summary>
    /// 满足：做标清高清的时候，倍速仍然可以选择
    /// </summary>
    public void SaveConfigs()
    {
        // Speed indices 0, 1 and 2 map to the multipliers 0.75, 1 and 1.5. Any other index is
        // logged and falls back to 1.
        float speed = 1f;
        switch (lastSpeedIndex)
        {
            case 0:
                speed = 0.75f;
                break;
            case 1:
                speed = 1f;
                break;
            case 2:
                speed = 1.5f;
                break;
            default:
                Debug.LogError("DanceConfig------   the lastSpeedIndex is wrong:  " + lastSpeedIndex);
                break;
        }

        string qualityKey = null;
        string speedKey = null;

        switch (GameManager.Ins.m_CurMode)
        {
            case GameMode.NormalMode:
                qualityKey = "QualityConfigClassic_";
                speedKey = "SpeedConfigClassic";
                // The quality index is cast straight to VideoQuality, so the button order must
                // follow that enum's order.
                GameManager.Ins.VideoQualityClassic = (VideoQuality)lastQualityIndex;
                GameManager.Ins.VideoSpeedClassic = speed;
                break;
            case GameMode.RhythmMode:
                qualityKey = "QualityConfigAr";
                speedKey = "SpeedConfigAr";
                GameManager.Ins.VideoQualityAr = (VideoQuality)lastQualityIndex;
                GameManager.Ins.VideoSpeedAr = speed;
                break;
            default:
                Debug.LogError("DanceConfig save--------  the game mode is wrong: " + GameManager.Ins.m_CurMode);
                break;
        }
        // Nothing is stored for an unknown mode, or for a row with no choice (-1).
        if (qualityKey != null)
        {
            if (lastQualityIndex >= 0)
            {
                PlayerPrefs.SetInt(qualityKey, lastQualityIndex);
            }
            if (lastSpeedIndex >= 0)
            {
                PlayerPrefs.SetInt(speedKey, lastSpeedIndex);
            }
        }

        // The speed reaches the media view even when the mode is unknown. PlayerPrefs.Save then
        // writes the keys to disk.
        ImiMediaView.Instance.SetSpeed(speed);
        PlayerPrefs.Save();
    }

    /**<summary>menu版右左按键调用</summary>**/
    public void LeftButton()
    {
        // Plays the failure sound at index 0. In the quality row the cursor steps by one. From
        // index 4 with speed locked, it jumps to 2 for VIP players or to 1 for non-VIP players,
        // skipping the greyed third quality button.
        if (curSelectIndex > 0)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            if (curSelectIndex < qualityBtns.Count)
            {
                Select(curSelectIndex - 1);
            }
            else if (isLockSpeed)
            {
                if (isVip)
                {
                    Select(curSelectIndex - 2);
                }
                else
                {
                    Select(curSelectIndex - 3);
                }
            }
            else
            {
                // With speed unlocked, leaving the first speed button skips the third quality
                // button for non-VIP players. Everywhere else the cursor steps by one.
                if (curSelectIndex == qualityBtns.Count)
                {
                    if (isVip)
                    {
                        Select(curSelectIndex - 1);
                    }
                    else
                    {
                        Select(curSelectIndex - 2);
                    }
                }
                else
                {
                    Select(curSelectIndex - 1);
                }
            }
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }

    public void RightButton()
    {
        // With speed unlocked, the cursor steps right up to the last speed button, jumping from 1
        // to 3 for non-VIP players to skip the greyed third quality button.
        if (!isLockSpeed)
        {
            if (curSelectIndex < qualityBtns.Count + speedBtns.Count - 1)
            {
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                if (curSelectIndex == 1)
                {
                    if (isVip)
                    {
                        Select(curSelectIndex + 1);
                    }
                    else
                    {
                        Select(curSelectIndex + 2);
                    }
                }
                else
                {
                    Select(curSelectIndex + 1);
                }
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            }
        }
        else
        {
            // With speed locked, the cursor can only move out of the quality row: 0 goes to 1, 1
            // goes to 2 (VIP) or 4 (non-VIP), and 2 goes to 4. From the speed row it fails.
            if (curSelectIndex < qualityBtns.Count)
            {
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
                if (curSelectIndex == 1)
                {
                    if (isVip)
                    {
                        Select(curSelectIndex + 1);
                    }
                    else
                    {
                        Select(curSelectIndex + 3);
                    }
                }
                else if (curSelectIndex == 2)
                {
                    Select(curSelectIndex + 2);
                }
                else
                {
                    Select(curSelectIndex + 1);
                }
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            }
        }
    }

    /// <summary>OnlyMenu版、包含手势版调用</summary>
    public void Select(int index)
    {
        // Removes hover from the previous button first. A negative index only does that and keeps
        // curSelectIndex; an index past both rows is stored even though no button lights up.
        if (curSelectIndex >= 0)
        {
            if (curSelectIndex < qualityBtns.Count)
            {
                qualityBtns[curSelectIndex].OnHoverOut();
            }
            else if (curSelectIndex < qualityBtns.Count + speedBtns.Count)
            {
                speedBtns[curSelectIndex - qualityBtns.Count].OnHoverOut();
            }
        }

        if (index >= 0)
        {
            if (index < qualityBtns.Count)
            {
                qualityBtns[index].OnHoverOver();
            }
            else if (index < qualityBtns.Count + speedBtns.Count)
            {
                speedBtns[index - qualityBtns.Count].OnHoverOver();
            }

            curSelectIndex = index;
        }
    }

    /// <summary>
    /// Slides the panel over 0.5 seconds. Colliders are switched on only in OnComplete, so buttons
    /// take clicks once the page has arrived, and on the way out they are switched off after it has
    /// left.
    /// </summary>
    private void ShowConfigList(bool isShow)
    {
        if (isShow)
        {
            // While the panel is open the arrow hint stops at its origin, and the switch turns 180
            // degrees.
            arrowTP.enabled = false;
            arrow.localPosition = Vector3.zero;
            isTransfering = true;
            btnSwitch.transform.localEulerAngles = new Vector3(0, 0, 180);
            bgStrip.DOLocalMoveY(193, 0.5f).SetEase(Ease.OutBack).Play();
            configPage.DOLocalMoveY(170, 0.5f).SetEase(Ease.OutBack).Play().OnComplete(() =>
            {
                isTransfering = false;
                if (isVip)
                {
                    foreach (var item in qualityBtns)
                    {
                        item.SetCollider(true);
                    }
                }
                else
                {
                    // A non-VIP player gets colliders on the first two quality buttons only.
                    for (int i = 0; i < 2; i++)
                    {
                        qualityBtns[i].SetCollider(true);
                    }
                }
                if (!isLockSpeed)
                {
                    foreach (var item in speedBtns)
                    {
                        item.SetCollider(true);
                    }
                }
                else
                {
                    // With speed locked, only the middle speed button becomes clickable.
                    speedBtns[1].SetCollider(true);
                }
            });
        }
        else
        {
            isTransfering = true;
            // Closing slides to y 427 and 540. The switch rotation and the arrow bounce come back
            // only when the tween completes.
            bgStrip.DOLocalMoveY(427, 0.5f).SetEase(Ease.InBack).Play();
            configPage.DOLocalMoveY(540, 0.5f).SetEase(Ease.InBack).Play().OnComplete(() =>
            {
                isTransfering = false;
                foreach (var item in qualityBtns)
                {
                    item.SetCollider(false);
                }
                foreach (var item in speedBtns)
                {
                    item.SetCollider(false);
                }
                btnSwitch.transform.localEulerAngles = Vector3.zero;
                arrowTP.enabled = true;
                arrowTP.ResetToBeginning();
                arrowTP.PlayForward();
            });
        }
    }
}
