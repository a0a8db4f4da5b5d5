/*
 * Each frame, while bShow is set, moves lHand and rHand to the fingertips of the player whose ID
 * the sibling ImiDepthRenderer holds in m_CustomID. Both hands are hidden when that ID is negative
 * or missing from IMIPlayerManager's player map, which is fetched anew on every Update.
 */
using UnityEngine;
using System.Collections.Generic;
using HjStream;

[RequireComponent(typeof(ImiDepthRenderer))]
public class ImiDepUserHandCom : MonoBehaviour{

	public GameObject lHand;
	public GameObject rHand;

    public bool bShow = false;
	public int Width;
	public int Height;
    Dictionary<int, IPlayerInfo> Iplayers;

	private ImiDepthRenderer imiRenderer;
	
	/// <summary>
	/// Reused every frame as the ref output of the fingertip conversion.
	/// </summary>
	ImiVector4I picLPos = new ImiVector4I();
	ImiVector4I picRPos = new ImiVector4I();


	void Update()
	{
		if(!bShow)
		{
			return;
		}

		if(imiRenderer == null)
		{
			imiRenderer = GetComponent<ImiDepthRenderer>();
		}
		
		Iplayers= IMIPlayerManager.Instance.GetAllPlayerInfo();

		if(imiRenderer.m_CustomID <0 || (!Iplayers.ContainsKey(imiRenderer.m_CustomID) ))
		{
			lHand.SetActive(false);
			rHand.SetActive(false);
			return;
		}

		lHand.SetActive(true);
		rHand.SetActive(true);
		
		ImiVector4 lFinger = Iplayers[imiRenderer.m_CustomID].GetSkeletons()[(int)IMISkeletonName.LEFT_FINGERTIP].positionV4;
		ImiVector4 rFinger = Iplayers[imiRenderer.m_CustomID].GetSkeletons()[(int)IMISkeletonName.RIGHT_FINGERTIP].positionV4;

        HjUtils.SkeletonPoint2DepthPoint (lFinger,Width,Height,ref picLPos);
		HjUtils.SkeletonPoint2DepthPoint (rFinger,Width,Height,ref picRPos);
        
        lHand.transform.localPosition = TurnZB(new Vector3 (picLPos.x, picLPos.y, picLPos.z),Width,Height);
		rHand.transform.localPosition = TurnZB(new Vector3 (picRPos.x, picRPos.y, picRPos.z),Width,Height);

	}

	/// <summary>
	/// Shifts a pixel point so the image centre becomes the origin, then flips y, scales it by 0.75
	/// and drops depth; with Width 640 and Height 480, (400, 100) gives (80, 105, 0).
	/// </summary>
	Vector3 TurnZB(Vector3 ori,int Length,int Height)
	{
		float _x = ori.x - Length/2;
		float _y = ori.y - Height/2;
		return new Vector3(_x,-_y*0.75f,0);
	}
}
