/*
 * Shows one ranking row's name, score, rank sprite and head icon, using child objects found by
 * name.
 */
using UnityEngine;

public class ItemInGameRankPlayer : MonoBehaviour
{
	private UILabel Name;

	private UILabel Score;

	private UISprite Rank;

	private UISprite HeadIcon;

	private const string rankDefault = "ellerix_0013_No1";

	private const string headIconDefault = "Icon_InGame5";

	/// <summary>
	/// Children must be named "name", "score", "rankIcon" and "HeadIcon"; SetInfo depends on these
	/// lookups having run.
	/// </summary>
	private void Awake()
	{
		Name = base.transform.Find("name").GetComponent<UILabel>();
		Score = base.transform.Find("score").GetComponent<UILabel>();
		Rank = base.transform.Find("rankIcon").GetComponent<UISprite>();
		HeadIcon = base.transform.Find("HeadIcon").GetComponent<UISprite>();
	}

	/// <summary>
	/// Rank and head icon fall back to the class's default sprite names when omitted.
	/// </summary>
	public void SetInfo(string name, string score, string rank = "ellerix_0013_No1", string headIcon = "Icon_InGame5")
	{
		Name.text = name;
		Score.text = score;
		Rank.spriteName = rank;
		HeadIcon.spriteName = headIcon;
	}
}
