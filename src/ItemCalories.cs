/*
 * Displays a calorie ring. The labels get today's gain and today's total at once. A coroutine then
 * sets the ring fill and thumb angle from startCal/maxCal, waits two seconds, and tweens both
 * toward todayCal/maxCal over three seconds.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
public class ItemCalories : MonoBehaviour
{
    public UISprite calProgress;
    public Transform thumb;
    public UILabel curCalLabel;
    public UILabel todayCalLabel;

    public void SetCalories(int startCal,int todayCal,int maxCal)
    {
        curCalLabel.text = (todayCal - startCal).ToString();
        todayCalLabel.text = todayCal.ToString() + "\n千卡";
        StartCoroutine(ShowCalories(startCal, todayCal,maxCal));
    }

    /// <summary>
    /// The int arguments arrive as floats, so startValue / maxCal divides in floating point. For
    /// example, 300 of 1000 gives a fill of 0.3 and a thumb angle of -108 degrees.
    /// </summary>
    IEnumerator ShowCalories(float startValue,float endValue,int maxCal)
    {
        float startProgress = startValue / maxCal;
        calProgress.fillAmount = startProgress;
        // Past 1.0 the ring is full, and the thumb goes back to zero rotation instead of turning
        // past a full circle.
        if (startProgress > 1.0f)
        {
            thumb.localEulerAngles = Vector3.zero;
        }
        else
        {
            thumb.localEulerAngles = new Vector3(0, 0, -startProgress * 360f);
        }
        yield return new WaitForSeconds(2.0f);
       
        // The tween is tied to this component with SetTarget, so the DOTween.Kill(this) in
        // OnDestroy stops it.
        DOTween.To(
           (value) =>
           {
               calProgress.fillAmount = value;
               if (value > 1.0f)
               {
                   thumb.localEulerAngles = Vector3.zero;
               }
               else
               {
                   thumb.localEulerAngles = new Vector3(0, 0, -value * 360f);
               }
           },
           startValue / maxCal,
           endValue / maxCal,
           3.0f
           ).SetTarget(this);
    }

    void OnDestroy()
    {
        DOTween.Kill(this);
    }
}
