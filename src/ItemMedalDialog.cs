/*
 * Pops up the medals listed in the medal manager's received-medal data one after another. Start
 * shows the first, and UpAmim advances to the next every m_jgTime seconds until all have been
 * shown. Each new medal restarts the scale-up that Update performs.
 */
using UnityEngine;

public class ItemMedalDialog : MonoBehaviour
{
	public UISprite m_iconBack;

	public UISprite m_icon;

	public UITexture m_iconFei;

	public UILabel m_labName;

	public UILabel m_Des;

	public GameObject m_Main;

	public UISprite m_iconBackEffect;

	public UISprite m_iconEffect;

	public GameObject m_MainEffect;

	public float m_jgTime = 2f;

	private int m_count;

	private int uc_count;

	private bool isRunEffect;

	private void Start()
	{
		m_Main.transform.localScale = Vector3.zero;
		uc_count = 0;
		m_count = GameManager.MedalMgr.m_RecvMedalAdd.count;
		setData(uc_count);
		Invoke("UpAmim", m_jgTime);
		m_iconBackEffect.gameObject.SetActive(false);
	}

	public void setData(int id)
	{
		// resourceName is comma-separated: the first part is the icon sprite, the second the
		// background. With fewer than two parts the sprites stay as they were.
		string[] array = GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[id].resourceName.Split(new char[1] { ',' });
		if (array.Length > 1)
		{
			m_icon.spriteName = array[0];
			m_iconBack.spriteName = array[1];
			m_iconEffect.spriteName = array[0];
			m_iconBackEffect.spriteName = array[1];
			if (GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[id].triggerWearingThis > 0)
			{
				isRunEffect = false;
			}
		}
		m_labName.text = GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[id].medalName;
		m_Des.text = GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[id].unlockRequireIntro;
	}

	/// <summary>
	/// Reschedules itself until uc_count reaches m_count, so with 3 medals it shows indices 1 and 2
	/// and then stops.
	/// </summary>
	public void UpAmim()
	{
		uc_count++;
		if (uc_count >= m_count)
		{
			return;
		}
		setData(uc_count);
		m_Main.transform.localScale = Vector3.zero;
		Invoke("UpAmim", m_jgTime);
	}

	private void Update()
	{
		if (m_Main.transform.localScale.x >= 1f && m_Main.transform.localScale.y >= 1f)
		{
			m_Main.transform.localScale = Vector3.one;
			if (isRunEffect)
			{
				m_MainEffect.GetComponent<ItemMedalEffectFly>().Run(null);
				isRunEffect = false;
			}
		}
		else
		{
			// Grows by 0.1 per frame, so from zero it reaches full size in 10 frames and is then
			// clamped to exactly 1.
			m_Main.transform.localScale = m_Main.transform.localScale + Vector3.one * 0.1f;
		}
	}
}
