/*
 * Animates a sprite's fill from a start value to an end value, then calls a supplied callback.
 * UpdateCalValue sets the start fill at once. Half a second later, through Invoke, Update starts
 * adding m_Speed per frame until the end is reached. SetCalValue instead sets the fill and the
 * marker rotation directly.
 */
using UnityEngine;
using System;

public class ItemCalValue : MonoBehaviour
{
    public GameObject m_CalValue;
    public GameObject m_CalValueEnd;
    public GameObject m_Effect;
    private float beginValue;
    private float endValue;
    public float m_Speed = 0.05f;
    System.Action m_RunEffect;

    System.Action m_Medalopen;

    bool m_isUpCal;

    void Start()
    {

    }

    void Update()
    {


        if (m_isUpCal)
        {
            // A call with no increase finishes at once and only runs the callback.
            if (beginValue >= endValue)
            {
                m_isUpCal = false;
                this.Medalopen();

                return;
            }

            // The fill stops rising at 1 even if endValue is larger. For example, going from 0.2
            // to 0.5 at the default 0.05 step takes about six frames.
            if (m_CalValue.GetComponent<UISprite>().fillAmount < Mathf.Min(endValue, 1f))
            {
                m_CalValue.GetComponent<UISprite>().fillAmount += m_Speed;

            }
            else
            {
                //特效处理
                m_CalValue.GetComponent<UISprite>().fillAmount = endValue;
                m_isUpCal = false;
                // The effect is restarted only when the fill rose and reached a full circle. It is
                // deactivated and reactivated before playing.
                if (beginValue < endValue && endValue >= 1)
                {
                    m_Effect.SetActive(false);
                    m_Effect.SetActive(true);
                    m_Effect.GetComponentInChildren<ParticleSystem>().Play(true);
                }
                this.Medalopen();

            }
        }

    }

    public void Medalopen()
    {
        if (m_Medalopen != null)
        {
            m_Medalopen();
        }
    }

    //外部触发
    public void UpdateCalValue(float bvalue, float evalue, System.Action RunEffect, System.Action MedalOpen)
    {
        m_Effect.SetActive(false);

        Debug.Log("=====================================开始动画" + bvalue + "====" + evalue);
        m_isUpCal = false;
        //从外部出发执行一次动画的一次性
        m_RunEffect = RunEffect;
        m_Medalopen = MedalOpen;
        beginValue = bvalue;
        endValue = evalue;
        //开始赋值
        m_CalValue.GetComponent<UISprite>().fillAmount = beginValue;
        Invoke("BeginAnim", 0.5f);
    }

    public void BeginAnim()
    {
        m_isUpCal = true;
    }

    public void SetCalValue(float value, int Target)
    {
        Target = 0;
        //找卡路里目标;
        for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
        {
            if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
            {
                Target = GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].reachRequire;
                break;
            }
        }

        m_CalValue.GetComponent<UISprite>().fillAmount = value;
        // The marker turns with the fill, so a value of 0.25 gives -90 degrees.
        m_CalValueEnd.transform.localEulerAngles = new Vector3(0, 0, (-value) * 360);
    }

}
