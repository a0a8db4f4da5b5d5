/// <summary>
/// Three camera quality levels: Low 0, Medium 1 and High 2.
/// </summary>
public enum CameraQuality
{
    Low,
    Medium,
    High,
    
};
