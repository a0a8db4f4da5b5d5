/*
 * Shows a rank-up popup. OpenIt loads the prefab under the UI root, keeps it in a static field,
 * chooses the children or classic layout, and fades the panel in. CloseIt, or a click on the
 * button label, clears IsOpen and destroys the instance.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
public class ItemRankingUp : MonoBehaviour
{
    UIPanel root;
    [SerializeField]
    GameObject classicGo;
    [SerializeField]
    GameObject childrenGo;
    [SerializeField]
    GameObject classicUpNumGo;
    [SerializeField]
    GameObject childrenUpNumGo;
    [SerializeField]
    UILabel upNumClassic;
    [SerializeField]
    UILabel upNumChildren;
    [SerializeField]
    UILabel okBtnLabel;

    public static bool IsOpen;
    /// <summary>
    /// This is the one tracked instance. OpenIt overwrites it, and Close sets it back to null.
    /// </summary>
    static ItemRankingUp item = null;

    Coroutine closeCor;

    public static void OpenIt(string upNumStr)
    {
        item = GameObject.Instantiate(
            GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemRankingUp"),
            Vector3.zero, Quaternion.identity, GameUIRoot.Root.transform).GetComponent<ItemRankingUp>();
        // root must be set before Init, because Init's fade-in writes root.alpha.
        item.root = item.GetComponent<UIPanel>();
        item.Init(upNumStr);
        IsOpen = true;
    }

    void Init(string upNumStr)
    {
        okBtnLabel.text = GlobalGameConfig.Ins.IsXiaoDuChannel ? "点击 继续" : "OK键 继续";
        // The IsOpen check makes a click after closing do nothing.
        okBtnLabel.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            if (IsOpen)
            {
                CloseIt();
            }
        }));

        // The current dance library picks which layout group is shown. An empty or null number
        // hides only that layout's number row.
        if (GameManager.Ins.CurDanceLibrary == DanceLibrary.Children)
        {
            if (string.IsNullOrEmpty(upNumStr))
            {
                childrenUpNumGo.SetActive(false);
            }
            else
            {
                childrenUpNumGo.SetActive(true);
                upNumChildren.text = upNumStr;
            }
            classicGo.SetActive(false);
            childrenGo.SetActive(true);
        }
        else
        {
            if (string.IsNullOrEmpty(upNumStr))
            {
                classicUpNumGo.SetActive(false);
            }
            else
            {
                classicUpNumGo.SetActive(true);
                upNumClassic.text = upNumStr;
            }
          
            classicGo.SetActive(true);
            childrenGo.SetActive(false);
        }
        // Fades the panel's alpha from 0 to 1 over 0.6 s.
        DOTween.To(
           (value) =>
           {
               root.alpha = value;
           },
           0, 1, 0.6f
           ).Play();
    }

    IEnumerator DelayClose()
    {
        yield return new WaitForSeconds(1.0f);
        // After a one-second wait, fades the panel out over 0.6 s, then destroys the static
        // instance if it still exists.
        DOTween.To(
            (value) =>
            {
                root.alpha = value;
            },
            1, 0, 0.6f
            ).Play().onComplete
            += () =>
            {
                if (item != null && item.gameObject)
                {
                    GameObject.Destroy(item.gameObject);
                }
                item = null;
            };
    }

    public static void CloseIt()
    {
        IsOpen = false;
        // Close is called only while an instance is alive, so later CloseIt calls just clear the
        // flag.
        if (item != null && item.gameObject != null)
        {
            item.Close();
        }
    }

    void Close()
    {
        IsOpen = false;
        // Stops any pending delayed close before the object is destroyed and the static field
        // cleared.
        if (closeCor != null)
        {
            StopCoroutine(closeCor);
            closeCor = null;
        }
        GameObject.Destroy(item.gameObject);
        item = null;
    }

}
