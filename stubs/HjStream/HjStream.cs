// Stand-in for the HjStream skeleton stream types of the IMI/Hj body-tracking SDK (outside code, not available here).
namespace HjStream
{
    public struct ImiVector4
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }

    public struct ImiVector4I
    {
        public int x;
        public int y;
        public int z;
        public int w;
    }

    // Callers spell the members several ways; each spelling is an alias with the same value.
    public enum ImiSkeletonTrackingState
    {
        NotTracked = 0,
        ImiSkeletonNotTracked = NotTracked,
        SKLETON_NOT_TRACKED = NotTracked,
        IMI_SKELETON_NOT_TRACKED = NotTracked,
        NONE = NotTracked,
        Untracked = NotTracked,
        Tracked = 2,
        ImiSkeletonTracked = Tracked,
        SKLETON_TRACKED = Tracked,
        IMI_SKELETON_TRACKED = Tracked,
        TRACKED = Tracked,
    }

    // Tracked is 2: HandMouse compares the joint state cast to int with 2.
    public enum ImiSkeletonPositionTrackingState
    {
        NotTracked = 0,
        ImiSkeletonPositionNotTracked = NotTracked,
        SkeletonPositionNotTracked = NotTracked,
        IMI_SKELETON_POSITION_NOT_TRACKED = NotTracked,
        Tracked = 2,
        ImiSkeletonPositionTracked = Tracked,
        SkeletonPositionTracked = Tracked,
        IMI_SKELETON_POSITION_TRACKED = Tracked,
        kImiSkelPositionTracked = Tracked,
    }

    public enum ImiSkeletonJoint
    {
        kImiSkelJointCount = 20,
    }

    public enum PixelFormat
    {
        IMI_PIXEL_FORMAT_DEPTH_1_MM,
        IMI_PIXEL_FORMAT_COLOR_RED_GREEN_BLUE_ALPHA_8888,
    }

    public struct ImiSkeletonData
    {
        public ImiSkeletonTrackingState trackingState;
        public int trackingID;
        public ImiVector4 position;
        public ImiVector4[] skeletonPositions;
        public ImiSkeletonPositionTrackingState[] skeletonPositionTrackingState;
    }

    public class ImiSkeletonFrame
    {
        public ImiSkeletonData[] skeletonData;
    }
}
