/*
 * Declares the socket read callback signature and a struct that stores one callback together with
 * values for each of its parameters. It also declares enums for authorization and sort order, and
 * body-pose structs whose arrays get fixed lengths for interop marshalling.
 */
using System.Runtime.InteropServices;

namespace At.Networking
{
    public delegate void OnReadSocketDataCallback(bool bSuccess, ushort wMainCmdID,
            ushort wSubCmdID, TorleToReader pszData, int wDataSize);

    /// <summary>
    /// Bundling the delegate with values matching its five parameters lets a read result and its
    /// handler be kept together as one value.
    /// </summary>
    public struct SocketCallback
    {
        public OnReadSocketDataCallback action;
        public bool bSuccess;
        public ushort wMainCmdID;
        public ushort wSubCmdID;
        public TorleToReader pszData;
        public int wDataSize;
    };

}

public enum eAuthorizeType
{
    timeLimit = 0,// 时间段授权.
    permanent = 1 // 永久授权.
};
public enum eOrderType
{
    asc = 0,  // 升序
    desc = 1  // 降序
};


public struct point
{

    public float x;    //人体关节点坐标x，模型坐标[ 0 , 1 de ]的浮点数
    public float y;    //人体关节点坐标y，模型坐标[ 0 , 1 de ]的浮点数
    public bool isVisible; //false为不可见，true为可见
}

public struct bodyInfo
{
    // 某个人形的唯一标识id
    public int id;

    // 某个人形的 3d 骨骼
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
    public point[] keyPoints;

    // 3d骨骼点的数量
    public int keyPointsCount;

};

/// <summary>
/// Marshals as exactly 2 bodyInfo entries of 14 points each, so bodyCount, not the array length,
/// gives the number of detected people.
/// </summary>
public struct humanAction
{
    // 检测到的人形
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public bodyInfo[] bodys;

    // 检测到人的数量
    public int bodyCount;
};


// 关节修正信息
public struct JointInfo
{
    // fix的pos z
    public float fixPosZ;

    // fix的pos y
    public float fixHipPosY;

    //fix的左膝盖y（腿长）
    public float fixLeftKneePosY;

    //fix的右膝盖y（腿长）
    public float fixRightKneePosY;

    //帧数
    public long fixFrameCount;
}
