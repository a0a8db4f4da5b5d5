/*
 * Fills a dance banner card. Each Set overload picks one or two banner textures and a background,
 * and pushes them into UITexture slots through LoadTexture. The string overload always picks a
 * random stock background. The config overload first tries the configured background and falls
 * back to the random stock one only when that asset fails to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemBgIdentity : MonoBehaviour
{
	public UITexture uiBg;

	public List<UITexture> uiBanerList;

	private Texture tex;

	/// <summary>
	/// Any value other than the exact string "double_people" takes the single-banner path.
	/// </summary>
	public void Set(string song, string playNumPeople)
	{
		if (playNumPeople.Equals("double_people"))
		{
			for (int i = 0; i < 2; i++)
			{
				this.LoadTexture(this.uiBanerList[i], "Baner_" + song + "_" + i, EAssetType.DanceBanner);
				this.uiBanerList[i].width = 512;
				this.uiBanerList[i].height = 1024;
			}
		}
		else
		{
			this.LoadTexture(this.uiBanerList[0], "Baner_" + song, EAssetType.DanceBanner);
			this.uiBanerList[0].width = 512;
			this.uiBanerList[0].height = 1024;
			// Keeps the current Y but zeroes X and Z, which centres the lone banner.
			this.uiBanerList[0].transform.localPosition = new Vector3(0f, this.uiBanerList[0].transform.localPosition.y, 0f);
		}
		// Unity's integer Random.Range excludes the upper bound, so num is 1 to 4 and names run
		// from bg_child01 or bg_adult01 up to 04.
		int num = UnityEngine.Random.Range(1, 5);
		if (GameManager.Ins.CurDanceLibrary == DanceLibrary.Children)
		{
			this.LoadTexture(this.uiBg, "bg_child0" + num, EAssetType.DanceBanner);
		}
		else
		{
			this.LoadTexture(this.uiBg, "bg_adult0" + num, EAssetType.DanceBanner);
		}
	}

	public void Set(CommonBgConfig bgConfig)
	{
		int num = Convert.ToInt32(bgConfig.DancerCount);
		bool flag = true;
		// "0" names the banners from the current dance selection. Any other value builds one
		// tinted banner with an outline per dancer from the config lists. Those lists and
		// uiBanerList need at least num entries.
		if (bgConfig.IsUsbDance.Equals("0"))
		{
			string info = GameManager.m_DanceSelect.info;
			if (num == 2)
			{
				for (int i = 0; i < 2; i++)
				{
					flag = this.LoadTexture(this.uiBanerList[i], "Baner_" + info + "_" + i, EAssetType.DanceBanner);
					this.uiBanerList[i].width = 512;
					this.uiBanerList[i].height = 1024;
				}
			}
			else
			{
				flag = this.LoadTexture(this.uiBanerList[0], "Baner_" + info, EAssetType.DanceBanner);
				this.uiBanerList[0].width = 512;
				this.uiBanerList[0].height = 1024;
				this.uiBanerList[0].transform.localPosition = new Vector3(0f, this.uiBanerList[0].transform.localPosition.y, 0f);
			}
		}
		else
		{
			for (int j = 0; j < num; j++)
			{
				this.LoadTexture(this.uiBanerList[j], "Baner_" + bgConfig.OutlineIdList[j], EAssetType.DanceBanner);
				Color color;
				ColorUtility.TryParseHtmlString(bgConfig.OutlineColorList[j], out color);
				this.uiBanerList[j].color = color;
				// Each banner object must have a child named Outline that carries a UITexture; it
				// gets its own texture and the border colour.
				UITexture component = this.uiBanerList[j].transform.Find("Outline").GetComponent<UITexture>();
				this.LoadTexture(component, "Baner_" + bgConfig.OutlineIdList[j] + "_outline", EAssetType.DanceBanner);
				Color color2;
				ColorUtility.TryParseHtmlString(bgConfig.BorderColorList[j], out color2);
				component.color = color2;
			}
			if (num == 1)
			{
				this.uiBanerList[0].transform.localPosition = new Vector3(0f, this.uiBanerList[0].transform.localPosition.y, 0f);
			}
		}
		// Only this load's result decides the fallback, since flag is reassigned here.
		flag = this.LoadTexture(this.uiBg, "bg_" + bgConfig.BgName, EAssetType.DanceBanner);
		if (!flag)
		{
			int bgIndex = UnityEngine.Random.Range(1, 5);
			if (GameManager.Ins.CurDanceLibrary == DanceLibrary.Children)
			{
				this.LoadTexture(this.uiBg, "bg_child0" + bgIndex, EAssetType.DanceBanner);
			}
			else
			{
				this.LoadTexture(this.uiBg, "bg_adult0" + bgIndex, EAssetType.DanceBanner);
			}
		}
	}

	/// <summary>
	/// Assigns the loaded asset even when it is null, which empties the slot, and reports whether
	/// the asset was found. tex only holds the most recent load.
	/// </summary>
	public bool LoadTexture(UITexture texture, string texName, EAssetType assetType)
	{
		this.tex = GameAssetMgr.LoadAsset<UnityEngine.Texture>(assetType, texName, string.Empty);
		texture.mainTexture = this.tex;
		return this.tex != null;
	}
}
