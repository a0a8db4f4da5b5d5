/*
 * Counts the settlement score up from zero, adds stars as the running value passes each configured
 * threshold, and passes calorie values on to the calorie display. SetScoreCalories stores the
 * config that the threshold lookup reads, then starts the count. The count waits a second and
 * tweens for two seconds with a rolling sound. On completion it shows the new-record mark and may
 * open the rank-up popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;

public class ItemScoreCalories : MonoBehaviour
{
    public ItemCalories calories;
    public ItemStar star;
    public UILabel scoreLabel;   //显示分数 
    public UILabel maxScoreLabel;  //最高分

    public GameObject newRecord;    //创造新纪录

    private GlobalStaticConfigCls staticConfig;
    private int curScore = 0;
    private int curStar = 0;

    private int GetStarScore
    {
        get
        {
            // The next star's threshold: no stars yet gives Score_Star1, four gives Score_Star5;
            // other counts log and use the fifth.
            switch (curStar)
            {
                case 0:
                    return staticConfig.Score_Star1;
                case 1:
                    return staticConfig.Score_Star2;
                case 2:
                    return staticConfig.Score_Star3;
                case 3:
                    return staticConfig.Score_Star4;
                case 4:
                    return staticConfig.Score_Star5;
                default:
                    Debug.LogError("ItemScoreCalories_  curStar is wrong : " + curStar);
                    return staticConfig.Score_Star5;
            }
        }
    }

    /// <summary>
    /// 设置分数 和 热量 
    /// </summary>
    public void SetScoreCalories(int curScore, bool isNewRecord, GlobalStaticConfigCls config, int startCal, int todayCal, int maxCal)
    {
        staticConfig = config;
        calories.SetCalories(startCal, todayCal, maxCal);
        maxScoreLabel.text = "满分" + config.ScoreTotal;
        StartCoroutine(SetScore(curScore, isNewRecord));
    }

    AudioTip roll;
    /// <summary>
    /// 分数滚动效果
    /// </summary>
    IEnumerator SetScore(int score, bool isNewRecord)
    {
        scoreLabel.text = "0";
        yield return new WaitForSeconds(1f);

        // A score of 0 starts no tween, so no sound, record mark or rank-up popup appears.
        if (score > 0)
        {
            roll = AudioTip.Open("Audio_Settle_Roll");

            DOTween.To(() => { return 0; }, (int value) =>
            {
                // The setter runs every tween update; it adds at most one star per changed value,
                // so passing two thresholds at once adds the second on a later change.
                if (value != this.curScore)
                {
                    this.curScore = value;
                    scoreLabel.text = this.curScore.ToString();
                    if (curStar < 5 && this.curScore > GetStarScore)
                    {
                        star.SetHighestStar(++curStar);
                    }
                }
            }, score, 2f).SetTarget(this).onComplete = () =>
            {   //创造新记录
                newRecord.SetActive(isNewRecord);
                roll.CloseAudio();
                roll = null;
                if (isNewRecord && !GameManager.Ins.RankUpNumStr.Equals("0"))
                {
                    ItemRankingUp.OpenIt(GameManager.Ins.RankUpNumStr);
                }
            };
        }
    }

    void OnDestroy()
    {
        ItemRankingUp.CloseIt();
        // The count tween is tagged with this component, so the kill stops it if the panel is
        // destroyed mid-roll.
        DOTween.Kill(this);
        if (roll != null)
        {
            roll.CloseAudio();
            roll = null;
        }
    }

}
