/*
 * Keeps its GameObject alive across scene loads by marking it on Awake.
 */
using DG.Tweening;
using UnityEngine;

public class UIHelper : MonoBehaviour
{
	private void Awake()
	{
		Object.DontDestroyOnLoad(gameObject);		
	}
}
