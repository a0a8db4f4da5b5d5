/*
 * Builds one main-tag group of the tag menu: InitBtn sets the title, clones the hidden template
 * once per sub tag, stacks the clones downward and returns them top to bottom.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 标签菜单里的一个主标签分组：标题加上它的子标签按钮（从上往下排列）
/// </summary>
public class ItemTagModule : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Title;            //主标签名
    [SerializeField]
    private ItemTagBtn m_BtnTemplate;   //子标签按钮模板（隐藏）
    [SerializeField]
    private float m_BtnInterval = 60;   //子标签按钮间距

    /// <summary>
    /// 子标签按钮间距
    /// </summary>
    public float GetBtnInterval()
    {
        return m_BtnInterval;
    }

    /// <summary>
    /// 按主标签创建它的子标签按钮，按从上到下的顺序返回
    /// </summary>
    public List<ItemTagBtn> InitBtn(string mainTag, Dictionary<string, List<SubTagInfo>> subTagDict)
    {
        m_Title.text = mainTag;
        m_BtnTemplate.gameObject.SetActive(false);
        List<ItemTagBtn> btns = new List<ItemTagBtn>();
        // The dictionary indexer throws KeyNotFoundException when mainTag has no entry.
        List<SubTagInfo> subTags = subTagDict[mainTag];
        for (int i = 0; i < subTags.Count; i++)
        {
            ItemTagBtn btn = Instantiate(m_BtnTemplate, transform);
            btn.gameObject.SetActive(true);
            // Buttons start one interval below the title: with the default 60, index 0 sits at y
            // -60 and index 1 at -120.
            btn.transform.localPosition = new Vector3(0, -(i + 1) * m_BtnInterval, 0);
            btn.InitBtnInfo(subTags[i]);
            btns.Add(btn);
        }
        return btns;
    }
}
