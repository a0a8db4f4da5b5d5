/*
 * Shows one medal's state in the medal list, either locked progress or unlocked level and effects.
 * Which it is depends on unlockStatus, and unlockType selects which sub-record supplies the texts.
 * The level label also stores the previous level: each unlocked update compares the new level
 * against it before overwriting it. That comparison decides whether to play the level-up effect or
 * the experience sound. Passing isInit suppresses both.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemMedalNode : MonoBehaviour
{
	public UISprite m_spBack;

	public UISprite m_txIcon;

	public UILabel m_lbName;

	public UILabel m_lbCondition;

	public UILabel m_lbFinishDes;

	public GameObject m_objHave;

	public UISprite m_spNoBg;

	public UISprite m_spYesBg;

	public UILabel m_lbValue;

	public UISprite m_splVValue;

	public UILabel m_lblVValue;

	public GameObject m_objEffect;

	public GameObject m_LvBack;

	public MedalNodeData m_MedalNodeDatas;

	public List<GameObject> m_EffectList;

	public GameObject m_LvUpEffect;

	private void Start()
	{
		m_objEffect.SetActive(false);
		m_LvUpEffect.SetActive(false);
	}

	private void Update()
	{
	}

	public void UpMedalNode(MedalNodeData MedalNodeDatas, bool isInit)
	{
		m_MedalNodeDatas = MedalNodeDatas;
		m_lbName.text = MedalNodeDatas.medalName;
		// Status 0 shows the locked view: hidden level, empty bar, level label "0" and a default
		// icon.
		if (MedalNodeDatas.unlockStatus == 0)
		{
			m_LvBack.SetActive(false);
			m_objHave.SetActive(false);
			m_splVValue.fillAmount = 0f;
			m_lblVValue.text = string.Empty + 0;
			m_txIcon.spriteName = "MedalIcon0";
			m_lbCondition.text = MedalNodeDatas.unlockRequireIntro;
			switch (MedalNodeDatas.unlockType)
			{
			case "any_dance_played":
				// Progress as "(done/required)", e.g. 3 of 10 gives "(3/10)"; an unknown
				// unlockType leaves the label unchanged.
				m_lbFinishDes.text = "(" + MedalNodeDatas.any_data.unlockProcess_songs + "/" + MedalNodeDatas.any_data.unlockRequire_songs + ")";
				break;
			case "calorie_challenge_continous_days":
				m_lbFinishDes.text = "(" + MedalNodeDatas.calorie_data.unlockProcess_days + "/" + MedalNodeDatas.calorie_data.unlockRequire_days + ")";
				break;
			case "specified_type_acquire_star3_songs":
				m_lbFinishDes.text = "(" + MedalNodeDatas.songs_data.unlockProcess_songs + "/" + MedalNodeDatas.songs_data.unlockRequire_songs + ")";
				break;
			case "specified_dance_acquire_star":
				m_lbFinishDes.text = "(" + MedalNodeDatas.star_data.unlockProcess_songs + "/" + MedalNodeDatas.star_data.unlockRequire_songs + ")";
				break;
			case "total_couple_dance_count":
				m_lbFinishDes.text = "(" + MedalNodeDatas.total_data.unlockProcess_count + "/" + MedalNodeDatas.total_data.unlockRequire_count + ")";
				break;
			}
		}
		else
		{
			m_LvBack.SetActive(true);
			m_objHave.SetActive(true);
			m_lbFinishDes.text = string.Empty;
			// Keeps createTime up to its first space and adds a suffix.
			int num = MedalNodeDatas.createTime.IndexOf(" ");
			m_lbValue.text = MedalNodeDatas.createTime.Remove(num) + "获得";
			// Previous bar fill, kept so growth in the new percentage can trigger the experience
			// sound.
			float fillAmount = m_splVValue.fillAmount;
			m_splVValue.fillAmount = MedalNodeDatas.upgradePercent;
			switch (MedalNodeDatas.unlockType)
			{
			case "any_dance_played":
				m_lbCondition.text = MedalNodeDatas.any_data.ok_score_increment_percent_des;
				break;
			case "calorie_challenge_continous_days":
				m_lbCondition.text = MedalNodeDatas.calorie_data.good_score_increment_percent_des;
				break;
			case "specified_type_acquire_star3_songs":
				m_lbCondition.text = MedalNodeDatas.songs_data.great_score_increment_percent_des;
				break;
			case "specified_dance_acquire_star":
				m_lbCondition.text = MedalNodeDatas.star_data.perfect_score_increment_percent_des;
				break;
			case "total_couple_dance_count":
				m_lbCondition.text = MedalNodeDatas.total_data.couple_dance_total_score_addition_des;
				break;
			}
			if (MedalNodeDatas.resourceName != null)
			{
				string[] array = MedalNodeDatas.resourceName.Split(new char[1] { ',' });
				if (array.Length > 1)
				{
					m_txIcon.spriteName = array[0];
					m_spBack.spriteName = array[1];
				}
			}
			if (m_EffectList == null)
			{
				m_EffectList = new List<GameObject>();
			}
			// Effects from the previous update are destroyed before the new ones are built, so
			// repeated calls do not pile them up.
			for (int i = 0; i < m_EffectList.Count; i++)
			{
				if (m_EffectList[i] != null)
				{
					Object.Destroy(m_EffectList[i]);
					m_EffectList[i] = null;
				}
			}
			m_EffectList.Clear();
			if (MedalNodeDatas.specialResource != null)
			{
				// The text before ':' is ignored; after it comes a comma-separated list of effect
				// assets, so "x:a,b" loads a and b. Names that fail to load are logged and
				// skipped.
				string[] parts = MedalNodeDatas.specialResource.Split(new char[1] { ':' });
				if (parts.Length > 1)
				{
					string[] effectNames = parts[1].Split(new char[1] { ',' });
					for (int j = 0; j < effectNames.Length; j++)
					{
						Debug.Log(effectNames[j]);
						GameObject gameObject = GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, effectNames[j]);
						if (gameObject == null)
						{
							Debug.LogWarning("勋章特效数据有问题！！！！！！");
						}
						else
						{
							GameObject item = Object.Instantiate(gameObject, base.transform);
							m_EffectList.Add(item);
						}
					}
				}
			}
			// Parsed before the label is overwritten below; since the locked view writes "0",
			// unlocking with a level above 0 counts as a level-up.
			if (int.Parse(m_lblVValue.text) < MedalNodeDatas.UserLevel)
			{
				if (!isInit)
				{
					Debug.LogWarning("LvUpEffect！！！！！！");
					m_LvUpEffect.SetActive(true);
					m_LvUpEffect.GetComponentInChildren<ParticleSystem>().Play(true);
					// Hides the level-up effect again after 5 seconds.
					Invoke("CloseLvUpEffect", 5f);
					AudioTip.Open(AudioTip.Audio_Medal_UpLv, 2f);
				}
			}
			else if (!isInit && fillAmount < MedalNodeDatas.upgradePercent)
			{
				AudioTip.Open(AudioTip.Audio_Medal_UpExp, 2f);
			}
			m_lblVValue.text = string.Empty + MedalNodeDatas.UserLevel;
		}
	}

	public void CloseLvUpEffect()
	{
		m_LvUpEffect.SetActive(false);
	}
}
