/*
 * When X is pressed and DanceToolEditor reports the data ready, resamples the parsed bone lines to
 * a fixed interval. For each target time screeningGap * x + delayGap, it writes the raw line
 * nearest that time to Screening_BodyData through WriteAndReadIO, with line breaks removed. It
 * uses index i in both DataTimes and DataStrs.
 */
using UnityEngine;

public class UtilBodyDataScreening : MonoBehaviour
{
    public float screeningGap;
    public float delayGap;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
            if (MonoSingleton<DanceToolEditor>.instance.IsDataReady)
            {
                FuncScreeningData();
            }
            else { Debug.LogError("Error: Data Not Ready !!! "); }
        }
    }
    void FuncScreeningData()
    {
        int x = 0;
        for (int i = 0; i < DanceStaticData.DataTimes.Count - 1; i++)
        {
            float t1 = DanceStaticData.DataTimes[i];
            float t2 = DanceStaticData.DataTimes[i + 1];
            // With screeningGap 0.5 and delayGap 0.2, the targets are 0.2, 0.7, 1.2 and so on.
            float curT = screeningGap * x + delayGap;
            if (t1 < curT && t2 > curT)
            {
                // The closer of the two frames is written, and a tie writes frame i; for example,
                // t1 1.15 and t2 1.25 around target 1.2 writes frame i.
                bool isToNext = Mathf.Abs(curT - t1) > Mathf.Abs(curT - t2);
                if (isToNext)
                {
                    MonoSingleton<WriteAndReadIO>.instance.WriteIntoTxt(DanceStaticData.DataStrs[i + 1].Replace("\n", string.Empty).Replace("\r", string.Empty), "Screening_BodyData");
                }
                else
                {
                    MonoSingleton<WriteAndReadIO>.instance.WriteIntoTxt(DanceStaticData.DataStrs[i].Replace("\n", string.Empty).Replace("\r", string.Empty), "Screening_BodyData");
                }
                x++;
            }
            else if (t1 > curT)
            {
                // The frame is already past the target. If it is more than screeningGap past, i--
                // makes the loop retry the same pair against the next target and nothing is
                // written for this one; otherwise frame i is written for this target.
                if (Mathf.Abs(curT - t1) > screeningGap)
                {
                    i--;
                }
                else
                {
                    MonoSingleton<WriteAndReadIO>.instance.WriteIntoTxt(DanceStaticData.DataStrs[i].Replace("\n", string.Empty).Replace("\r", string.Empty), "Screening_BodyData");
                }
                x++;
            }
        }
        Debug.LogError("_ _ _ _ 数据过滤完毕，请查看 Screening_BodyData ");
    }
}
