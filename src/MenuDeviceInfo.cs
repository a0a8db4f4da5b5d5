/*
 * Shows a popup of device and account details: network type, chip attribute, GPU, free memory,
 * channel, user id and app version. Init fills these once and scales the popup in from zero, and
 * it raises awakeLayer to 5; Close restores the saved value. Either page input starts a scale-out
 * tween that closes the page when it completes, and isClosing blocks further input until then.
 */
using DG.Tweening;
using UnityEngine;

public class MenuDeviceInfo : BaseUI
{
    [SerializeField]
    private UILabel netInfoLabel;
    [SerializeField]
    private UILabel deviceAttrLabel;
    [SerializeField]
    private UILabel gpuLabel;
    [SerializeField]
    private UILabel romLabel;
    [SerializeField]
    private UILabel channelLabel;
    [SerializeField]
    private UILabel userLabel;
    [SerializeField]
    private UILabel versionLabel;
    [SerializeField]
    private Transform tranRoot;
    int preLayer;
    /// <summary>
    /// True from the start of the scale-out tween until it completes. PrePage and NextPage return
    /// early while it is set, so repeated presses don't start a second close.
    /// </summary>
    bool isClosing;
    public override void Close()
    {
        // The close issued by ClosePage's tween also passes through here, restoring the layer Init
        // replaced.
        GameManager.UIMgr.awakeLayer = preLayer;
        base.Close();
    }

    public override void Init()
    {
        base.Init();
        layer = 5;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;

        netInfoLabel.text = "网络：" + AndroidUtils.GetInstance().GetNetworkType();
        deviceAttrLabel.text = "机芯：" + GlobalGameConfig.Ins.DeviceAttr;
        gpuLabel.text = "GPU：" + SystemInfo.graphicsDeviceName;
        romLabel.text = "ROM：剩余" + AndroidUtils.GetInstance().GetCurAvailableMemSize() + "MB";
        channelLabel.text = "渠道：" + GlobalGameConfig.Ins.UmengName;
        userLabel.text = "我的ID：" + GameManager.Ins.AccountMgr.userData.id;
        versionLabel.text = "V" + Application.version;

        // The root starts at zero scale and grows to full size over 0.2 seconds, with OutBack
        // overshooting briefly before settling.
        tranRoot.localScale = Vector3.zero;
        tranRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).Play();
    }
    void ClosePage()
    {
        isClosing = true;
        tranRoot.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).Play().onComplete = () =>
        {
            isClosing = false;
            GameManager.UIMgr.Close<MenuDeviceInfo>(true);
        };
    }

    #region 继承类方法
    public override void PrePage()
    {
        // base.PrePage runs even while closing; only the ClosePage call is skipped.
        base.PrePage();
        if (isClosing) { return; }
        ClosePage();
    }
    public override void NextPage()
    {
        if (isClosing) { return; }
        ClosePage();
    }
    #endregion
}
