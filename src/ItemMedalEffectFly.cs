/*
 * Flies an object from a start marker to an end marker, shrinking it as it moves horizontally. Run
 * places it at the start and begins the flight, and Update moves and scales it each frame. Half a
 * second after it arrives, CloseFly hides it and calls the callback passed to Run.
 */
using System;
using UnityEngine;

public class ItemMedalEffectFly : MonoBehaviour
{
	public GameObject m_FlyObj;

	public GameObject m_FlyPosBegin;

	public GameObject m_FlyPosEnd;

	/// <summary>
	/// Multiplied by 1000 in Start, so the inspector value of 1 means 1000 units per second.
	/// </summary>
	public float m_FlySpeed = 1f;

	public float m_FlyScale = 0.25f;

	/// <summary>
	/// Horizontal distance between the markers, used to turn horizontal progress into a scale.
	/// </summary>
	private float FlySum;

	private bool isFly;

	public Action m_Func;

	private void Start()
	{
		isFly = false;
		m_FlyObj.SetActive(false);
		m_FlySpeed *= 1000f;
		FlySum = Math.Abs(m_FlyPosEnd.transform.localPosition.x - m_FlyPosBegin.transform.localPosition.x);
	}

	public void Run1()
	{
		Run(delegate
		{
			Debug.Log("执行回调");
		});
	}

	public void Run(Action func)
	{
		m_Func = func;
		// Recomputed here so the scale uses the markers' current positions.
		FlySum = Math.Abs(m_FlyPosEnd.transform.localPosition.x - m_FlyPosBegin.transform.localPosition.x);
		m_FlyObj.transform.localPosition = m_FlyPosBegin.transform.localPosition;
		m_FlyObj.transform.localScale = m_FlyPosBegin.transform.localScale;
		isFly = true;
		m_FlyObj.SetActive(isFly);
	}

	private void Update()
	{
		if (isFly)
		{
			if (m_FlyObj.transform.localScale.x > m_FlyScale && m_FlyObj.transform.localScale.y > m_FlyScale)
			{
				// Scale falls linearly with horizontal progress: with a 400-unit distance, after
				// 100 units the scale is 0.75. Once it reaches m_FlyScale it stays there.
				m_FlyObj.transform.localScale = Vector3.one * (1f - Math.Abs(m_FlyObj.transform.localPosition.x - m_FlyPosBegin.transform.localPosition.x) / FlySum);
			}
			else
			{
				m_FlyObj.transform.localScale = Vector3.one * m_FlyScale;
			}
			m_FlyObj.transform.localPosition = Vector3.MoveTowards(m_FlyObj.transform.localPosition, m_FlyPosEnd.transform.localPosition, m_FlySpeed * Time.deltaTime);
			// MoveTowards lands exactly on the target, so exact equality detects arrival.
			if (m_FlyObj.transform.localPosition.x == m_FlyPosEnd.transform.localPosition.x && m_FlyObj.transform.localPosition.y == m_FlyPosEnd.transform.localPosition.y)
			{
				isFly = false;
				Invoke("CloseFly", 0.5f);
			}
		}
	}

	public void CloseFly()
	{
		m_FlyObj.SetActive(false);
		if (m_Func != null)
		{
			m_Func();
		}
	}
}
