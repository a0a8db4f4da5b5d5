/*
 * Spawns a waiting overlay under the UI root. It steps a highlight across its textures at a fixed
 * interval and calls a callback once the waiting time has passed. Show creates the prefab and
 * calls Init before Unity runs Start, so the start time and callback are set before the coroutine
 * begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuWaitingPage : MonoBehaviour
{
    public float m_WaitingTime = 100;
    public float m_gapTime = 0.5f;
    public List<UITexture> LstTex = new List<UITexture>();

    public Action WaitingAction;
    private float m_StartTime;

    public static MenuWaitingPage Show(float watingTime, Action waitingAct)
    {
        var go  = NGUITools.AddChild(ConstGame.UIRootObj(),
            GameAssetMgr.LoadAsset<GameObject>(EAssetType.Menu,"MenuWaitingPage"));


        var obj = go.GetComponent<MenuWaitingPage>();
        obj.Init(watingTime, waitingAct);

        return go.GetComponent<MenuWaitingPage>();
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitingCoroutine());
    }

    public void Init(float waitingTime, Action endAct)
    {
        m_WaitingTime = waitingTime;
        WaitingAction = endAct;
        m_StartTime = Time.time;
    }

    IEnumerator WaitingCoroutine()
    {
        // With three textures, index runs 0, 1, 2, 0; the current one is white and the others are
        // grey.
        var max = LstTex.Count - 1;
        int index = 0;

        // The time is checked only after each gap wait, so the callback can fire up to one gap
        // after the waiting time.
        while (Time.time - m_StartTime < m_WaitingTime)
        {
            for (int i = 0; i < max + 1; i++)
            {
                if (i == index)
                {
                    LstTex[i].color = Color.white;
                }
                else
                {
                    LstTex[i].color = Color.grey;
                }
            }
            yield return new WaitForSeconds(m_gapTime);
            index++;
            if (index > max)
                index = 0;
        }
        if (WaitingAction != null)
            WaitingAction();
    }

}
