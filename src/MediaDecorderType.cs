/// <summary>
/// Decoder support levels: none, H.264 or H.265, with NoneSupport as zero.
/// </summary>
public enum MediaDecorderType
{
    NoneSupport,
    H264Support,
    H265Support,
}
