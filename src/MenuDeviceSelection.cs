/*
 * Shows two device cards. Pressing Q or E enlarges one card, shrinks the other, and copies the
 * chosen card's name and description into the title and info labels. Init fills the cards and
 * blanks the labels, and Start calls it.
 */
using UnityEngine;

public class MenuDeviceSelection : BaseUI
{
    public ItemDevice device1;
    public ItemDevice device2;
    public UILabel lbTitle;
    public UILabel lbInfo;
    /// <summary>
    /// Null until Q or E is first pressed; SetInfo is only reached after it is assigned.
    /// </summary>
    private ItemDevice selectedDevice;


    public override void Init()
    {
        device1.Set("A100", "体感摄像头，结构光获取环境信息");
        device2.Set("MR芯片", "自研MR芯片，期待甚多");
        lbTitle.text = string.Empty;
        lbInfo.text = string.Empty;
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            device1.SetBig();
            device2.SetSmall();
            selectedDevice = device1;
            SetInfo();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            device2.SetBig();
            device1.SetSmall();
            selectedDevice = device2;
            SetInfo();
        }
    }

    void SetInfo()
    {
        lbTitle.text = selectedDevice.deviceName;
        lbInfo.text = selectedDevice.deviceInfo;
    }

    #region 继承类方法
    public override void NextPage()
    {
    }
    public override void PrePage()
    {
        base.PrePage();
    }
    #endregion
}
