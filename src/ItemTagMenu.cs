/*
 * Builds a vertical tag menu: one module per main tag, each holding its sub-tag buttons. All
 * buttons are then merged into one indexed list. curSelectIndex tracks the highlighted button;
 * SelectUp and SelectDown move it by one and return the new index, or -1 at either end.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTagMenu:MonoBehaviour {
    public Transform btns;

    private const float tagInterval = 70;
    private int curSelectIndex = 0;

    private List<ItemTagBtn> tagBtnList = new List<ItemTagBtn>();
    private int favTagIndex = -1;

    public void InitMainTag(List<string> mainTagList) {
        if (mainTagList.Count > 0) {
            // Modules stack downward from -70. Each next module sits 70 + interval × sub-tag count
            // lower; interval 60 with 3 sub-tags gives 250. Each main tag must be a key in the
            // current library's sub-tag dictionary.
            Vector3 vec = Vector3.zero - new Vector3(0, tagInterval, 0);
            ItemTagModule module;
            GameObject prefab = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemTagModule", string.Empty);
            Dictionary<string, List<SubTagInfo>> curDict = GameManager.Ins.CurDanceLibrary == DanceLibrary.Children ? GameManager.StaticDataMgr.ChildrenSubTagDict : GameManager.StaticDataMgr.ClassicSubTagDict;
            foreach (string item in mainTagList){
                module = GameObject.Instantiate<GameObject>(prefab, btns).GetComponent<ItemTagModule>();
                module.transform.localPosition = vec;

                float interval = module.GetBtnInterval();
                vec -= new Vector3(0, tagInterval + interval * curDict[item].Count, 0);
                // Buttons are appended in module order, so a button's index counts across all
                // modules.
                tagBtnList.InsertRange(tagBtnList.Count, module.InitBtn(item, curDict));
            }
        }

        // Indices are reassigned over the whole list, including buttons from earlier calls.
        // favTagIndex ends up as the last "favorites" button found.
        for (int i = 0; i < tagBtnList.Count; i++) {
            tagBtnList[i].SetIndex(i);
            if (tagBtnList[i].TagNo.Equals("favorites")) {
                favTagIndex = i;
            }
        }
    }

    public string GetTagNoByIndex(int index) {
        if (index >= 0 && index < tagBtnList.Count) {
            return tagBtnList[index].TagNo;
        }
        return string.Empty;
    }

    /// <summary>
    /// Out-of-range indices are ignored. The old button is unselected before curSelectIndex moves
    /// to the new one.
    /// </summary>
    public void SelectTagBtn(int index, bool isSelectAt = true) {
        if (index>=0&&index<tagBtnList.Count) {
            tagBtnList[curSelectIndex].UnSelect();
            if (isSelectAt) {
                tagBtnList[curSelectIndex = index].SelectAt();
            } else {
                tagBtnList[curSelectIndex = index].Selected();
            }
        }
    }

    public void UnSelectTagBtn(int index) {
        if (index>=0 && index<tagBtnList.Count) {
            tagBtnList[index].UnSelect();
        }
    }

    public void UnSelectAll() {
        foreach (ItemTagBtn item in tagBtnList) {
            item.UnSelect();
        }
    }

    /// <summary>
    /// Returns the world position of the favorites button, or Vector3.zero when there is none.
    /// </summary>
    public Vector3 GetFavTagPos() {
        if (favTagIndex!=-1) {
            return tagBtnList[favTagIndex].transform.position;
        }
        return Vector3.zero;
    }

    public int SelectUp() {
        if (curSelectIndex>0) {
            tagBtnList[curSelectIndex].UnSelect();
            tagBtnList[--curSelectIndex].SelectAt();
            return curSelectIndex;
        }
        return -1;
    }

    public int SelectDown() {
        if (curSelectIndex < tagBtnList.Count-1) {
            tagBtnList[curSelectIndex].UnSelect();
            tagBtnList[++curSelectIndex].SelectAt();
            return curSelectIndex;
        }
        return -1;
    }
}
