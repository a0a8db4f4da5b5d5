/*
 * Shows one ranking row. Awake finds the child labels and sprites by name, and SetInfo writes
 * name, rank, score and title text plus three sprite names. Children with exactly these names must
 * exist, and SetInfo relies on Awake having run.
 */
using UnityEngine;
public class ItemReadyRankPlayer : MonoBehaviour {

    UILabel Name;
    UILabel Rank;
    UILabel Score;
    UILabel Title;
    UISprite TitleBg;
    UISprite Honour01;
    UISprite Honour02;

    const string titleBgDefault = "identify_icon_circleju5";
    const string honour01Default = "identify_icon_vip2_blue";
    const string honour02Default = "identify_icon_vip2_ora";

    private void Awake()
    {
        Name = transform.Find("Name").GetComponent<UILabel>();
        Rank = transform.Find("Rank").GetComponent<UILabel>();
        Score = transform.Find("Score").GetComponent<UILabel>();
        Title = transform.Find("Title").GetComponent<UILabel>();
        TitleBg = transform.Find("TitleBg").GetComponent<UISprite>();
        Honour01 = transform.Find("Honour01").GetComponent<UISprite>();
        Honour02 = transform.Find("Honour02").GetComponent<UISprite>();
    }

    /// <summary>
    /// Callers that leave out the sprite arguments get the three default sprite names declared
    /// above.
    /// </summary>
    public void SetInfo(string name, string rank, string score, string title, string titleBg = titleBgDefault, string honour01 = honour01Default, string honour02 = honour02Default)
    {
        Name.text = name;
        Rank.text = rank;
        Score.text = score;
        Title.text = title;
        TitleBg.spriteName = titleBg;
        Honour01.spriteName = honour01;
        Honour02.spriteName = honour02;
    }
}
