/*
 * Cuts a 100 by 100 pixel patch out of the color texture from m_ImiColorRenderer. The patch is
 * centred on a player's head when the head can be located, and on the image centre otherwise. Both
 * Shoot overloads follow the same path: find the player's skeleton, project the head joint through
 * mainCamera into viewport coordinates, move that centre back to the middle if the patch would not
 * fit, then copy the pixels into a cached texture slot. Instance stays null until Awake has run.
 */
using UnityEngine;

public class ScreenshootManager : MonoBehaviour {
    public Camera mainCamera;
    public ImiColorRenderer m_ImiColorRenderer;

    private static ScreenshootManager instance = null;

    public static ScreenshootManager Instance
    {
        get
        {
            return instance;
        }
    }
    
    /// <summary>
    /// Holds one reusable 100x100 texture per slot, indexed by the ScreenshootType value or by a
    /// uid, so both indexes must lie in 0..5. A slot is created on first use and overwritten by
    /// every later capture, so a texture returned earlier changes when the same slot is shot again.
    /// </summary>
    Texture2D[] ScreenShoot = new Texture2D[6]; 
    
    public Texture2D Shoot(ScreenshootType stype)
    {
        if (null == m_ImiColorRenderer)
        {
            return null;
        }
        if (null == m_ImiColorRenderer.GetTextureColor())
        {
            return null;
        } 
        // Both stay zero unless a player is found. A head at exactly Vector3.zero is treated as
        // not found and sends the patch to the centre (0.5, 0.5).
        Vector3 vec = Vector3.zero;
        Vector3 viewPos = Vector3.zero;
        switch (stype)
        {
            case ScreenshootType.ScreenshootMain:{
                    IPlayerInfo info = IMIPlayerManager.Instance.GetMainPlayerInfo();
                    if (info != null)
                    {
                        ImiSkeleton[] skeletons = info.GetSkeletons();
                        vec = skeletons[(int)JointIndex.Head].position;
                    }
                    if (mainCamera == null || vec == Vector3.zero)
                        viewPos = new Vector3(0.5f, 0.5f, 0);
                    else
                        viewPos = mainCamera.WorldToViewportPoint(vec);
                    break;
                }
            case ScreenshootType.ScreenshootSub:{
                    IPlayerInfo info = IMIPlayerManager.Instance.GetSubPlayerInfo();
                    if (info != null)
                    {
                        ImiSkeleton[] skeletons = info.GetSkeletons();
                        vec = skeletons[(int)JointIndex.Head].position;
                    }
                    if (mainCamera == null || vec == Vector3.zero)
                        viewPos = new Vector3(0.5f, 0.5f, 0);
                    else
                        viewPos = mainCamera.WorldToViewportPoint(vec);
                    break;
                }
            // These types leave viewPos at (0, 0), which the bounds check below turns into the
            // centre, so they always capture the middle of the image.
            case ScreenshootType.ScreenshootOtherOne:
                break;
            case ScreenshootType.ScreenshootOtherTwo:
                break;
            case ScreenshootType.ScreenshootOtherThree:
                break;
            case ScreenshootType.ScreenshootOtherFour:
                break;
            default: break;
        }  
        ScreenShoot[(int)stype] = ScreenShoot[(int)stype] == null ? new Texture2D(100, 100) : ScreenShoot[(int)stype];
        ScreenShoot[(int)stype].wrapMode = TextureWrapMode.Clamp;
        Texture2D tex = m_ImiColorRenderer.GetTextureColor();
        int imgWidth = tex.width; int imgHeight = tex.height;
        // Rejects any centre whose 50-pixel half-size would leave the image. For example, on a
        // 640x480 texture a viewPos.x of 0.05 gives 32 - 50 < 0, so the centre is reset to (0.5,
        // 0.5).
        if (viewPos.x * imgWidth - 50f < 0 || (1f - viewPos.y) * imgHeight - 50f < 0
            || viewPos.x * imgWidth + 50f > imgWidth || (1f - viewPos.y) * imgHeight + 50f > imgHeight)
            viewPos = new Vector3(0.5f, 0.5f, 0);
        // The row is taken from 1 - viewPos.y. For example, viewPos (0.5, 0.75) on a 640x480
        // texture gives a block starting at column 270, row 70.
        Color[] colors = tex.GetPixels(Mathf.CeilToInt(viewPos.x * imgWidth - 50), Mathf.CeilToInt((1 - viewPos.y) * imgHeight - 50), 100, 100);
        ScreenShoot[(int)stype].SetPixels(colors);
        ScreenShoot[(int)stype].Apply();
        return ScreenShoot[(int)stype];
    }

    /// <summary>
    /// Does the same capture for the player returned by GetPlayerInfoByID, using uid as the cache
    /// slot index.
    /// </summary>
    public Texture2D Shoot(int uid)
    {
        if (null == m_ImiColorRenderer)
        {
            return null;
        }
        if (null == m_ImiColorRenderer.GetTextureColor())
        {
            return null;
        }

        Vector3 vec = Vector3.zero;
        Vector3 viewPos = Vector3.zero;
        IPlayerInfo info = IMIPlayerManager.Instance.GetPlayerInfoByID(uid);
        if (info != null)
        {
            ImiSkeleton[] skeletons = info.GetSkeletons();
            vec = skeletons[(int)JointIndex.Head].position;
        }
        if (mainCamera == null || vec == Vector3.zero)
            viewPos = new Vector3(0.5f, 0.5f, 0);
        else
            viewPos = mainCamera.WorldToViewportPoint(vec);

        ScreenShoot[uid] = ScreenShoot[uid] == null ? new Texture2D(100, 100) : ScreenShoot[uid];
        ScreenShoot[uid].wrapMode = TextureWrapMode.Clamp;
        Texture2D tex = m_ImiColorRenderer.GetTextureColor();
        int imgWidth = tex.width; int imgHeight = tex.height;
        if (viewPos.x * imgWidth - 50f < 0 || (1f - viewPos.y) * imgHeight - 50f < 0
            || viewPos.x * imgWidth + 50f > imgWidth || (1f - viewPos.y) * imgHeight + 50f > imgHeight)
            viewPos = new Vector3(0.5f, 0.5f, 0);
        Color[] colors = tex.GetPixels(Mathf.CeilToInt(viewPos.x * imgWidth - 50), Mathf.CeilToInt((1 - viewPos.y) * imgHeight - 50), 100, 100);
        ScreenShoot[uid].SetPixels(colors);
        ScreenShoot[uid].Apply();

        return ScreenShoot[uid];
    }

    /// <summary>
    /// Each Awake overwrites the static, so the last component to wake becomes Instance.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Update()
    {
    }
}
