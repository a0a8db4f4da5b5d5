/*
 * Replays a scale tween on a fixed beat taken from the editor video's time. Beats fall at
 * showStartTime + showGap * n and are moved earlier by aheadTime.
 */
using UnityEngine;

public class UtilRhythmShows : MonoBehaviour
{
    public TweenScale ts;
    public float showStartTime;
    public float showGap;
    /// <summary>
    /// 提前播放时间（骨骼表演）
    /// </summary>
    public float aheadTime;

    double curTime;
    double lstCheckTime;
    int value;

    void Start()
    {
        value = 0;
    }

    public void Update()
    {
        curTime = MonoSingleton<DanceToolEditor>.instance.vPlayer.time;
        // While the video time is 0 or less, nothing runs and lstCheckTime isn't updated.
        if (curTime > 0)
        {
            // Skips beats already behind the previous frame's time, for example after a forward
            // seek, so that only a beat crossed since the last frame plays.
            while (showGap > 0 && lstCheckTime > showStartTime + showGap * value - aheadTime)
            {
                value++;
            }
            // A beat fires when it lies between the last frame's time and now; with start 1, gap
            // 0.5 and ahead 0.2, the beats are 0.8, 1.3 and 1.8.
            if (curTime >= showStartTime + showGap * value - aheadTime && lstCheckTime <= showStartTime + showGap * value - aheadTime)
            {
                ts.ResetToBeginning();
                ts.PlayForward();
                Debug.LogError(curTime + "____" + value);
                value++;
            }
            lstCheckTime = curTime;
        }
    }
}
