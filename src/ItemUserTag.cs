/*
 * Shows a user tag's text and its count.
 */
using UnityEngine;

public class ItemUserTag : MonoBehaviour
{
    [SerializeField]
    private UILabel tagContent;
    [SerializeField]
    private UILabel tagCount;

    public void SetUserTagInfo(string content, int count)
    {
        tagContent.text = content;
        tagCount.text = count.ToString();
    }
}
