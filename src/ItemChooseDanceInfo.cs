/*
 * Shows the detail panel for one dance: title and singer labels, a difficulty bar and name, and a
 * red or blue color theme picked from the dance's type. SetInfo fills the panel, and Show and Hide
 * flip isOpen, which FixedUpdate reads to fade the panel in and to drive the loading overlay while
 * the video is not yet playing. Show and Hide also reset the star row; a coroutine reveals the
 * stars one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemChooseDanceInfo : MonoBehaviour
{
	public UILabel Lb_Title;

	public UILabel Lb_Info;

	public UILabel lb_DiffName;

	public UILabel lbDancerTip;

	public UISprite sp_Diff;

	public UITexture tex_videoTex;

	[HideInInspector]
	public ItemMenuPage ownPage;

	public bool isOpen;

	public DanceStaticConfig m_Config;

	public GameObject UiLoadingEffect;

	public UIWidget InfoWidget;

	public UIWidget VideoWidget;

	public UIWidget mLoading;

	public UITexture mDanceTitleRed;

	public UITexture mDanceTitleBlue;

	public UITexture mTitleFrame;

	public UITexture mFrameInfo1;

	public UITexture mFrameInfo2;

	public UITexture mFrameInfo3;

	public UITexture mBtnFrame;

	public UITexture mHeadIconFrame;

	public List<StarCom> Stars;

	/// <summary>
	/// clrId 2 selects the blue title and a cyan tint. Any other value, including 1, selects the
	/// red title and a magenta tint (1, 52/255, 1). mFrameInfo1 keeps its own color.
	/// </summary>
	public void Init(int clrId)
	{
		Color color = default(Color);
		switch (clrId)
		{
		case 1:
		default:
			mDanceTitleRed.enabled = true;
			mDanceTitleBlue.enabled = false;
			color = new Color(1f, 52f / 255f, 1f, 1f);
			break;
		case 2:
			mDanceTitleRed.enabled = false;
			mDanceTitleBlue.enabled = true;
			color = new Color(0f, 222f / 255f, 1f, 1f);
			break;
		}
		mFrameInfo2.color = color;
		mFrameInfo3.color = color;
		mBtnFrame.color = color;
		mTitleFrame.color = color;
		mHeadIconFrame.color = color;
	}

	public void SetInfo(DanceStaticConfig config)
	{
		m_Config = config;
		SetTitle(m_Config.Name, m_Config.Singer);
		SetDiff(Convert.ToInt32(m_Config.Difficulty));
		// Init runs for every dance type whose key the config's DanceType contains. When several
		// match, the last matching entry in the list sets the theme.
		foreach (DanceTypeConfig danceTypeConfig in GameManager.StaticDataMgr.DanceTypesList.DanceTypeConfig)
		{
			if (config.DanceType.Contains(danceTypeConfig.key))
			{
				Init(Convert.ToInt32(danceTypeConfig.id));
			}
		}
	}

	public void SetTex(bool isAvPro)
	{
		tex_videoTex.gameObject.SetActive(!isAvPro);
	}

	private void SetTitle(string title, string info)
	{
		Lb_Title.text = title;
		Lb_Info.text = info;
	}

	/// <summary>
	/// Each level fills a quarter of the bar, so diff 3 gives 0.75 and 4 fills it. Values outside
	/// 1–4 set no localized difficulty name.
	/// </summary>
	private void SetDiff(int diff)
	{
		sp_Diff.fillAmount = 0.25f * (float)diff;
		string text = string.Empty;
		switch (diff)
		{
		case 1:
			text = Localization.Get("Tip_DIffEasy");
			break;
		case 2:
			text = Localization.Get("Tip_DiffNormarl");
			break;
		case 3:
			text = Localization.Get("Tip_DiffDiff");
			break;
		case 4:
			text = Localization.Get("Tip_DiffHeaven");
			break;
		}
		lb_DiffName.text = text;
	}

	/// <summary>
	/// This only acts while the panel is closed, so repeated calls do not restart the fade or the
	/// stars. It zeroes the alpha for FixedUpdate to fade in and requests all five stars.
	/// </summary>
	public void Show()
	{
		if (!isOpen)
		{
			InfoWidget.alpha = 0f;
			isOpen = true;
			SetStar(5);
			mLoading.alpha = 0f;
			UiLoadingEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Alpha rises by 4 per second, so the fade-in lasts about a quarter second. With video
	/// enabled, the overlay shows while the player is not playing and the panel is at least 20%
	/// visible. Once playing, the overlay loses 0.1 alpha per step, about ten steps, and then the
	/// effect object is switched off.
	/// </summary>
	private void FixedUpdate()
	{
		if (isOpen)
		{
			if (InfoWidget.alpha < 1f)
			{
				InfoWidget.alpha += 4f * Time.deltaTime;
			}
			if (!MenuDanceChoose.showVideo)
			{
				return;
			}
			if (!ownPage.VideoPlayer.IsPlaying && InfoWidget.alpha >= 0.2f)
			{
				mLoading.alpha = 1f;
				UiLoadingEffect.SetActive(true);
			}
			else if (mLoading.alpha > 0f)
			{
				mLoading.alpha -= 0.1f;
			}
			else if (mLoading.alpha <= 0f)
			{
				UiLoadingEffect.SetActive(false);
			}
		}
	}

	public void Hide()
	{
		isOpen = false;
		InfoWidget.alpha = 0f;
		SetStar(0);
		mLoading.alpha = 0f;
		UiLoadingEffect.SetActive(false);
	}

	/// <summary>
	/// All stars are hidden first. A score of 0, as used by Hide, leaves them hidden.
	/// </summary>
	private void SetStar(int score)
	{
		StopCoroutine(ShowStar(score));
		foreach (StarCom star in Stars)
		{
			star.Hide(false);
		}
		if (score > 0)
		{
			StartCoroutine(ShowStar(score));
		}
	}

	/// <summary>
	/// Each DetectStar call uses up one point of the score and reveals the next star after 0.05 s.
	/// A score of 3 shows Stars[0] to Stars[2] and then stops; any score above 5 still shows only
	/// five stars.
	/// </summary>
	private IEnumerator ShowStar(int score)
	{
		int index = score;
		float timer = 0.05f;
		if (DetectStar(ref index))
		{
			yield return new WaitForSeconds(timer);
			Stars[0].Show();
			if (DetectStar(ref index))
			{
				yield return new WaitForSeconds(timer);
				Stars[1].Show();
				if (DetectStar(ref index))
				{
					yield return new WaitForSeconds(timer);
					Stars[2].Show();
					if (DetectStar(ref index))
					{
						yield return new WaitForSeconds(timer);
						Stars[3].Show();
						if (DetectStar(ref index))
						{
							yield return new WaitForSeconds(timer);
							Stars[4].Show();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true and decrements while index is positive, so the score counts down one star at a
	/// time.
	/// </summary>
	private bool DetectStar(ref int index)
	{
		if (index > 0)
		{
			index--;
			return true;
		}
		return false;
	}
}
