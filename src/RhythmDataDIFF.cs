/// <summary>
/// AR舞台舞曲的节奏数据, one JSON text (a RhythmLogicData) per difficulty 1 to 4
/// </summary>
public class RhythmDataDIFF
{
    public string Diff1;
    public string Diff2;
    public string Diff3;
    public string Diff4;
}
