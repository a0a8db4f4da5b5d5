// Stand-in for the Kinect Unity sample scripts BodySourceManager, ColorSourceManager and InfraredSourceManager (outside code, not available here).
// No Kinect sensor is attached here. BodySourceManager plays the skeleton recording that SKELETON_FRAMES names, in the
// format of stubs/native/native-lib-kw.c: one frame a line, "<people> <56 floats>", per person 14 (x, y) points (head,
// shoulder-centre, left shoulder/elbow/wrist, right shoulder/elbow/wrist, left hip/knee/ankle, right hip/knee/ankle) in
// pixels of a 640x480 picture, y counted up; lines that do not start with a number are skipped. It moves to the next
// frame every game frame, looping at the end; with no file nobody is seen. Each point is put back in camera space
// (metres) at the recording's projection: 2.5 m away, 500 px focal length. Colour and infrared give no pictures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
    private List<float[]> frames;
    private int current = -1;

    public Body[] GetData()
    {
        return data;
    }

    private void Update()
    {
        if (frames == null) frames = Read(Environment.GetEnvironmentVariable("SKELETON_FRAMES"));
        if (frames.Count == 0) return;
        float[] frame = frames[current = (current + 1) % frames.Count];
        data = new Body[2];
        for (int p = 0; p < data.Length; p++)
        {
            var body = data[p] = new Body { IsTracked = p < frame[0] };
            for (int i = 0; i < PointJoints.Length; i++)
                foreach (int j in PointJoints[i]) body.Joints[(JointType)j] = At(frame[1 + p * 28 + i * 2], frame[2 + p * 28 + i * 2]);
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

    static List<float[]> Read(string path)
    {
        var list = new List<float[]>();
        if (string.IsNullOrEmpty(path) || !File.Exists(path)) return list;
        foreach (var line in File.ReadLines(path))
        {
            var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || !int.TryParse(parts[0], out _)) continue;
            var frame = new float[57];
            for (int i = 0; i < frame.Length && i < parts.Length; i++) float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out frame[i]);
            list.Add(frame);
        }
        return list;
    }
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
