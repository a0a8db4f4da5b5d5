/*
 * Shows a judge effect and destroys it after a delay. Init turns on the normal child for type 0 or
 * the medal child for type 1. PreLoadInit moves the object 2000 units up, turns both children on
 * and the audio objects off, then destroys it the same way. ItemRhythmJudgeEff.Show loads the
 * prefab for a judge result, adds it under parent, and calls Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemJudgeEff : MonoBehaviour
{
    public AudioSource maudio;
    public AudioSource mAudio2;
	public GameObject mNormalEff;
	public GameObject mMedalEff;

    public void Init(float delay, int effType)
    {
        if (mNormalEff != null)
        {
            // Types other than 0 and 1 hide both children.
            mNormalEff.SetActive(effType == 0);
        }
        if (mMedalEff != null)
        {
            mMedalEff.SetActive(effType == 1);
        }

        StartCoroutine(DelayDestroy(delay));
    }
    /// <summary>
    /// 预加载
    /// </summary>
    public void PreLoadInit(float delay)
    {
        transform.localPosition = new Vector3(0, 2000, 0);
        if (mNormalEff != null)
        {
            mNormalEff.SetActive(true);
        }
        if (mMedalEff != null)
        {
            mMedalEff.SetActive(true);
        }

        if (maudio != null)
        {
            maudio.gameObject.SetActive(false);
        }
        if (mAudio2 != null)
        {
            mAudio2.gameObject.SetActive(false);
        }

        StartCoroutine(DelayDestroy(delay));
    }

    IEnumerator DelayDestroy(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
public class ItemRhythmJudgeEff : ItemJudgeEff
{
    public static GameObject Show(ConstGame.GameJudge judge, GameObject parent, float showTime,int effType=1)
    {
        GameObject item = NGUITools.AddChild(parent, GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, ItemName(judge)));
        ItemJudgeEff script = item.GetComponent<ItemJudgeEff>();
        script.Init(showTime,effType);
        return item;
    }

    /// <summary>
    /// Perfect maps to the perfect prefab; OK and every other judge value map to the good prefab.
    /// </summary>
    static string ItemName(ConstGame.GameJudge judge)
    {
        switch (judge)
        {
            case ConstGame.GameJudge.OK:
            default:
                return "ItemRhythmJudgeGood";
            case ConstGame.GameJudge.Perfect:
                return "ItemRhythmJudgePerfect";
        }
    }
}
