/*
 * Sets up the menu scene each time it is entered and picks which page to open. On the first entry
 * of a run it sends analytics points, starts or restarts the device, and opens a song list page
 * chosen by login mode. On later entries it restarts the skeleton if needed and opens the list
 * page that matches the mode and library just played. Every entry then clears the current game
 * mode and background config.
 */
using UnityEngine;
using My_Umeng;

public class InMenuOpen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance011);
        AudioBg.Inst.PreLoadMusic("mainBGM_child");
        AudioBg.Inst.PreLoadMusic("mainBGM_nochild");
        AudioBg.Inst.PreLoadMusic("world_BGM");

        // enterMenuTimes of 0 marks the first menu entry; this branch sets it to 1, and later
        // entries count it up.
        if (GameManager.Ins.enterMenuTimes == 0)
        {
            MyUmeng.Instance.Point_ConnectingDevices();//连接设备时统计
            MyUmeng.Instance.SetUserProfiles("userDeviceType", GameManager.Ins.CurDeviceType.ToString());//用户设备

            // The PlayerPrefs key persists and is saved before the point is sent, so the camera
            // point goes out at most once per stored preferences, and only on TvCamera devices.
            if (!PlayerPrefs.HasKey("SendUvcCameraPoint") && GameManager.Ins.CurDeviceType == DeviceType.TvCamera)
            {
                PlayerPrefs.SetInt("SendUvcCameraPoint", 1);
                PlayerPrefs.Save();
                MyUmeng.Instance.Point_IsUvcCamera();//连接摄像头点位
            }

            if (!DeviceController.Instance.IsLaunchDevice)//如果尚未启动设备,稍后启动
            {
                DeviceController.Instance.DelayLaunch();
            }

            if (DeviceController.Instance.NeedRestartSkeleton)
            {
                DeviceController.Instance.RestartSkeleton();
            }
            
            MyUmeng.Instance.Point_LoginMode();//上报登录模式

            switch (GameManager.Ins.CurLoginMode)
            {
                case LoginMode.WeiXin:
                    GameManager.UIMgr.Add<MenuTodayChallenges>().SetPageInfo("舞曲列表加载页面", "登录页面", "登录页面_微信登录");
                    break;
                case LoginMode.Guest:
                    GameManager.UIMgr.Add<MenuGuestLoading>().SetPageInfo("游客模式舞曲列表加载页面", "登录页面", "登录页面_游客登录");
                    break;
                // An unexpected login mode still opens a page chosen by IsOpenGuest and logs the
                // mode as an error.
                default:
                    if (GlobalGameConfig.Ins.IsOpenGuest)
                    {
                        GameManager.UIMgr.Add<MenuGuestLoading>().SetPageInfo("游客模式舞曲列表加载页面", "登录页面", "登录页面_游客登录");
                    }
                    else
                    {
                        GameManager.UIMgr.Add<MenuTodayChallenges>().SetPageInfo("舞曲列表加载页面", "登录页面", "登录页面_微信登录");
                    }
                    Debug.LogError("InMenuOpen_ curLoginType is wrong: " + GameManager.Ins.CurLoginMode.ToString());
                    break;
            }

            GameManager.Ins.enterMenuTimes = 1;
        }
        else
        {
            if (DeviceController.Instance.NeedRestartSkeleton)
            {
                DeviceController.Instance.RestartSkeleton();
            }
            // On returning to the menu, skeleton calculation is switched off on every device type
            // except Pro and YDMode.
            if (GameManager.Ins.CurDeviceType != DeviceType.Pro && GameManager.Ins.CurDeviceType != DeviceType.YDMode)
            {
                GlobalGameConfig.IsCalculateSkeleton = false;
            }

            GameManager.Ins.enterMenuTimes++;

            // The click name records whether the player left mid-game or from the results screen.
            string clickName = GameManager.Ins.IsExitInGaming ? "核心玩法_中途退出" : "结算界面_退出页面";
            switch (GameManager.Ins.m_CurMode)
            {
                // Unknown modes are handled like NormalMode, and a library other than Children or
                // Classic opens no page.
                case GameMode.NormalMode:
                default:
                    switch (GameManager.Ins.CurDanceLibrary)
                    {
                        case DanceLibrary.Children:
                            GameManager.UIMgr.Add<MenuChildrenDance>().SetPageInfo("儿童舞曲列表页", "结算界面", clickName);
                            break;
                        case DanceLibrary.Classic:
                            GameManager.UIMgr.Add<MenuClassicDance>().SetPageInfo("经典舞曲列表页", "结算界面", clickName);
                            break;
                    }
                    break;
                case GameMode.RhythmMode:
                    GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主界面", "AR结算界面", clickName);
                    break;
            }
        }
        // Reset on every entry, so the next game has to set its mode again.
        GameManager.Ins.m_CurMode = GameMode.None;

        GameManager.StaticDataMgr.CurBgConfig = null;

        // The device ID is set only when no UniqueIdentifier instance exists yet.
        if (!UniqueIdentifier.IsInstance)
        {
            UniqueIdentifier.Ins.SetDeviceUnique();
        }
    }
}
