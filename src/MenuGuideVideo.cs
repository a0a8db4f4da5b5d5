/*
 * Plays a guide video preview and shows whether a device is connected. Init checks the connection
 * once. If no device is connected yet, it registers ConnectCallBack so that a later connection
 * runs SetConnectState again. A connected state shows the success text and closes the page after
 * one second. Close stops the camera preview, clears its drawing and resumes the dance video
 * before the base close runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MenuGuideVideo : BaseUI
{
    [SerializeField] private UILabel connectLabel;
    [SerializeField] private GameObject waitConnectGo;
    [SerializeField] private GameObject connectSucGo;

    public override void Close()
    {
        ImiMediaView.Instance.StopPreview();
        ImiMediaView.Instance.ClearDraw();
        GameManager.Ins.PlayDanceVideo();
        base.Close();
    }

    public override void Init()
    {
        base.Init();
        GameManager.VideoMgr.SetReadyGuideVideoConfig();
        GameManager.VideoMgr.PlayPreview($"{GlobalGameConfig.HttpHeader}://media-assets.example/constantURL/guide/common/NoviceGuide.mp4");
        SetConnectState(DeviceController.Instance.HasDeviceConnected());
    }

    private void SetConnectState(bool state)
    {
        // Unity's overloaded equality reports a destroyed component as null, so a connection
        // callback that arrives after the page is gone returns here instead of touching destroyed
        // objects.
        if (this == null)
        {
            return;
        }
        if (state)
        {
            waitConnectGo.SetActive(false);
            connectLabel.text = $"连接成功，正在进入舞曲";
            connectSucGo.SetActive(true);
            StartCoroutine(DelayEnter());
        }
        else
        {
            connectSucGo.SetActive(false);
            connectLabel.text = "等待连接";
            waitConnectGo.SetActive(true);
            // Listens for a TvCamera when that is the current device type, and for Mobile
            // otherwise.
            GameManager.Ins.AddDeviceCallBack(GameManager.Ins.CurDeviceType == DeviceType.TvCamera ? DeviceType.TvCamera : DeviceType.Mobile, ConnectCallBack);
        }
    }

    private IEnumerator DelayEnter()
    {
        // The one-second wait keeps the success text visible before the page closes itself.
        yield return new WaitForSeconds(1f);
        GameManager.UIMgr.Close<MenuGuideVideo>();
    }

    private void ConnectCallBack(bool state)
    {
        SetConnectState(state);
    }

    public override void NextPage()
    {
        GameManager.UIMgr.Close<MenuGuideVideo>();
    }

    public override void PrePage()
    {
        base.PrePage();
        GameManager.UIMgr.Close<MenuGuideVideo>();
    }
}
