/*
 * Animates one player's grade counts and then reveals the score. Five grade labels count up at
 * once, each setting a completion flag. A coroutine polls those flags, and once all are set it
 * scales the score label from 1.5 to 1 and fades it in before running the optional callback.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSingleSettle : MonoBehaviour
{
    [SerializeField]
    List<UILabel> playerGradeList;
    [SerializeField]
    UILabel playerScore;
    List<bool> isGradeFinishList;
    System.Action finishAct;

    public ItemSingleSettle()
    {
        // One completion flag per grade, in the miss, OK, good, great, perfect order used as
        // indices.
        List<bool> list = new List<bool>();
        list.Add(false);
        list.Add(false);
        list.Add(false);
        list.Add(false);
        list.Add(false);
        this.isGradeFinishList = list;
    }

    public void SetGradePanel(DanceStatistics playerData, System.Action finishAct = null)
    {
        PlayGradeTween(0, playerData.m_FrequencyMiss, playerData.m_totalTimes);
        PlayGradeTween(1, playerData.m_FrequencyOK, playerData.m_totalTimes);
        PlayGradeTween(2, playerData.m_FrequencyGood, playerData.m_totalTimes);
        PlayGradeTween(3, playerData.m_FrequencyGreat, playerData.m_totalTimes);
        PlayGradeTween(4, playerData.m_FrequencyPerfect, playerData.m_totalTimes);

        playerScore.alpha = 0f;
        playerScore.text = playerData.m_Score.ToString();
        this.finishAct = finishAct;
        playerScore.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        StartCoroutine(ShowScore());
    }

    /// <summary>
    /// 单项成绩滚动，时长按该项占总次数的比例计算
    /// </summary>
    private void PlayGradeTween(int index, int count, float totalTimes)
    {
        // Duration is the grade's share of all hits times 4 s: 30 of 120 takes 1 s, and a count of
        // 0 takes none.
        Tween tween = DOTween.To(() => 0, (int value) =>
        {
            playerGradeList[index].text = value.ToString();
        }, count, count / totalTimes * 4f).SetTarget(this);
        tween.Play();
        tween.onComplete = () =>
        {
            isGradeFinishList[index] = true;
        };
    }

    private IEnumerator ShowScore()
    {
        // Flags are checked in index order every 0.2 s, so the score waits for the slowest grade.
        for (int i = 0; i < isGradeFinishList.Count; i++)
        {
            while (!isGradeFinishList[i])
            {
                yield return new WaitForSeconds(0.2f);
            }
        }

        playerScore.transform.DOScale(Vector3.one, 0.8f).Play();
        DOTween.ToAlpha(() => new Color(0f, 0f, 0f, 0f), (Color color) =>
        {
            playerScore.color = color;
        }, 1f, 0.8f).SetTarget(this).Play().onComplete = () =>
        {
            if (finishAct != null)
            {
                finishAct();
            }
        };
    }

    void OnDestroy()
    {
        DOTween.Kill(this);
    }
}
