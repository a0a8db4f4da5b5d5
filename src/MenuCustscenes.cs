/*
 * Shows a transition overlay between menu screens, then runs a caller's action and destroys
 * itself. Create reuses the live instance or instantiates the prefab under the UI root, then Init
 * picks how the end is reached: a timed Invoke, or, when a network check is asked for, Update
 * polling a flag set by the quality callback. MenuShowEnd runs the action once and destroys the
 * object.
 */
using System;
using UnityEngine;

/// <summary>
/// 菜单UI场景切换中间层
/// </summary>
public class MenuCustscenes : MonoBehaviour {
    /// <summary>
    /// Set in Init. After Destroy, Unity's overloaded null check treats it as null, so the next
    /// Create loads a fresh prefab.
    /// </summary>
    private static MenuCustscenes ins;

    private Action m_EndAction;
    private float m_ShowTime = 1f;
    private float m_HideTime = 1f;
    
    //动画
    private TweenAlpha mLTweenAlpha;
    private TweenAlpha mRTweenAlpha;
    private TweenPosition mLTweenPos;
    private TweenPosition mRTweenPos;


    private Vector3 vLSPos = new Vector3(-990f - 550f, 200f, 0f);
    private Vector3 vLCPos = new Vector3(-440f, 200f, 0f);
    private Vector3 vLEPos = new Vector3(305f, 200f, 0f);

    private Vector3 vRSPos = new Vector3(990f, -60f, 0f);
    private Vector3 vRCPos = new Vector3(-200f, -60f, 0f);
    private Vector3 vREPos = new Vector3(-440f - 60, -60f, 0f);

    /// <summary>
    /// 创建显示界面
    /// </summary>
    public static MenuCustscenes Create(Action nextAct, float showTime, bool isCheckNet) {
        MenuCustscenes custscens;
        if (ins == null) {
            // The MenuCustscenes component must sit on the prefab's root object, or GetComponent
            // returns null.
            GameObject go = NGUITools.AddChild(ConstGame.UIRootObj(), GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIPrefab, "MenuCustscenes", "MenuCustscenes"));
            custscens = go.GetComponent<MenuCustscenes>();
        } else {
            custscens = ins;
            ins.gameObject.SetActive(true);
        }
        custscens.Init(nextAct, showTime, isCheckNet);
        return custscens;
    }
    
    void Init(Action nextAct, float showTime, bool isCheckNet=false, float hideTime=0.8f) {
        ins = this;
        // On a reused instance, this stops a timer left from the previous call from firing the new
        // action early.
        CancelInvoke("MenuShowEnd");
        this.m_EndAction = nextAct;
        this.m_ShowTime = showTime;
        // Cleared so a stale result from an earlier check cannot end the new transition on the
        // next frame.
        b_NetKbs = false;
        b_NeedCheckNet = isCheckNet;
        if (b_NeedCheckNet) {
            CheckNetSpd();
        } else {
            Invoke("MenuShowEnd", this.m_ShowTime);
        }
    }

    #region 机房异常问题
    private bool b_NeedCheckNet;
    private bool b_NetKbs = false;

    private void CheckNetSpd() {
        // With local data there is nothing to measure, so the flag is set at once and Update ends
        // the transition on its next frame.
        if (!GameManager.Ins.useLocalData) {
            //先检查网络质量
            EllerixNetTool.Instance.StartCheckNetQuality(OnNetQualityCallback);
            b_NetKbs = false;
        } else {
            b_NetKbs = true;
        }
    }
    /// <summary>
    /// Only records the result; Update performs the ending.
    /// </summary>
    public void OnNetQualityCallback(double kbs) {
        b_NetKbs = true;
        GameManager.Ins.kbps = kbs;
    }
    private void Update() {
        // Both flags are required, and clearing b_NeedCheckNet keeps this from running again.
        if (b_NetKbs && b_NeedCheckNet) {
            MenuShowEnd();
            b_NeedCheckNet = false;
            b_NetKbs = false;
        }
    }
    #endregion

    /// <summary>
    /// Nulling the action makes it run at most once, even if this is reached twice.
    /// </summary>
    void MenuShowEnd() {
        if (m_EndAction != null) {
            m_EndAction();
            m_EndAction = null;
        }
        Hide();
    }

    private void Hide() {
        Destroy(gameObject);
    }
    
    /// <summary>
    /// 展示过程
    /// </summary>
    void ShowIn() {
        mLTweenPos.from = vLSPos;
        mLTweenPos.to = vLCPos;

        mLTweenAlpha.from = 0f;
        mLTweenAlpha.to = 1f;

        mRTweenAlpha.from = 0f;
        mRTweenAlpha.to = 1f;
        mRTweenPos.from = vRSPos;
        mRTweenPos.to = vRCPos;

        mLTweenAlpha.duration = 0.5f;
        mLTweenPos.duration = 0.8f;
        mRTweenAlpha.duration = 0.5f;
        mRTweenPos.duration = 0.8f;

        mRTweenAlpha.onFinished.Clear();
        TweenPlay();
    }

    /// <summary>
    /// 退出过程
    /// </summary>
    /// <param name="EAct">退出结束后的操作</param>
    void ShowOut(Action EAct = null) {
        mLTweenPos.to = vLEPos;
        mLTweenPos.from = vLCPos;

        mLTweenAlpha.to = 0f;
        mLTweenAlpha.from = 1f;

        mRTweenAlpha.to = 0f;
        mRTweenAlpha.from = 1f;
        mRTweenPos.to = vREPos;
        mRTweenPos.from = vRCPos;

        mLTweenAlpha.duration = 0.3f;
        mLTweenPos.duration = 0.4f;
        mRTweenAlpha.duration = 0.3f;
        mRTweenPos.duration = 0.4f;

        // EAct fires when the right fade-out finishes, after 0.3s.
        mRTweenAlpha.onFinished.Clear();
        if (EAct != null) {
            mRTweenAlpha.AddOnFinished(EAct.Invoke);
        }

        TweenPlay();
    }

    private void TweenPlay() {
        // Resetting first makes each run start from the newly assigned from values.
        mLTweenAlpha.ResetToBeginning();
        mLTweenPos.ResetToBeginning();
        mRTweenAlpha.ResetToBeginning();
        mRTweenPos.ResetToBeginning();

        mLTweenPos.PlayForward();
        mLTweenAlpha.PlayForward();
        mRTweenPos.PlayForward();
        mRTweenAlpha.PlayForward();

    }
}
