/*
 * Drives the loading screen shown before a dance: dancer banner images, a configured or random
 * background cover, a progress bar with a percent label, and network speed and time labels. Awake
 * chooses which progress texture and bar are used, and one of the Set overloads fills the images.
 * As loading proceeds, SetCacheValue and SetNetInfo are called repeatedly, or FalseLoading
 * animates the bar on its own timer. Every image goes through LoadTexture, which keeps the most
 * recently loaded texture for OnDestroy to unload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemReadyLoading : MonoBehaviour
{
    public UITexture mCover;

    /// <summary>
    /// Progress texture chosen in Awake and filled by SetCacheValue, so Awake must run before any
    /// progress update.
    /// </summary>
    private UITexture m_CacheValue;

    public UILabel mLbCache;
    public UILabel mLbNet;
    public UILabel mLbNetSpd;
    public UILabel mLbNetTime;

    public List<UITexture> mBanerList;
    public UIGrid mBanerGrid;

    public GameObject childrenBar;
    public GameObject classicBar;

    public UITexture childrenValue;

    public UITexture classicValue;
    /// <summary>
    /// Holds only the texture from the latest LoadTexture call.
    /// </summary>
    private Texture tex;

    void Awake()
    {
        // With AVPro video the classic progress texture is still used, but both bars are hidden.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            m_CacheValue = classicValue;
            childrenBar.SetActive(false);
            classicBar.SetActive(false);
        }
        else
        {
            switch (GameManager.Ins.CurDanceLibrary)
            {
                case DanceLibrary.Children:
                    m_CacheValue = childrenValue;
                    childrenBar.SetActive(true);
                    classicBar.SetActive(false);
                    break;
                default:
                    m_CacheValue = classicValue;
                    childrenBar.SetActive(false);
                    classicBar.SetActive(true);
                    break;
            }
        }
    }

    void Start()
    {
    }

    public void Set(string danceName, string playNumPeople = "single_people")
    {
        bool isSetSuccess=true;
        if (playNumPeople.Equals("double_people"))
        {
            // The two banners load Baner_<dance>_0 and Baner_<dance>_1 and move into the grid, so
            // mBanerList needs at least two entries.
            for (int i = 0; i < 2; i++)
            {
                isSetSuccess = LoadTexture(mBanerList[i], "Baner_" + danceName + "_" + i,EAssetType.DanceBanner);
                mBanerList[i].width = 512;
                mBanerList[i].height = 1024;
                mBanerList[i].transform.SetParent(mBanerGrid.transform);
                mBanerList[i].gameObject.SetActive(true);
            }
            mBanerGrid.Reposition();
        }
        else
        {
            isSetSuccess = LoadTexture(mBanerList[0], "Baner_" + danceName,EAssetType.DanceBanner);
            mBanerList[0].width = 512;
            mBanerList[0].height = 1024;
            mBanerList[0].gameObject.SetActive(true);
        }

        // Integer Random.Range excludes the top bound, so ran is 1 to 4 and the cover is, for
        // example, bg_child03 or bg_adult01.
        int ran = UnityEngine.Random.Range(1, 5);
        switch (GameManager.Ins.CurDanceLibrary)
        {
            case DanceLibrary.Children:
                  LoadTexture(mCover, "bg_child0" + ran, EAssetType.DanceBanner);
                break;
            default:
                LoadTexture(mCover, "bg_adult0" + ran, EAssetType.DanceBanner);
                break;
        }
	        
    }

	public void Set(CommonBgConfig bgConfig)
	{
		int dancerCount=Convert.ToInt32(bgConfig.DancerCount);
		bool isSetSuccess = true;
		// "0" builds banners from the selected dance's info, as the string overload does. Any
		// other value builds each banner from the config lists.
		if (bgConfig.IsUsbDance.Equals("0"))
		{
			string danceName = GameManager.m_DanceSelect.info;
			if (dancerCount==2)
			{
				for (int i = 0; i < 2; i++)
				{
					isSetSuccess = LoadTexture(mBanerList[i], "Baner_" + danceName + "_" + i, EAssetType.DanceBanner);
					mBanerList[i].width = 512;
					mBanerList[i].height = 1024;
					mBanerList[i].transform.SetParent(mBanerGrid.transform);
					mBanerList[i].gameObject.SetActive(true);
				}
			}
			else
			{
				isSetSuccess = LoadTexture(mBanerList[0], "Baner_" + danceName, EAssetType.DanceBanner);
				mBanerList[0].width = 512;
				mBanerList[0].height = 1024;
				mBanerList[0].gameObject.SetActive(true);
			}
		}
		else
		{
			// Each banner below dancerCount gets image Baner_<id> with its tint, plus an Outline
			// child image Baner_<id>_outline with the border tint. The remaining banners are
			// hidden. The three lists need an entry for every banner shown.
			for (int i = 0; i < mBanerList.Count; i++)
			{
				if (i < dancerCount)
				{
					LoadTexture(mBanerList[i], "Baner_" + bgConfig.OutlineIdList[i], EAssetType.DanceBanner);
					Color outlineColor;
					ColorUtility.TryParseHtmlString(bgConfig.OutlineColorList[i], out outlineColor);
					mBanerList[i].color = outlineColor;
					UITexture outlineSP =
						mBanerList[i].transform.Find("Outline").GetComponent<UITexture>();
					LoadTexture(outlineSP, "Baner_" + bgConfig.OutlineIdList[i] + "_outline", EAssetType.DanceBanner);
					Color borderColor;
					ColorUtility.TryParseHtmlString(bgConfig.BorderColorList[i], out borderColor);
					outlineSP.color = borderColor;
					mBanerList[i].transform.SetParent(mBanerGrid.transform);
					mBanerList[i].gameObject.SetActive(true);

				}
				else
				{
					mBanerList[i].gameObject.SetActive(false);
				}

			}
		}
		mBanerGrid.Reposition();
		// Only the cover's load result decides the fallback; the banner results are overwritten
		// here.
		isSetSuccess =LoadTexture(mCover, "bg_" + bgConfig.BgName, EAssetType.DanceBanner);
		if (!isSetSuccess)
		{
			// If the configured cover fails to load, this uses the same random 1-to-4 fallback as
			// the string overload.
			int ran = UnityEngine.Random.Range(1, 5);
			switch (GameManager.Ins.CurDanceLibrary)
			{
				case DanceLibrary.Children:
					LoadTexture(mCover, "bg_child0" + ran, EAssetType.DanceBanner);
					break;
				default:
					LoadTexture(mCover, "bg_adult0" + ran, EAssetType.DanceBanner);
					break;
			}
		}
	}

    public void SetCacheValue(float cValue)
    {
        // Only the top is clamped. For example, 42.6 fills 0.426 and shows "43%", while 130 shows
        // "100%".
        if (cValue > 100)
            cValue = 100;
        m_CacheValue.fillAmount = cValue / 100;
        mLbCache.text = cValue.ToString("F0") + "%";
    }

    public void SetNetInfo(float netSpd, float netTime)
    {
        // A negative speed shows 0.00, and times under one second show "<1s".
        netSpd = netSpd < 0 ? 0 : netSpd;
        netTime = netTime < 1 ? 1 : netTime;
        mLbNetSpd.text = "当前网速 " + netSpd.ToString("F2") + "KB/s";
        mLbNetTime.text = "剩余时间 <" + netTime.ToString("F0") + "s";
    }

    /// <summary>
    /// The speed string is shown as given; only the time is clamped to at least 1.
    /// </summary>
    public void SetNetInfo(string netSpd, float netTime)
    {
        netTime = netTime < 1 ? 1 : netTime;
        mLbNetSpd.text = "当前网速 " + netSpd;
        mLbNetTime.text = "剩余时间 <" + netTime.ToString("F0") + "s";
    }

    public void ShowNetError(bool isShow)
    {
        mLbNet.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Fills the bar over loadingTime, waits delayTime, then hides the loading screen and calls endCB.
    /// </summary>
    public void FalseLoading(float loadingTime, EventDelegate.Callback endCB, float delayTime = 1f)
    {
        StartCoroutine(FalseLoadingRun(loadingTime, endCB, delayTime));
    }

    private System.Collections.IEnumerator FalseLoadingRun(float loadingTime, EventDelegate.Callback endCB, float delayTime)
    {
        // Progress is elapsed time over total time. A loadingTime of zero or less skips the loop
        // and jumps straight to 100.
        for (float t = 0; t < loadingTime; t += Time.deltaTime)
        {
            SetCacheValue(t / loadingTime * 100);
            yield return null;
        }
        SetCacheValue(100);
        yield return new WaitForSeconds(delayTime);
        // Deactivating only halts the coroutine at its next yield, and none follows, so endCB
        // still runs after the screen is hidden.
        gameObject.SetActive(false);
        if (endCB != null) endCB();
    }

    public bool LoadTexture(UITexture texture, string texName, EAssetType assetType)
    {
        tex = GameAssetMgr.LoadAsset<Texture>(assetType, texName,"");
        texture.mainTexture = tex;
        // A missing texture sets mainTexture to null and returns false, which callers use to pick
        // a fallback.
        return (tex != null);
    }

    private void OnDestroy()
    {
        if (tex != null)
        {
            Resources.UnloadAsset(tex);
            tex = null;
        }
    }
}
