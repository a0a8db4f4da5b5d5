/*
 * Result row showing a judgement name and a count that rolls up from 0 to its target over rollTime
 * seconds through a DOTween sequence; Create instantiates it from the ItemJudgeBP UI item asset
 * under a parent.
 */
using UnityEngine;
using DG.Tweening;

public class ItemJudgeBP : BaseT<ItemJudgeBP> {
    public UILabel lbJudge;
    public UISprite spJudge;
    public UILabel lbTimes;
    public UISprite headIcon;
    public UISprite judgeIcon;

    // Speed of nums rolling.
    float rollTime = 1f;

    private float mMax;


    private int curTimes;
    private float curProgress;
    private float tarProgress;

    private int tarTimes;
    private bool bShow;

    private Sequence mTimeSequence;

    public void InitJudge(string judge)
    {
        // Only "Miss" changes the sprites; the other listed names, and any unlisted one, leave
        // judgeIcon and headIcon unchanged.
        switch(judge)
        {
            case "Miss":
                judgeIcon.spriteName = "imi_0001_TxtMiss";
                headIcon.spriteName = "imi_0009_squareOrange";
                break;
            case "ok":
                break;
            case "good":
                break;
            case "great":
                break;
            case "perfect":
                break;
        }
    }
    public void Set(string judgeName, int judgeTimes, float progress)
    {
        lbJudge.text = judgeName;
        lbTimes.text = "" + 0;
        tarTimes = judgeTimes;
        tarProgress = progress;
        curTimes = 0;
        curProgress = 0f;
        bShow = true;

        // Each Set starts a new sequence, and the previous one is not referenced again.
        mTimeSequence = DOTween.Sequence();
        mTimeSequence.SetAutoKill(true);
        AddNum();
    }

    void AddNum()
    {
        int targetNum = 0;
        mTimeSequence.Append(DOTween.To(value =>
        {
            // Tween values are floored, so 2.7 shows as 2, and the final value equals tarTimes.
            double roundValue = System.Math.Floor(value);
            lbTimes.text = roundValue + "";
        }, targetNum, tarTimes, rollTime));
    }

    public static ItemJudgeBP Create(GameObject parent)
    {
        return Create(EAssetType.UIItem, "ItemJudgeBP", parent);
    }
}
