/*
 * Shows a single loading-tip overlay that cycles shuffled tips. ShowTips creates the instance once
 * and keeps it in a static field, and the tip table is read once and cached on the static data
 * manager. Init builds a random order and starts a coroutine that crossfades to the next tip every
 * few seconds. CloseTips stops that coroutine, destroys the object and clears the static
 * reference, so the next ShowTips builds a new one.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ItemLoadingTip : MonoBehaviour
{
	[SerializeField]
	private UILabel tipLabel;

	/// <summary>
	/// The single live instance, or null when none is showing.
	/// </summary>
	private static ItemLoadingTip tip = null;

	private LoadingTipsConfigList tipList = null;

	private int curIndex = 0;

	private int tipCount = 0;

	/// <summary>
	/// Shuffled tip indices; sort[curIndex] selects the tip on screen.
	/// </summary>
	private int[] sort = null;

	private Coroutine tipCor = null;

	public static void ShowTips()
	{
		if (tip == null)
		{
			tip = Instantiate(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemLoadingTip"), GameUIRoot.Root.transform).GetComponent<ItemLoadingTip>();
		}
		if (GameManager.StaticDataMgr.LoadingTipsList == null)
		{
			GameManager.StaticDataMgr.LoadingTipsList = At.Table.StaticConfigure.ReadTable<LoadingTipsConfigList>("LuaTable/", "LoadingTipsConfig");
			// Index 2 is removed from the cached shared list once, when the table is read, on these
			// channels.
			if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT || GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_YDAI)
			{
				GameManager.StaticDataMgr.LoadingTipsList.LoadingTipsConfig.RemoveAt(2);
			}
		}
		tip.Init();
	}

	private void Init()
	{
		tipList = GameManager.StaticDataMgr.LoadingTipsList;
		tipCount = tipList.LoadingTipsConfig.Count;
		curIndex = 0;
		if (tipCount > 0)
		{
			// Fills the identity order and then swaps each position with a random one from the
			// full range; with 3 tips, [0,1,2] may become [2,0,1].
			int[] array = new int[tipCount];
			for (int i = 0; i < tipCount; i++)
			{
				array[i] = i;
			}
			int swapIndex;
			int temp;
			for (int i = 0; i < tipCount; i++)
			{
				swapIndex = UnityEngine.Random.Range(0, tipCount);
				temp = array[i];
				array[i] = array[swapIndex];
				array[swapIndex] = temp;
			}
			sort = array;
		}
		tipCor = StartCoroutine(StartShowTips());
	}

	private IEnumerator StartShowTips()
	{
		if (tipCount > 0)
		{
			tipLabel.text = tipList.LoadingTipsConfig[sort[curIndex]].TipContent;
			while (true)
			{
				yield return new WaitForSeconds(3f);
				// Unity reports a destroyed object as equal to null, so this ends the loop once
				// the overlay has been destroyed.
				if (this == null)
				{
					break;
				}
				DOTween.ToAlpha(() => tipLabel.color, delegate(Color color)
				{
					tipLabel.color = color;
				}, 0f, 0.5f).Play().onComplete = delegate
				{
					if (this != null)
					{
						// Advances with wraparound: with 3 tips, index 2 goes back to 0. The text
						// changes only after the fade-out finishes, and then the label fades back
						// in.
						tipLabel.text = tipList.LoadingTipsConfig[sort[curIndex = (curIndex + 1) % tipCount]].TipContent;
						DOTween.ToAlpha(() => tipLabel.color, delegate(Color color)
						{
							tipLabel.color = color;
						}, 1f, 0.5f).Play();
					}
				};
			}
		}
	}

	public static void CloseTips()
	{
		if (tip != null)
		{
			tip.StopShowTips();
			tip.tipList = null;
			UnityEngine.Object.Destroy(tip.gameObject);
			tip = null;
		}
	}

	private void StopShowTips()
	{
		if (tipCor != null)
		{
			StopCoroutine(tipCor);
			tipCor = null;
		}
	}
}
