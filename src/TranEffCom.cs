/*
 * Animates an object in three optional ways: a spin each physics step, a repeating alpha fade, and
 * a straight move that calls back once it has gone past a set distance.
 */
using System;
using UnityEngine;

public class TranEffCom : MonoBehaviour
{
	public bool IsRotateIt;

	public bool IsScaleIt;

	public bool IsMoveIt;

	public bool IsRandom;

	public Vector3 m_RV3;

	public Vector3 m_MV3;

	private Vector3 startPos;

	private float moveDis;

	private Action endAct;

	private void Start()
	{
		if (IsScaleIt)
		{
			// Despite the flag's name, this fades alpha from 1 to 0 and back, with a random period
			// of 0.8 to 1.8 seconds per object.
			TweenAlpha tweenAlpha = NGUITools.AddMissingComponent<TweenAlpha>(base.gameObject);
			tweenAlpha.duration = UnityEngine.Random.Range(0.8f, 1.8f);
			tweenAlpha.style = UITweener.Style.PingPong;
			tweenAlpha.from = 1f;
			tweenAlpha.to = 0f;
			tweenAlpha.PlayForward();
		}
	}

	public void SetMove(Vector3 sPos, Vector3 _moveDir, float _moveDis, Action _endAct)
	{
		base.transform.localPosition = sPos;
		IsMoveIt = true;
		endAct = _endAct;
		m_MV3 = _moveDir;
		moveDis = _moveDis;
		startPos = base.transform.localPosition;
	}

	private void FixedUpdate()
	{
		if (IsRotateIt)
		{
			// In FixedUpdate, Time.deltaTime equals the fixed step, so with a 0.02 s step and
			// m_MV3 = (1,0,0) each step moves 0.2 units.
			base.transform.Rotate(m_RV3 * Time.deltaTime * 10f);
		}
		if (IsMoveIt)
		{
			base.transform.Translate(m_MV3 * Time.deltaTime * 10f);
			// IsMoveIt is never cleared here, so once the distance is exceeded endAct runs on
			// every later fixed step.
			if (Vector3.Distance(base.transform.localPosition, startPos) > moveDis && endAct != null)
			{
				endAct();
			}
		}
	}
}
