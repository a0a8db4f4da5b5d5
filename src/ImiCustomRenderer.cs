/*
 * Draws the depth stream into a texture and keeps only players who stand inside a configured floor
 * area. Update calls UpdateDepthData whenever a stream is set. In Custom_USER mode, that method
 * rebuilds m_CustomID from IMIPlayerManager's players, skipping filtered IDs and anyone outside
 * isPlayerInArea, and passes the first two IDs to HjUtils.ForegroundDepth. Start gives the texture
 * to a UITexture on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using HjStream;

public class ImiCustomRenderer : MonoBehaviour
{
    //结果数据
    private Texture2D TexDepth2D;

    [Title("有效区域", "ffffff")]
    public ValidArea m_ValidArea;
    /// <summary>
    /// This field is private and not serialized, so the inspector cannot change it; it starts as
    /// Custom_USER.
    /// </summary>
    private ImiConfigs.UserExtractMode m_UserExtractMode = ImiConfigs.UserExtractMode.Custom_USER;

    //颜色事件
    public TextureEvent m_TextureEvent;       //变化
    private StreamData m_StreamDataQueue;      //流数据

    [Title("过滤ID", "ffffff")]
    public List<int> m_FilterID = new List<int>();
    /// <summary>
    /// Rebuilt on every UpdateDepthData call in Custom_USER mode, so it holds only the players
    /// found in the area on the latest frame.
    /// </summary>
    public List<int> m_CustomID = new List<int>();
    private UITexture ui = null;

    [System.Serializable]
    public class TextureEvent : UnityEvent<Texture2D> { }   //变化

    [System.Serializable]
    public struct ValidArea
    {
        public float m_Left;
        public float m_Right;
        public float m_Front;
    }
    /// <summary>
    /// True when the latest update found at least one unfiltered player inside the area.
    /// </summary>
    public bool HasOthers
    {
        get
        {
            return m_CustomID.Count > 0;
        }
    }
    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        ui = GetComponent<UITexture>();
        if (ui != null)
        {
            ui.mainTexture = TexDepth2D;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_StreamDataQueue != null)
        {
            UpdateDepthData();
        }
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
                TexDepth2D.LoadRawTextureData(stream.data);
                TexDepth2D.Apply();
            }
            else if (m_UserExtractMode == ImiConfigs.UserExtractMode.Custom_USER)
            {
                // Clearing first drops players who have left the area since the last frame.
                m_CustomID.Clear();
                foreach (var item in IMIPlayerManager.Instance.GetAllPlayerInfo().Values)
                {
                    // An ID in m_FilterID is never passed on, even when that player stands inside
                    // the area.
                    if (m_FilterID.Contains(item.GetUserId())) continue;
                    bool flag = isPlayerInArea(item.GetPlayerPosition());
                    if (flag) m_CustomID.Add(item.GetUserId());
                }

                // Only the first two matches are used, and -1 fills any empty place. If players 5,
                // 7 and 9 are in the area, 5 and 7 are passed and 9 is ignored.
                byte[] data2 = HjUtils.ForegroundDepth(stream.data, stream.width, stream.height, m_CustomID.Count > 0 ? m_CustomID[0] : -1, m_CustomID.Count > 1 ? m_CustomID[1] : -1, 4);
                TexDepth2D.LoadRawTextureData(data2);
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

    public bool isPlayerInArea(Vector3 playerPos)
    {
        // All bounds are exclusive, and the far z bound is fixed at 4. With left -1, right 1 and
        // front 1, x 0.5 with z 2 is inside, while z 4 is outside.
        return playerPos.x > m_ValidArea.m_Left && playerPos.x < m_ValidArea.m_Right && playerPos.z > m_ValidArea.m_Front && playerPos.z < 4f;
    }
}
