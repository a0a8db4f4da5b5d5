/*
 * Spawns a sound object by name and can destroy it after a set number of seconds. The Open
 * overload that takes a duration stamps the start time, and Update compares the elapsed time
 * against the duration each frame. The overload without a duration sets both values to -1, so the
 * object lives until CloseAudio or other code destroys it.
 */
using UnityEngine;

public class AudioTip : BaseT<AudioTip>
{
    public static readonly string Audio_Click_Normal = "Audio_Click_Normal";

    public static readonly string Audio_Click_Failed = "Audio_Click_Failed";
    public static readonly string Audio_Click_BRTW = "Audio_Click_BRTW";


    public const string Audio_Settle_Roll = "Audio_Settle_Roll";
    public const string Audio_Settle_Classic = "Audio_Settle_Classic";
    public const string Audio_Settle_Children = "Audio_Settle_Children";


    public static readonly string Audio_Medal_Failed = "Audio_Medal_Failed";
    public static readonly string Audio_Medal_Normal = "Audio_Medal_Normal";
    public static readonly string Audio_Medal_UpLv = "Audio_Medal_UpLv";
    public static readonly string Audio_Medal_UpExp = "Audio_Medal_UpExp";
    public static readonly string Audio_Medal_Add = "Audio_Medal_Add";
    public static readonly string Audio_Medal_Select = "Audio_Medal_Select";

    /// <summary>
    /// Set to -1 when there is no timer. Update acts only when both this and aliveTime are above
    /// zero.
    /// </summary>
    private float startTime;

    private float aliveTime;

    public static AudioTip Open(string name, float _aliveTime)
    {
        AudioTip audioObj = Create(EAssetType.AudioClip, name, null);
        audioObj.aliveTime = _aliveTime;
        audioObj.startTime = Time.time;
        return audioObj;
    }

    public static AudioTip Open(string name)
    {
        AudioTip audioObj = Create(EAssetType.AudioClip, name, null);
        audioObj.aliveTime = -1;
        audioObj.startTime = -1;
        return audioObj;
    }

    public void CloseAudio()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Example: Open(name, 2f) called at Time.time 10 is destroyed on the first frame after 12. A
    /// duration of zero or less, or a start time of exactly zero, leaves the object alive.
    /// </summary>
    private void Update()
    {
        if (aliveTime > 0 && startTime > 0)
        {
            if (Time.time - startTime > aliveTime)
            {
                Destroy(gameObject);
                // Cleared so that frames before the destroy takes effect do not call Destroy
                // again.
                aliveTime = -1;
            }
        }
    }
}
