using UnityEngine;

/// <summary>
/// 滚动文字：超过 maxLength 个字的文字平时截断显示，PlayScroll 后按字循环滚动
/// </summary>
public class ScrollLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private int maxLength = 8;          //一次最多显示的字数
    [SerializeField]
    private float scrollInterval = 0.3f; //每滚动一个字的间隔（秒）

    private const string Gap = "    ";   //首尾相接处的空白

    private string fullText = string.Empty;
    private bool isScrolling;
    private int offset;
    private float timer;

    private UILabel Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }
            return label;
        }
    }

    private bool IsTooLong { get { return fullText.Length > maxLength; } }

    /// <summary>
    /// 设置文字，显示为未滚动状态；正在滚动的会从头开始滚动
    /// </summary>
    public void InitScrollLabel(string text)
    {
        fullText = text ?? string.Empty;
        offset = 0;
        timer = 0;
        Refresh();
    }

    public void PlayScroll()
    {
        isScrolling = true;
        offset = 0;
        timer = 0;
        Refresh();
    }

    public void StopScroll()
    {
        isScrolling = false;
        offset = 0;
        Refresh();
    }

    void Update()
    {
        if (!isScrolling || !IsTooLong)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= scrollInterval)
        {
            timer -= scrollInterval;
            offset = (offset + 1) % (fullText.Length + Gap.Length);
            Refresh();
        }
    }

    private void Refresh()
    {
        if (!IsTooLong)
        {
            Label.text = fullText;
        }
        else if (!isScrolling)
        {
            Label.text = fullText.Substring(0, maxLength - 1) + "…";
        }
        else
        {
            string loop = fullText + Gap + fullText;
            Label.text = loop.Substring(offset, maxLength);
        }
    }
}
