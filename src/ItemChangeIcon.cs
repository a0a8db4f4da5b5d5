/*
 * After ShowChange, rotates texturesRes across the textures slots every intervalTime seconds while
 * the GameObject stays active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemChangeIcon : MonoBehaviour {

    [SerializeField]
    private List<UITexture> textures;
    [SerializeField]
    private List<Texture> texturesRes;

    private float curTime = 0f;
    [SerializeField]
    private float intervalTime = 0.2f;
    private int curIndex = 0;

    public void ShowChange()
    {
        StartCoroutine(StartChange());
    }

    IEnumerator StartChange()
    {
        while (this.gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(intervalTime);

            if (textures.Count > 0)
            {
                // Slot i gets texturesRes[(i - 1 - curIndex) mod count], and adding count keeps
                // the sum non-negative; with 3 slots and curIndex 0, slots 0, 1 and 2 get 2, 0 and
                // 1. texturesRes needs at least as many entries as textures.
                for (int i = textures.Count - 1; i >= 0; i--)
                {
                    //计算 index
                    textures[i].mainTexture = texturesRes[((i - 1) + textures.Count - curIndex % textures.Count) % textures.Count];
                }
            }
            curIndex++;
        }
    }
}
