using System;
using HjStream;
using UnityEngine;

/// <summary>
/// 骨骼设备基类：DeviceController 通过它启动、停止各类骨骼来源（手机、摄像头、YD）
/// </summary>
public abstract class DeviceBase : MonoBehaviour
{
    /// <summary>
    /// Set once any device singleton has been created, so other code can tell that a device owns
    /// the camera.
    /// </summary>
    public static bool IsInstance { get; protected set; }

    /// <summary>
    /// Callback handed to OpenSkeleton; each device runs it once its skeleton size is known.
    /// </summary>
    protected Action initFinishAct;

    /// <summary>
    /// 骨骼数据源宽度
    /// </summary>
    public int SkeletonWidth { get; protected set; }

    /// <summary>
    /// 骨骼数据源高度
    /// </summary>
    public int SkeletonHeight { get; protected set; }

    /// <summary>
    /// 设备画面是否需要镜像
    /// </summary>
    public bool NeedMirror { get; set; }

    /// <summary>
    /// 启动设备
    /// </summary>
    public abstract void Launch();

    /// <summary>
    /// 停止设备
    /// </summary>
    public abstract void Stop();

    /// <summary>
    /// 打开骨骼，完成后回调 finishAct
    /// </summary>
    public abstract void OpenSkeleton(Action finishAct);

    /// <summary>
    /// 关闭骨骼
    /// </summary>
    public abstract void CloseSkeleton();

    /// <summary>
    /// 重启骨骼：关闭后重新打开
    /// </summary>
    public virtual void RestartSkeleton()
    {
        CloseSkeleton();
        OpenSkeleton(null);
    }

    /// <summary>
    /// 暂停骨骼计算
    /// </summary>
    public virtual void PauseSkeleton()
    {
        CloseSkeleton();
    }

    /// <summary>
    /// A device without a camera picture leaves the texture as it is.
    /// </summary>
    public virtual void ShowCameraTexture(UITexture showTex, TextureAspectMode mode = TextureAspectMode.WidthCtrlHeight)
    {
    }

    public virtual void HideCameraTexture()
    {
    }

    /// <summary>
    /// Camera devices count as connected while a camera is detected; devices driven by an app
    /// override this with their own connection state.
    /// </summary>
    public virtual bool HasDeviceConnected()
    {
        return USBCameraDetecter.Instance != null && USBCameraDetecter.Instance.IsDetectedCamera;
    }

    /// <summary>
    /// Only devices that report to a connected app send these; the others have no one to tell.
    /// </summary>
    public virtual void SendEnterGame()
    {
    }

    public virtual void SendExitGame()
    {
    }

    /// <summary>
    /// A skeleton stream for the given number of people, 20 joints each, every slot cleared.
    /// </summary>
    protected static StreamData NewSkeletonStream(int people)
    {
        StreamData data = new StreamData();
        data.skeletonFrame = new ImiSkeletonFrame();
        data.skeletonFrame.skeletonData = new ImiSkeletonData[people];
        for (int i = 0; i < people; i++)
        {
            data.skeletonFrame.skeletonData[i].skeletonPositions = new ImiVector4[20];
            data.skeletonFrame.skeletonData[i].skeletonPositionTrackingState = new ImiSkeletonPositionTrackingState[20];
            ClearSkeleton(data, i);
        }
        return data;
    }

    /// <summary>
    /// Marks one person's slot as not tracked and zeroes its joints.
    /// </summary>
    protected static void ClearSkeleton(StreamData data, int index)
    {
        data.skeletonFrame.skeletonData[index].trackingID = -1;
        data.skeletonFrame.skeletonData[index].trackingState = ImiSkeletonTrackingState.NotTracked;
        for (int i = 0; i < 20; i++)
        {
            data.skeletonFrame.skeletonData[index].skeletonPositions[i] = new ImiVector4();
            data.skeletonFrame.skeletonData[index].skeletonPositionTrackingState[i] = ImiSkeletonPositionTrackingState.NotTracked;
        }
    }
}
