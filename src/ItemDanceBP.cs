/*
 * Fills a dance list item from a DanceStaticConfig: scrolling title, optional singer label, star
 * difficulty and cover sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDanceBP : ItemBase{
	
	public ScrollLabel lb_DanceName;
	public UILabel lb_SingerName;
	public UISprite tx_DancePic;
	public List<StarCom> m_Diffs;

	private void Set(string dName,string sName,string dflags,string picName)
	{
		lb_DanceName.InitScrollLabel(dName);
		if(lb_SingerName != null)
		{
			lb_SingerName.text = "" + sName;
		}
		// Empty difficulty or cover strings leave the existing stars or sprite untouched.
		if(dflags != string.Empty)
		{
			SetDiff(System.Convert.ToInt32(dflags));
		}
		if(picName != string.Empty )
		{
			tx_DancePic.spriteName = picName;
		}
	}
	public void Set(DanceStaticConfig config)
	{
		Set(config.Name,config.Singer,config.Difficulty,config.Cover);
	}

	private void SetDiff(int diff)
	{
		// The first diff stars are shown and the rest hidden; diff 3 over five stars shows indexes
		// 0 to 2.
		for(int i=0;i<m_Diffs.Count;i++)
		{
			if(i < diff)
			{
				m_Diffs[i].Show();
			}
			if(i >= diff)
			{
				m_Diffs[i].Hide();
			}
		}
	}
}
