/*
 * Runs a two-player result screen. Each player's five grade bars count up, and then that player's
 * score shrinks and fades in. After both scores finish, the winner's icon fades in and the
 * optional callback fires. Completion flags set by the ItemGradeInfo callbacks gate each ShowScore
 * coroutine. A shared counter makes the winner step run only when the second score fade completes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
public class ItemDoubleSettle : MonoBehaviour
{
    [SerializeField]
    List<ItemGradeInfo> playerGradeList01;
    [SerializeField]
    List<ItemGradeInfo> playerGradeList02;
    [SerializeField]
    UILabel playerScore01;
    [SerializeField]
    UILabel playerScore02;
    [SerializeField]
    UISprite winIcon01;
    [SerializeField]
    UISprite winIcon02;

    /// <summary>
    /// There is one flag per grade bar, in the order Miss, OK, Good, Great, Perfect. SetGradePanel
    /// does not reset them, so on a repeat call the waits pass at once for bars that finished
    /// before.
    /// </summary>
    List<bool> isGradeFinishList01 = new List<bool> { false, false, false, false, false };
    List<bool> isGradeFinishList02 = new List<bool> { false, false, false, false, false };

    Action finishAct;
    bool isLeftPlayerWin;
    /// <summary>
    /// Counts completed score fades. It is reset to 0 on each SetGradePanel call and compared
    /// against 2.
    /// </summary>
    int scoreFadeDoneCount;

    public void SetGradePanel(DanceStatistics playerData01, DanceStatistics playerData02,Action finishAct = null)
    {
        // Both grade lists must hold at least five entries. Each bar's completion callback sets
        // the flag at the same index in its player's list.
        playerGradeList01[0].SetGradeInfo(playerData01.m_FrequencyMiss,playerData01.m_totalTimes, () => { isGradeFinishList01[0] = true; });
        playerGradeList01[1].SetGradeInfo(playerData01.m_FrequencyOK, playerData01.m_totalTimes, () => { isGradeFinishList01[1] = true; });
        playerGradeList01[2].SetGradeInfo(playerData01.m_FrequencyGood, playerData01.m_totalTimes, () => { isGradeFinishList01[2] = true; });
        playerGradeList01[3].SetGradeInfo(playerData01.m_FrequencyGreat, playerData01.m_totalTimes, () => { isGradeFinishList01[3] = true; });
        playerGradeList01[4].SetGradeInfo(playerData01.m_FrequencyPerfect, playerData01.m_totalTimes, () => { isGradeFinishList01[4] = true; });


        playerGradeList02[0].SetGradeInfo(playerData02.m_FrequencyMiss, playerData02.m_totalTimes, () => { isGradeFinishList02[0] = true; });
        playerGradeList02[1].SetGradeInfo(playerData02.m_FrequencyOK, playerData02.m_totalTimes, () => { isGradeFinishList02[1] = true; });
        playerGradeList02[2].SetGradeInfo(playerData02.m_FrequencyGood, playerData02.m_totalTimes, () => { isGradeFinishList02[2] = true; });
        playerGradeList02[3].SetGradeInfo(playerData02.m_FrequencyGreat, playerData02.m_totalTimes, () => { isGradeFinishList02[3] = true; });
        playerGradeList02[4].SetGradeInfo(playerData02.m_FrequencyPerfect, playerData02.m_totalTimes, () => { isGradeFinishList02[4] = true; });

        playerScore01.alpha = 0;
        // A score of 0 shows a fixed text instead of the number.
        playerScore01.text = playerData01.m_Score == 0 ? "未参与" : playerData01.m_Score.ToString();
        // Scores start transparent at 1.5 times their size, so ShowScore can shrink them to 1
        // while they fade in.
        playerScore01.transform.localScale = 1.5f * Vector3.one;
        playerScore02.alpha = 0;
        playerScore02.text = playerData02.m_Score == 0 ? "未参与" : playerData02.m_Score.ToString();
        playerScore02.transform.localScale = 1.5f * Vector3.one;
        // Ties go to the left player: 80 against 80 gives isLeftPlayerWin true.
        isLeftPlayerWin = playerData01.m_Score >= playerData02.m_Score ? true : false;
        this.finishAct = finishAct;
        scoreFadeDoneCount = 0;

        // Both coroutines run at once. ShowWinner and finishAct run once, after both score fades
        // end.
        StartCoroutine(ShowScore(true));
        StartCoroutine(ShowScore(false));
        winIcon01.alpha = 0;
        winIcon02.alpha = 0;
    }

    #region 依次显示分数

    IEnumerator ShowScore(bool isLeftPlayer)
    {
        if (isLeftPlayer)
        {
            // Bars are checked in order, and each unfinished flag is polled every 0.1 s. The score
            // appears only after all five are set, whichever bar finishes last.
            for (int i = 0; i < isGradeFinishList01.Count; i++)
            {
                while (!isGradeFinishList01[i])
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            playerScore01.transform.DOScale(Vector3.one, 0.8f).Play();
            // The getter always returns transparent black. The tween therefore sets the label to
            // black with alpha rising from 0 to 1 over 0.8 s, replacing its previous color.
            DOTween.ToAlpha(
                    () => new Color(0, 0, 0, 0),
                    (color) => { playerScore01.color = color; },
                    1.0f,
                    0.8f
                ).SetTarget(this).Play().onComplete +=
                () =>
                {
                    // The first fade to finish only raises the counter to 1. The second raises it
                    // to 2 and runs ShowWinner and then finishAct.
                    if (++scoreFadeDoneCount < 2) return;
                    ShowWinner();
                    if (finishAct != null)
                    {
                        finishAct();
                    }
                };
        }
        else
        {
            // This branch mirrors the left one, using the second player's flags and label.
            for (int i = 0; i < isGradeFinishList02.Count; i++)
            {
                while (!isGradeFinishList02[i])
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            playerScore02.transform.DOScale(Vector3.one, 0.8f).Play();
            DOTween.ToAlpha(
                    () => new Color(0, 0, 0, 0),
                    (color) => { playerScore02.color = color; },
                    1.0f,
                    0.8f
                ).SetTarget(this).Play().onComplete +=
                () =>
                {
                    if (++scoreFadeDoneCount < 2) return;
                    ShowWinner();
                    if (finishAct != null)
                    {
                        finishAct();
                    }
                };
        }
    }
    #endregion

    /// <summary>
    /// Only the winning side's icon is shown. It is set to white, with alpha tweening from 0 to 1
    /// over 0.8 s.
    /// </summary>
    void ShowWinner()
    {
        if (isLeftPlayerWin)
        {
            DOTween.ToAlpha(
                    () => new Color(1, 1, 1, 0),
                    (color) => { winIcon01.color = color; },
                    1.0f,
                    0.8f).SetTarget(this).Play();
        }
        else
        {
            DOTween.ToAlpha(
                    () => new Color(1, 1, 1, 0),
                    (color) => { winIcon02.color = color; },
                    1.0f,
                    0.8f).SetTarget(this).Play();
        }
    }

    void OnDestroy()
    {
        DOTween.Kill(this);
    }
}
