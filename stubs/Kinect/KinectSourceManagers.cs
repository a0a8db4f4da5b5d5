// Stand-in for the Kinect Unity sample scripts BodySourceManager, ColorSourceManager and InfraredSourceManager (outside code, not available here).
// No Kinect sensor is attached here, so they deliver no bodies and no frames.
using UnityEngine;
using Windows.Kinect;

public class BodySourceManager : MonoBehaviour
{
    private Body[] data;

    public Body[] GetData()
    {
        return data;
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
