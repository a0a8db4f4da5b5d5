namespace FENRELIO.Recorder
{
    /// <summary>
    /// 录制工具使用的骨骼设备
    /// </summary>
    public enum Device
    {
        IMI,
        Kinect,
    }
}
