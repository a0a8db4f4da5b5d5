/*
 * Picks one skeleton-tracking device backend at startup and forwards skeleton, camera-texture and
 * game-state calls to it. InitSkeleton chooses the backend from the sub-channel, camera
 * permission, platform flags, a saved choice under "DeviceChooseKey" or USB camera detection. It
 * stores the backend in the static deviceIns, usually launches it, and opens the skeleton two
 * seconds later through a coroutine. For TvCamera on the older camera model, launching waits until
 * DelayLaunch is called. The other methods null-check deviceIns before delegating, except the
 * mirror and size properties, which need a device assigned first.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 设备管理
/// </summary>
public class DeviceController : MonoBehaviour
{
    private static DeviceController instance;
    private static DeviceBase deviceIns;
    private bool needDelayLaunch = false;
    private bool needHandleData = false;
    private static Action asg;
    private DeviceType curDeviceType = DeviceType.None;
    #region 创建实例
    /// <summary>
    /// Runs as soon as Instance adds the component; keeping the GameObject across scene loads keeps
    /// the static instance pointing at a live object and lets the coroutines started here continue.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public static bool IsInstance
    {
        get { return instance != null; }
    }

    /// <summary>
    /// Creates a GameObject holding the controller on first access; later calls return the same
    /// component, and IsInstance checks for it without creating one.
    /// </summary>
    public static DeviceController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("_DeviceController");
                instance = go.AddComponent<DeviceController>();
            }

            return instance;
        }
    }
    #endregion

    /// <summary>
    /// 是否需要重启骨骼
    /// </summary>
    public bool NeedRestartSkeleton { get; private set; }

    public bool IsLaunchDevice { get; private set; }

    /// <summary>
    /// 初始化骨骼设备
    /// </summary>
    public DeviceType InitSkeleton()
    {
        // Mobile is only the starting value; the two sub-channel branches override it, and
        // otherwise the saved choice or the checks below replace it.
        curDeviceType = DeviceType.Mobile;

        // These two sub-channels skip all detection: both use Device_YD, persist a fixed choice (2
        // with WatchMode, 3 with YDMode), launch at once and open the skeleton after the delay.
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT)
        {
            curDeviceType = DeviceType.WatchMode;
            PlayerPrefs.SetInt("DeviceChooseKey", 2);
            PlayerPrefs.Save();
            deviceIns = Device_YD.Instance;
            deviceIns.Launch();
            IsLaunchDevice = true;
            StartCoroutine(DelayOpenSkeleton());
        }
        else if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_YDAI)
        {
            curDeviceType = DeviceType.YDMode;
            PlayerPrefs.SetInt("DeviceChooseKey", 3);
            PlayerPrefs.Save();
            deviceIns = Device_YD.Instance;
            deviceIns.Launch();
            IsLaunchDevice = true;
            StartCoroutine(DelayOpenSkeleton());
        }
        else
        {
            if (PlayerPrefs.HasKey("DeviceChooseKey"))
            {
                // The saved choice is read here to decide below whether device setup is skipped;
                // the saved-choice branch reads it again.
                curDeviceType = (DeviceType)PlayerPrefs.GetInt("DeviceChooseKey");
                My_Umeng.MyUmeng.Instance.Point_ChoosePlayMode();
            }
            // This sub-channel overwrites the saved choice with 1 and sets the game manager's
            // device type to TvCamera, but curDeviceType keeps the value read above for the rest
            // of this method.
            if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_mobile)
            {
                PlayerPrefs.SetInt("DeviceChooseKey", 1);
                PlayerPrefs.Save();
                // 智能电视版直接使用相机模式
                GameManager.Ins.CurDeviceType = DeviceType.TvCamera;
            }
            // A saved WatchMode choice skips this whole block, so no backend is assigned or
            // launched here and deviceIns keeps whatever it already held.
            if (curDeviceType != DeviceType.WatchMode)
            {
                // Checks run in priority order: no camera permission, then the platform and
                // channel rules that force the Mobile backend, then a saved choice, then USB
                // camera detection; the first two overwrite the saved choice with Mobile.
                if (!GlobalGameConfig.Ins.CameraPermission)
                {
                    Debug.Log($"未得到相机权限   初始化酷玩");
                    curDeviceType = DeviceType.Mobile;
                    deviceIns = EllerixDecive_KW.Instance;
                    PlayerPrefs.SetInt("DeviceChooseKey", (int)curDeviceType);
                    PlayerPrefs.Save();
                }
                else if ((GlobalGameConfig.Ins.PlatformMode == PlatformType.sa && GlobalGameConfig.Ins.CurSubChannel != SubChannel.hj) || (GlobalGameConfig.Ins.IsFenriliaChannel && !GlobalGameConfig.Ins.IsOpenCamera_Weltenia))
                {
                    // Also records that only the Mobile backend is in use, for code that reads
                    // IsOnlyKuwan.
                    GlobalGameConfig.Ins.IsOnlyKuwan = true;
                    curDeviceType = DeviceType.Mobile;
                    deviceIns = EllerixDecive_KW.Instance;
                    PlayerPrefs.SetInt("DeviceChooseKey", (int)curDeviceType);
                    PlayerPrefs.Save();
                }
                else if (PlayerPrefs.HasKey("DeviceChooseKey"))
                {
                    curDeviceType = (DeviceType)PlayerPrefs.GetInt("DeviceChooseKey");

                    // Any saved value other than TvCamera, including numbers outside the enum,
                    // falls back to Mobile with EllerixDecive_KW.
                    switch (curDeviceType)
                    {
                        case DeviceType.TvCamera:
                            {
                                // The TvCamera backend is chosen by channel first, then by camera
                                // model; only the SkeletonTools fallback sets NeedRestartSkeleton.
                                if (GlobalGameConfig.Ins.IsHuaWeiChannel)
                                {
                                    deviceIns = ImiDevice_HW.Instance;
                                }
                                else if (GlobalGameConfig.Ins.IsSkyworthChannel)
                                {
                                    deviceIns = VALLANIXDevice_CW.Instance;
                                }
                                else if (GlobalGameConfig.Ins.IsNewCameraModel)
                                {
                                    deviceIns = ImiDecive.Instance;
                                }
                                else
                                {
                                    NeedRestartSkeleton = true;
                                    deviceIns = SkeletonTools.Ins;
                                }
                            }
                            break;
                        case DeviceType.Mobile:
                        default:
                            curDeviceType = DeviceType.Mobile;
                            deviceIns = EllerixDecive_KW.Instance;
                            break;
                    }
                    My_Umeng.MyUmeng.Instance.Point_ChoosePlayMode();
                }
                else
                {
                    // First run without a saved choice: a detected USB camera gives TvCamera with
                    // the same backend selection as the saved-choice branch, otherwise Mobile; the
                    // result is saved so later runs take the saved-choice branch.
                    if (USBCameraDetecter.Instance.IsDetectedCamera)
                    {
                        curDeviceType = DeviceType.TvCamera;
                        if (GlobalGameConfig.Ins.IsHuaWeiChannel)
                        {
                            deviceIns = ImiDevice_HW.Instance;
                        }
                        else if (GlobalGameConfig.Ins.IsSkyworthChannel)
                        {
                            deviceIns = VALLANIXDevice_CW.Instance;
                        }
                        else if (GlobalGameConfig.Ins.IsNewCameraModel)
                        {
                            deviceIns = ImiDecive.Instance;
                        }
                        else
                        {
                            NeedRestartSkeleton = true;
                            deviceIns = SkeletonTools.Ins;
                        }
                    }
                    else
                    {
                        curDeviceType = DeviceType.Mobile;
                        deviceIns = EllerixDecive_KW.Instance;
                    }
                    PlayerPrefs.SetInt("DeviceChooseKey", (int)curDeviceType);
                    PlayerPrefs.Save();
                }
                // TvCamera on the older camera model (ImiDevice_HW, VALLANIXDevice_CW or
                // SkeletonTools) is not launched here; needDelayLaunch lets DelayLaunch launch it
                // later, while every other case launches now.
                if (!GlobalGameConfig.Ins.IsNewCameraModel && curDeviceType == DeviceType.TvCamera)
                {
                    needDelayLaunch = true;
                }
                else
                {
                    deviceIns.Launch();
                    IsLaunchDevice = true;
                    StartCoroutine(DelayOpenSkeleton());
                }
            }

        }
        Debug.Log($"subchannel:{GlobalGameConfig.Ins.CurSubChannel}  curDeviceType:{curDeviceType}   needDelayLaunch:{needDelayLaunch}");
        return curDeviceType;
    }

    /// <summary>
    /// Waits two seconds after Launch before opening the skeleton; it runs on this component, so it
    /// stops if the GameObject is destroyed or deactivated.
    /// </summary>
    private IEnumerator DelayOpenSkeleton()
    {
        yield return new WaitForSeconds(2);
        OpenSkeleton();
    }

    /// <summary>
    /// Acts only when InitSkeleton deferred the launch and assigned a device, then follows the same
    /// launch and delayed-open sequence as the immediate path.
    /// </summary>
    public void DelayLaunch()
    {
        if (deviceIns != null && needDelayLaunch)
        {
            deviceIns.Launch();
            IsLaunchDevice = true;
            StartCoroutine(DelayOpenSkeleton());
        }
    }

    /// <summary>
    /// 打开骨骼
    /// </summary>
    public void OpenSkeleton()
    {
        if (deviceIns != null)
        {
            Action action = null;

            // Checks the game manager's device type rather than curDeviceType, so the
            // vallanix_mobile TvCamera setting also gets the render setup; other modes pass a null
            // callback.
            if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera || GameManager.Ins.CurDeviceType == DeviceType.YDMode)
            {
                action = () =>
                {
                    SkeletonRenderer.SetRender(new Vector2(-828, -465), 458, 256, 0.56f);
                };
            }


            deviceIns.OpenSkeleton(action);

        }
    }
    /// <summary>
    /// 关闭骨骼
    /// </summary>
    public void CloseSkeleton()
    {
        // The global flag is cleared even when no device is assigned.
        GlobalGameConfig.IsCalculateSkeleton = false;
        if (deviceIns != null)
        {
            deviceIns.CloseSkeleton();
        }
    }

    /// <summary>
    /// 重启骨骼，该方式为暂时需要仅在特定模式下使用，骨骼连接错误时没必要使用（可以自动恢复）
    /// </summary>
    public void RestartSkeleton()
    {
        if (deviceIns != null)
        {
            deviceIns.RestartSkeleton();
        }
    }

    public void PauseSkeleton()
    {
        if (deviceIns != null)
        {
            deviceIns.PauseSkeleton();
        }
    }

    /// <summary>
    /// 销毁骨骼
    /// </summary>
    public void DestroySkeleton()
    {
        // Stop is called only on a launched device, so a deferred TvCamera backend that never went
        // through DelayLaunch is only closed.
        CloseSkeleton();
        if (deviceIns != null && IsLaunchDevice)
        {
            deviceIns.Stop();
        }
    }
    /// <summary>
    /// 把相机画面填入界面对象（仅支持2块UITexture对象显示同一画面）
    /// </summary>
    /// <param name="showTex">填充纹理显示的对象</param>
    public void ShowCameraTexture(UITexture showTex, TextureAspectMode mode = TextureAspectMode.WidthCtrlHeight)
    {
        if (deviceIns != null)
        {
            deviceIns.ShowCameraTexture(showTex, mode);
        }
    }

    public void HideCameraTexture()
    {
        if (deviceIns != null)
        {
            deviceIns.HideCameraTexture();
        }
    }

    /// <summary>
    /// 用来判断设备是否有连接且在使用，遮罩关闭后出现相机等待界面用
    /// WatchServer中，目前为人物是否初始化完成
    /// </summary>
    /// <returns></returns>
    public bool HasDeviceConnected()
    {
        // Returns false when no backend has been assigned, for example after a saved WatchMode
        // choice outside the two YD sub-channels.
        if (deviceIns != null)
        {
            return deviceIns.HasDeviceConnected();
        }
        return false;
    }

    /// <summary>
    /// 发送是否进入游戏
    /// </summary>
    public void SendEnterGame()
    {
        if (deviceIns != null)
        {
            deviceIns.SendEnterGame();
        }
    }

    /// <summary>
    /// 发送是否退出游戏
    /// </summary>
    public void SendExitGame()
    {
        if (deviceIns != null)
        {
            deviceIns.SendExitGame();
        }
    }

    /// <summary>
    /// 设置需要处理数据
    /// </summary>
    /// <param name="state"></param>
    public void SetHandleData(bool state)
    {
        // Only stores the flag; NeedHandleData exposes it to other code.
        needHandleData = state;
    }

    /// <summary>
    /// 结果需要处理数据
    /// </summary>
    public bool NeedHandleData { get { return needHandleData; } }

    /// <summary>
    /// 当前设备类型
    /// </summary>
    /// <returns></returns>
    public DeviceType GetCurDeviceType { get { return curDeviceType; } }

    /// <summary>
    /// 设备是否需要镜像
    /// </summary>
    public bool NeedMirror { get { return deviceIns.NeedMirror; } }

    /// <summary>
    /// 骨骼宽度
    /// </summary>
    public int SkeletonWidth { get { return deviceIns.SkeletonWidth; } }

    /// <summary>
    /// 骨骼高度
    /// </summary>
    public int SkeletonHeight { get { return deviceIns.SkeletonHeight; } }
}
