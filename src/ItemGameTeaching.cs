/*
 * Plays a one-shot tutorial overlay and reports back through a callback. OpenIt creates the
 * overlay once under the UI root, or restarts it through Init, and stores the callback. PlayEffect
 * fades in the mask, the tip and the effect images for the current dance library, then runs the
 * callback and closes the overlay. CloseIt cuts this short but still runs the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;

public class ItemGameTeaching : BaseT<ItemGameTeaching>
{
    [SerializeField]
    GameObject childrenRoot;
    [SerializeField]
    GameObject classicRoot;
    [SerializeField]
    List<UITexture> childrenEffectGoList;
    [SerializeField]
    List<UITexture> classicEffectGoList;
    [SerializeField]
    UISprite msk;
    [SerializeField]
    GameObject tip;
    System.Action finishAct;
    Coroutine effectCor;

    /// <summary>
    /// Cleared on every close, so the next OpenIt builds a new overlay.
    /// </summary>
    static ItemGameTeaching teaching = null;

    public static void OpenIt(System.Action finishAction)
    {
        if (teaching == null)
        {
            teaching = ItemGameTeaching.Create(EAssetType.UIItem, "ItemGameTeaching", GameUIRoot.Root.gameObject);
        }
        else
        {
            teaching.Init();
        }
        // Assigned after PlayEffect has started. This works because the coroutine waits a second
        // before it reads finishAct.
        teaching.finishAct = finishAction;
    }

    public override void Init()
    {
        base.Init();
        tip.SetActive(false);
        tip.transform.localPosition = new Vector3(0,-440,0);
        // Stops an earlier run, so a reopened overlay never plays two sequences at once.
        if (effectCor != null)
        {
            StopCoroutine(effectCor);
        }
        effectCor = StartCoroutine(PlayEffect());
    }

    IEnumerator PlayEffect()
    {
        DOTween.ToAlpha(() =>
        {
            return new Color(0, 0, 0, 0);
        },
        color =>
        {
            msk.color = color;
        },
        0.7f, 1f).Play();

        yield return new WaitForSeconds(1f);
        tip.SetActive(true);

        UILabel tipLabel = tip.GetComponent<UILabel>();
        DOTween.ToAlpha(() =>
        {
            return new Color(1, 1, 1, 0);
        },
        color =>
        {
            tipLabel.color = color;
        },
        1f, 0.6f).SetEase(Ease.Linear).Play();

        tip.transform.DOLocalMoveY(-310, 0.6f).SetEase(Ease.OutBack).Play();

        // Each effect image fades in over 0.6 seconds, with 1.2 seconds between starts. With three
        // images, the callback runs after 1 + 3 × 1.2 + 1 = 5.6 seconds.
        if (GameManager.Ins.CurDanceLibrary == DanceLibrary.Children)
        {
            childrenRoot.SetActive(true);
            classicRoot.SetActive(false);

            for (int i = 0; i < childrenEffectGoList.Count; i++)
            {
                DOTween.ToAlpha(() =>
                {
                    return new Color(1, 1, 1, 0);
                },
                (value) =>
                {
                    childrenEffectGoList[i].color = value;
                },
                1, 0.6f).Play();
                yield return new WaitForSeconds(1.2f);
            }
        }
        else
        {
            childrenRoot.SetActive(false);
            classicRoot.SetActive(true);

            for (int i = 0; i < classicEffectGoList.Count; i++)
            {
                DOTween.ToAlpha(() =>
                {
                    return new Color(1, 1, 1, 0);
                },
                (value) =>
                {
                    classicEffectGoList[i].color = value;
                },
                1, 0.6f).Play();
                yield return new WaitForSeconds(1.2f);
            }
        }

        yield return new WaitForSeconds(1f);
        // Cleared after use, so the callback runs once whether the sequence ends here or CloseIt
        // comes first.
        if (finishAct != null)
        {
            finishAct();
            finishAct = null;
        }

        if (teaching != null)
        {
            teaching.Close();
            teaching = null;
        }
    }
                
    public static void CloseIt()
    {
        if (teaching != null)
        {
            // Runs the callback before closing, so a caller waiting on the tutorial continues even
            // when it is cut short.
            teaching.CloseTeaching();
            teaching.Close();
            teaching = null;
        }
    }

    void CloseTeaching()
    {
        if (effectCor != null)
        {
            StopCoroutine(effectCor);
        }
        if (finishAct != null)
        {
            finishAct();
            finishAct = null;
        }
    }
}
