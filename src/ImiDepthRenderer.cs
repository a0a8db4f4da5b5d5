/*
 * Draws the depth stream into a texture that is limited to the users chosen by m_UserExtractMode.
 * On each frame, UpdateDepthData either copies the raw bytes unchanged in ALL mode, or looks up
 * the main and sub player IDs from IMIPlayerManager and builds a filtered buffer. b_RGBDepth
 * chooses between DepthUtil.GetUserRGBDepth2 and HjUtils.ForegroundDepth for that buffer. OnEnable
 * gives the texture to a UITexture on the same object.
 */
using UnityEngine;
using UnityEngine.Events;
using HjStream;

public class ImiDepthRenderer : MonoBehaviour
{
    //结果数据
    private Texture2D TexDepth2D;
    public ImiConfigs.UserExtractMode m_UserExtractMode;
    /// <summary>
    /// The single user kept in Custom_USER mode; -1 means no user is chosen.
    /// </summary>
    public int m_CustomID = -1;

    //颜色事件
    public TextureEvent m_TextureEvent;       //变化
    private StreamData m_StreamDataQueue;      //流数据
    private UITexture ui;
    /// <summary>
    /// Picks the builder for the filtered buffer: DepthUtil.GetUserRGBDepth2 when true,
    /// HjUtils.ForegroundDepth when false.
    /// </summary>
    public bool b_RGBDepth = true;

    [System.Serializable]
    public class TextureEvent : UnityEvent<Texture2D> { }   //变化

    private void Awake()
    {
    }

    /// <summary>
    /// Runs on every enable, not only the first, so the UITexture is pointed at the texture again
    /// each time.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("ImiDepthRenderer===Start============================================" + gameObject.name);
        ui = GetComponent<UITexture>();
        if (ui != null)
        {
            ui.mainTexture = TexDepth2D;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs every frame; UpdateDepthData returns at once while no stream is set.
        UpdateDepthData();
    }

    public void UpdateDepthData()
    {
        if (m_StreamDataQueue == null)
        {
            return;
        }
        try
        {
            StreamData stream = m_StreamDataQueue;
            if (stream.data == null)
            {
                return;
            }
            if (m_UserExtractMode == ImiConfigs.UserExtractMode.ALL)
            {
                // The raw copy needs the stream's byte count to match the texture's size and
                // format, or LoadRawTextureData fails and the catch below rethrows.
                TexDepth2D.LoadRawTextureData(stream.data);
                TexDepth2D.Apply();
            }
            else if (m_UserExtractMode != ImiConfigs.UserExtractMode.ALL)
            {
                int userOneId = -1;
                int userTwoId = -1;

                // BOTH_USER fills both IDs, MAIN_USER fills only the first and SUB_USER only the
                // second. Any other mode, Custom_USER included, leaves both at -1.
                switch (m_UserExtractMode)
                {
                    case ImiConfigs.UserExtractMode.BOTH_USER:
                        userOneId = IMIPlayerManager.Instance.GetMainPlayerId();
                        userTwoId = IMIPlayerManager.Instance.GetSubPlayerId();
                        break;
                    case ImiConfigs.UserExtractMode.MAIN_USER:
                        userOneId = IMIPlayerManager.Instance.GetMainPlayerId();
                        break;
                    case ImiConfigs.UserExtractMode.SUB_USER:
                        userTwoId = IMIPlayerManager.Instance.GetSubPlayerId();
                        break;
                }

                byte[] data = null;
                // Because the switch has no Custom_USER case, userOneId is still -1 here.
                if (m_UserExtractMode == ImiConfigs.UserExtractMode.Custom_USER)
                {
                    if (b_RGBDepth)
                    {
                        // In this mode the ID array is therefore {-1, m_CustomID}, and m_CustomID
                        // is also passed separately.
                        data = DepthUtil.GetUserRGBDepth2(stream.data, stream.width, stream.height, new int[] { userOneId, m_CustomID }, m_CustomID, false);

                    }
                    else
                    {
                        // Only m_CustomID is passed as a user; the second slot is -1 and the last
                        // argument is 1.
                        data = HjUtils.ForegroundDepth(stream.data, stream.width, stream.height, m_CustomID, -1, 1);
                    }
                }
                else
                {
                    if (b_RGBDepth)
                    {
                        data = DepthUtil.GetUserRGBDepth2(stream.data, stream.width, stream.height, new int[] { userOneId, userTwoId }, userOneId, true);
                    }
                    else
                    {
                        // The enum's numeric value is passed as the last argument.
                        data = HjUtils.ForegroundDepth(stream.data, stream.width, stream.height, userOneId, userTwoId, (int)m_UserExtractMode);
                    }

                }
                TexDepth2D.LoadRawTextureData(data);
                TexDepth2D.Apply();
            }
        }
        catch
        {
            // The error is logged and then rethrown, so Unity still reports the original
            // exception.
            Debug.LogError("Error loading texture data, check texture and stream formats");
            throw;
        }
    }
    public Texture2D GetTextureDepth()
    {
        return TexDepth2D;
    }

    public void AddTextureEvent(UnityAction<Texture2D> tex_event)
    {
        m_TextureEvent.AddListener(tex_event);
    }
    public void RemoveAllTextureEvent()
    {
        m_TextureEvent.RemoveAllListeners();
    }

    private void OnDestroy()
    {
    }

}
