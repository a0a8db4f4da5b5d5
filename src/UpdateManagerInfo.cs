/*
 * Keeps one component alive across scene loads and exposes its DownloadType setting through the
 * static Instance set in Awake.
 */
using UnityEngine;

public class UpdateManagerInfo : MonoBehaviour
{
    public static UpdateManagerInfo Instance = null;
    public int DownloadType = 0;   //0代表机型推荐  1代表 高品质

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
