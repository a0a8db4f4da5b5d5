// Stand-in for the Kinect Unity sample scripts BodySourceManager, ColorSourceManager and InfraredSourceManager (outside code, not available here).
// No Kinect sensor is attached here. BodySourceManager plays the skeleton recording that SKELETON_FRAMES names through
// the phone controller's native stand-in (stubs/native/native-lib-kw.c): each game frame it takes the next frame, per
// person 14 (x, y) points (head, shoulder-centre, left shoulder/elbow/wrist, right shoulder/elbow/wrist, left
// hip/knee/ankle, right hip/knee/ankle) in pixels of a 640x480 picture, y counted up; with no file nobody is seen.
// Each point is put back in camera space (metres) at the recording's projection: 2.5 m away, 500 px focal length.
// Colour and infrared give no pictures.
using System.Runtime.InteropServices;
using UnityEngine;
using Windows.Kinect;

public class BodySourceManager : MonoBehaviour
{
    const float Depth = 2.5f, Focal = 500f, CentreX = 320f, CentreY = 240f;

    // The joints (JointType values) each of the 14 points gives: hands and feet sit on wrists and ankles.
    static readonly int[][] PointJoints =
    {
        new[] { 3 }, new[] { 2, 20 }, new[] { 4 }, new[] { 5 }, new[] { 6, 7, 21, 22 }, new[] { 8 }, new[] { 9 },
        new[] { 10, 11, 23, 24 }, new[] { 12 }, new[] { 13 }, new[] { 14, 15 }, new[] { 16 }, new[] { 17 }, new[] { 18, 19 },
    };

    private Body[] data;
    private readonly float[] frame = new float[56];

    [DllImport("native-lib-kw")] private static extern int getSkeletonNum();
    [DllImport("native-lib-kw")] private static extern void getData(float[] data);

    public Body[] GetData()
    {
        return data;
    }

    private void Update()
    {
        int people = getSkeletonNum();
        if (people == 0 && data == null) return;
        getData(frame);
        data = new Body[2];
        for (int p = 0; p < data.Length; p++)
        {
            var body = data[p] = new Body { IsTracked = p < people };
            for (int i = 0; i < PointJoints.Length; i++)
                foreach (int j in PointJoints[i]) body.Joints[(JointType)j] = At(frame[p * 28 + i * 2], frame[p * 28 + i * 2 + 1]);
            // hip centre between the hips, spine between it and the shoulder centre
            var hips = Mid(body.Joints[JointType.HipLeft], body.Joints[JointType.HipRight]);
            body.Joints[JointType.SpineBase] = hips;
            body.Joints[JointType.SpineMid] = Mid(hips, body.Joints[(JointType)2]);
        }
    }

    static Joint At(float x, float y) =>
        new Joint { Position = new CameraSpacePoint { X = (x - CentreX) / Focal * Depth, Y = (y - CentreY) / Focal * Depth, Z = Depth } };

    static Joint Mid(Joint a, Joint b) =>
        new Joint { Position = new CameraSpacePoint { X = (a.Position.X + b.Position.X) / 2, Y = (a.Position.Y + b.Position.Y) / 2, Z = Depth } };
}

public class ColorSourceManager : MonoBehaviour
{
    private Texture2D texture;

    public Texture2D GetColorTexture()
    {
        return texture;
    }
}

public class InfraredSourceManager : MonoBehaviour
{
    private Texture2D texture;

    public Texture2D GetInfraredTexture()
    {
        return texture;
    }
}
