/*
 * Animates one grade bar. An integer tween counts from 0 to gradeCount, updating the number and
 * the bar width, and the optional callback runs when it completes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using DG.Tweening.Core;

public class ItemGradeInfo : MonoBehaviour
{
    [SerializeField]
    UIWidget progressValue;
    [SerializeField]
    UILabel score;
    int progressMaxWidth = 270;

    int curValue = -1;

    public void SetGradeInfo(int gradeCount, int scorePointsCount,Action finishAct = null)
    {
        // Duration is gradeCount / scorePointsCount * 4 seconds, so 30 of 120 takes 1 s and a full
        // bar takes 4 s.
        DOTween.To(
            () => 0,
            (value) =>
            {
                // curValue skips the label and width updates when the integer value has not
                // changed.
                if (curValue != value)
                {
                    curValue = value;
                    score.text = value.ToString();
                    // Width maps the count onto 270: 30 of 120 gives 67, because the int cast
                    // drops the .5.
                    progressValue.width = (int)(((float)value / (float)scorePointsCount) * progressMaxWidth);
                }
            },
            gradeCount,
            ((float)gradeCount / (float)scorePointsCount) * 4
            ).SetTarget(this).Play().onComplete +=
            () =>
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
