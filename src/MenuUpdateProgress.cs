using UnityEngine;
using UnityEngine.Networking;

/// <summary>
///     新版本下载进度
/// A panel of the launch scene (beside GlobalGameConfig) that follows
/// GlobalGameConfig.downloadApkRequest while the new apk downloads; the title tells of a failure.
/// Back cancels the update through GlobalGameConfig.CancelUpdate (a forced update quits).
/// </summary>
public class MenuUpdateProgress : MonoBehaviour
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UISlider progressBar;
    [SerializeField]
    private UILabel progressLabel;

    private bool isShow;

    // The panel stays hidden until ShowProgress.
    private void Awake()
    {
        if (!isShow)
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowProgress()
    {
        isShow = true;
        gameObject.SetActive(true);
        SetProgress(0f);
    }

    public void SetTitleLabel(string title)
    {
        titleLabel.text = title;
    }

    void SetProgress(float progress)
    {
        progressBar.value = progress;
        progressLabel.text = (int)(progress * 100f) + "%";
    }

    void Update()
    {
        if (!isShow)
            return;

        UnityWebRequest request = GlobalGameConfig.Ins.downloadApkRequest;
        if (request != null)
        {
            SetProgress(request.downloadProgress);
        }

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton1))
        {
            CancelUpdate();
        }
    }

    void CancelUpdate()
    {
        isShow = false;
        gameObject.SetActive(false);
        GlobalGameConfig.Ins.IsUpdatingApk = false;
        GlobalGameConfig.Ins.CancelUpdate();
    }
}
