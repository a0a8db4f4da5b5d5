/*
 * Shows a cartoon avatar in either a sleeping or a singing pose. Init loads one texture into both
 * poses, and HasUser shows the pose that matches whether a user is present, optionally restarting
 * that pose's tweens.
 */
using UnityEngine;
using DG.Tweening;
public class ItemCartoonStatus : MonoBehaviour {

	public GameObject m_StatusSleep;
	public GameObject m_StatusSing;

	private TweenPosition sleepTP;
	private TweenPosition singTP;
	private TweenScale sleepTS;
	private TweenScale singTS;
	private TweenRotation sleepTR;
	private TweenRotation singTR;

	public UITexture sleepTex;
	public UITexture singTex;
	
	public void Init(int index,int type)
	{
		// Type and index are joined without a separator, so type 0 with index 2 gives
		// CartoonIcon_02.
		string strAssetName = "CartoonIcon_" + type.ToString() + index.ToString();

		//默认头像赋值 注意Tex不要背enbale为false
		Texture tex = GameAssetMgr.LoadAsset<Texture>(EAssetType.UITexOther, strAssetName, string.Empty);
		sleepTex.mainTexture = tex;
		singTex.mainTexture = tex;
	}

	public void HasUser(bool hasUser, bool initAnim = false)
	{
		m_StatusSing.SetActive(hasUser);
		m_StatusSleep.SetActive(!hasUser);

		//执行动画
		if (initAnim)
		{
			if (hasUser == true)
			{
				// Tween components are looked up once and cached. A pose lacking a given tween
				// skips it, and each tween found is reset before playing so it restarts from its
				// beginning.
				if (singTP == null)
					singTP = m_StatusSing.GetComponent<TweenPosition>();

				if (singTS == null)
					singTS = m_StatusSing.GetComponent<TweenScale>();

				if (singTR == null)
					singTR = m_StatusSing.GetComponent<TweenRotation>();
				
				if (singTP != null)
				{
					singTP.ResetToBeginning();
					singTP.PlayForward();
				}

				if (singTS != null)
				{
					singTS.ResetToBeginning();
					singTS.PlayForward();
				}

				if (singTR != null)
				{
					singTR.ResetToBeginning();
					singTR.PlayForward();
				}
			}
			else
			{
				if (sleepTP == null)
					sleepTP = m_StatusSleep.GetComponent<TweenPosition>();

				if (sleepTS == null)
					sleepTS = m_StatusSleep.GetComponent<TweenScale>();

				if (sleepTR == null)
					sleepTR = m_StatusSleep.GetComponent<TweenRotation>();		

				if (sleepTP != null)
				{
					sleepTP.ResetToBeginning();
					sleepTP.PlayForward();
				}

				if (sleepTS != null)
				{
					sleepTS.ResetToBeginning();
					sleepTS.PlayForward();
				}

				if(sleepTR != null)
				{
					sleepTR.ResetToBeginning();
					sleepTR.PlayForward();
				}
			}
		}
	}
}
