using UnityEngine;

/// <summary>
/// Popup shown when a dance scored nothing: a message and the camera's live picture, so the player
/// can see whether the camera works. Confirm or Back closes it and gives the keys back.
/// </summary>
public class MenuCameraVerify : BaseUI
{
    [SerializeField]
    private UILabel contentLabel;
    [SerializeField]
    private UITexture cameraTexture;

    private int preLayer;

    public static void OpenIt(string content)
    {
        MenuCameraVerify menu = GameManager.UIMgr.Add<MenuCameraVerify>();
        if (menu == null)
        {
            return;
        }
        menu.contentLabel.text = content;
    }

    public override void Init()
    {
        base.Init();
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        DeviceController.Instance.ShowCameraTexture(cameraTexture);
    }

    public override void Close()
    {
        if (DeviceController.IsInstance)
        {
            DeviceController.Instance.HideCameraTexture();
        }
        base.Close();
    }

    private void ClosePage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuCameraVerify>(true);
    }

    #region 事件
    public override void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        ClosePage();
    }

    public override void PrePage()
    {
        base.PrePage();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        ClosePage();
    }
    #endregion
}
