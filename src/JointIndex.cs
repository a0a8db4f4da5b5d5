/// <summary>
/// 关节点索引：玩家 20 个关节点数组（IPlayerInfo.GetPlayerJointsPos / GetPlayerJointsTracked）的下标。
/// Values follow the 20-joint skeleton order (0 hip centre ... 19 right foot); only the joints
/// the game reads by name are listed.
/// </summary>
public enum JointIndex
{
    HipCenter = 0,
    ShoulderCenter = 2,
    Head = 3,
    LeftShoulder = 4,
    LeftElbow = 5,
    LeftWrist = 6,
    LeftHand = 7,
    RightShoulder = 8,
    RightElbow = 9,
    RightWrist = 10,
    RightHand = 11,
    LeftHip = 12,
    LeftKnee = 13,
    RightHip = 16,
    RightKnee = 17,
}
