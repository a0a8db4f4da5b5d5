/*
 * Shows one floating text tip at a time. ShowTip creates the tip under the UI root on first use
 * and reuses it while it exists. Each show restarts a wait of the given duration followed by a
 * one-second fade. After the fade, the object is destroyed and the static reference is cleared.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 通用浮动提示
/// </summary>
public class ItemCommonTip : MonoBehaviour
{
    [SerializeField]
    Transform tipRoot;
    [SerializeField]
    UILabel tipLabel;
    [SerializeField]
    UIWidget bgWidget;

    static ItemCommonTip tip = null;

    Tweener curTw;
    private Coroutine curCor;
    private UIWidget tipWidget;

    static public void ShowTip(string content, float duration = 1f)
    {
        // 添加节点
        if (tip == null)
            tip = Instantiate<GameObject>(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemCommonTip", string.Empty),
                GameUIRoot.Root.transform).GetComponent<ItemCommonTip>();

        tip.Init(content, duration);
    }

    void Init(string content, float duration)
    {
        tipWidget = tipRoot.GetComponent<UIWidget>();
        tipLabel.text = content;
        // The background is 100 units wider than the text, e.g. 300 for a 200-wide label.
        bgWidget.width = tipLabel.width + 100;

        tipWidget.alpha = 1;

        // 淡出弹窗
        if (curCor != null)
        {
            // A new tip during a pending wait or fade cancels both, so the new text stays fully
            // visible for its whole duration.
            StopCoroutine(curCor);
            curCor = null;
            if (curTw != null && curTw.IsPlaying())
            {
                curTw.Kill();
                curTw = null;
            }
        }

        curCor = StartCoroutine(DelayDestory(duration));
    }


    System.Collections.IEnumerator DelayDestory(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (curTw != null && curTw.IsPlaying())
        {
            curTw.Kill();
        }

        curTw = DOTween.ToAlpha(
            () => new Color(1, 1, 1, 1),
            (Color color) =>
            {
                tipWidget.color = color;
            }, 0f, 1f).Play();
        curTw.onComplete = () =>
        {
            Destroy(gameObject);
            tip = null;
        };
    }


}
