/*
 * Shows one dancer's in-game overlay: name, star rating, a dancing or sleeping face, and judgment
 * and score effects. Init sets the star thresholds, UpdateStar advances the rating as scores
 * arrive, and Update switches the face each frame depending on whether the player tracked for this
 * area is present. ItemDancersInGame only holds a list of these items.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemDancersInGame : MonoBehaviour
{
    public List<ItemPlayerInGame> mPlayers = new List<ItemPlayerInGame>();
}

public class ItemPlayerInGame : MonoBehaviour
{
    [HideInInspector] public int AreaId = -1;

    public GameObject m_Parent;
    public UILabel m_NameLb;
    public ItemStar m_Star;

    private bool isShow = false;
    public GameObject DanceFace;
    public GameObject SleepFace;
    public GameObject Cartoon;

    /// <summary>
    /// Score thresholds by star index; the next star is earned when the score reaches
    /// starScore[CurStar].
    /// </summary>
    private int[] starScore;
    private int curStar;

    private bool isSetHighestStar;

    public int CurStar
    {
        get { return curStar; }
        // Values below the threshold count update the rating. A value at or past it shows the full
        // star count once and leaves curStar at its last value.
        private set
        {
            if (value < starScore.Length)
            {
                curStar = value;
                m_Star.SetHighestStar(curStar);
            }
            else if (!isSetHighestStar)
            {
                isSetHighestStar = true;
                m_Star.SetHighestStar(starScore.Length);
            }
        }
    }

    public void Init(string mName, int mAreaId, Color mClr, int[] starScore)
    {
        m_NameLb.text = mName;
        m_NameLb.effectColor = mClr;
        AreaId = mAreaId;
        this.starScore = starScore;
        // Order matters here: the flag is reset after CurStar is set, so the full-star display can
        // still happen later.
        CurStar = 0;
        isSetHighestStar = false;
    }

    void Update()
    {
        // Area 0 follows the main player and area 1 the sub player, and a non-negative id counts
        // as present. Other areas leave the faces unchanged.
        if (AreaId == 0)
        {
            if (IMIPlayerManager.Instance.GetMainPlayerId() >= 0)
            {
                DanceFace.SetActive(true);
                SleepFace.SetActive(false);
            }
            else
            {
                DanceFace.SetActive(false);
                SleepFace.SetActive(true);
            }
        }
        else if (AreaId == 1)
        {
            if (IMIPlayerManager.Instance.GetSubPlayerId() >= 0)
            {
                DanceFace.SetActive(true);
                SleepFace.SetActive(false);
            }
            else
            {
                DanceFace.SetActive(false);
                SleepFace.SetActive(true);
            }
        }
    }

    //显示判定特效
    public void ShowJudge(GameObject effectGo, int effType)
    {
        // Effects appear only while the item is shown, and score effects only for positive scores.
        if (isShow)
            NGUITools.AddChild(gameObject, effectGo).GetComponent<ItemJudgeEff>().Init(1.5f, effType);
    }

    //显示分数特效
    public void ShowScore(int _score)
    {
        if (isShow && _score > 0)
            ItemScoreEff.Show(_score, 3, gameObject, 1.5f);
    }

    //显示或隐藏
    public void Show(bool _isShow)
    {
        isShow = _isShow;
        m_Parent.SetActive(isShow);
        Cartoon.SetActive(isShow);
    }

    //星级
    public void UpdateStar(int mScore)
    {
        // Advances at most one star per call. Example with thresholds {100, 200, 300}: a score of
        // 150 moves CurStar from 0 to 1. At CurStar 2, a score of 320 asks for 3, which shows all
        // 3 stars.
        if (mScore >= starScore[CurStar])
            CurStar++;
    }
}
