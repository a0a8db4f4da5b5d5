/*
 * Component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class PlaybackUiEffCreater : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
		
	}
}
