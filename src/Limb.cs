public enum Limb
{
    Left_Forearm = 0,      // 左小臂
    Left_Forearm_Wrist,
    Left_Postbrachium,     // 左大臂
    Right_Forearm,   // 右小臂
    Right_Forearm_Wrist,
    Right_Postbrachium,   // 右大臂
    Left_Calf,   // 左小腿
    Left_Calf_Ankle,
    Left_Thigh,  // 左大腿
    Right_Calf,  // 右小腿
    Right_Calf_Ankle,
    Right_Thigh, // 右大腿
    Spine,       // 左右盆轴连线中点和肩轴连线中点的连线，相当于脊椎
    /// <summary>
    /// Count is 13, one more than Spine, so new limbs go before it.
    /// </summary>
    Count
}
