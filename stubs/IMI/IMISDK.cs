// Stand-in for the picture and pose enums of the IMI SDK client (outside code, not available here).
// Values follow the callers: picture type 0 is depth and 1 colour; joints use the 20-joint layout of the skeleton frames.
namespace IMI.SDK
{
    public enum PICTURE_TYPE
    {
        DEPTH = 0,
        COLOR = 1,
    }
}

namespace IMI.SDK.Client
{
    public enum XJ_POSE
    {
        kJointWristLeft = 6,
        kJointWristRight = 10,
        kJointAnkleLeft = 14,
        kJointAnkleRight = 18,
    }
}
