/*
 * Registers a handler for one gesture type with the player manager at start, then logs a message
 * when that gesture completes or is cancelled.
 */
using UnityEngine;

public class showGesture : MonoBehaviour
{

	void Start ()
	{
		//WaveHand为例,替换为自行开发的gestureClass。
		IMIPlayerManager.Instance.AddGesture(typeof(VeltaNix.RaiseLeftHandWithProgress), OnPlayerWaveHand);

	}


	/// <param name="g">目标手势</param>
	/// <param name="p">目标手势的player</param>
	/// <param name="State">目标手势状态</param>
	void OnPlayerWaveHand(VeltaNix.CustomGesture g, IPlayerInfo p, VeltaNix.CustomGesture.GestureEvent State)
	{
	// Only Complete and Cancel are handled; any other gesture event state is ignored without
	// logging.
	if (State == VeltaNix.CustomGesture.GestureEvent.Complete)
		{
			//完成励志动作
			Debug.Log("OnPlayerWaveHand-----------------------------------------完成");

		}
		else if (State == VeltaNix.CustomGesture.GestureEvent.Cancel)
		{
			//手势过程
			Debug.Log("OnPlayerWaveHand-----------------------------------------过程");

		}
	}






	void Update () {
		
	}
}
