// Stand-in for the Kinect for Windows SDK body types (Windows.Kinect; outside code, not available here).
// JointType values follow the 20-joint skeleton layout the game indexes (LimbsMgr, Limbs); Kinect reports 25 joints.
using System.Collections.Generic;

namespace Windows.Kinect
{
    public enum JointType
    {
        SpineBase = 0,
        SpineMid = 1,
        Head = 3,
        ShoulderLeft = 4,
        ElbowLeft = 5,
        WristLeft = 6,
        ShoulderRight = 8,
        ElbowRight = 9,
        WristRight = 10,
        HipLeft = 12,
        KneeLeft = 13,
        AnkleLeft = 14,
        HipRight = 16,
        KneeRight = 17,
        AnkleRight = 18,
        ThumbRight = 24,
    }

    public struct CameraSpacePoint
    {
        public float X;
        public float Y;
        public float Z;
    }

    public struct Joint
    {
        public CameraSpacePoint Position;
    }

    public class Body
    {
        public bool IsTracked { get; set; }
        public Dictionary<JointType, Joint> Joints { get; } = new Dictionary<JointType, Joint>();
    }
}
