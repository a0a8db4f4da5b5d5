/*
 * Keeps account state and related notice data. Init resets the manager to an empty user, and Set
 * stores a user and marks hasUser. DanceAnnouncement remembers in PlayerPrefs whether the user
 * chose to hide the announcement, and shows it again on a new day. DanceServiceQr picks a QR
 * address by index and downloads its texture in a coroutine started through this MonoBehaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GameAccountMgr : MonoBehaviour
{
    
    [HideInInspector]
    public bool hasUser = false;
    public GameUserData userData;
    //User GameInfoAnnouncement Reminder Policy and Qr
    public DanceAnnouncement userAnnouncement;
    public DanceReminderPolicy reminderPolicy;
    public DanceServiceQr serviceQr;
    public void Init()
    {
        hasUser = false;
        userData = new GameUserData();
       
    }
    public void Set(GameUserData user)
    {
        hasUser = true;
        userData = user;
    }

    public void LoadQrIcon()
    {
        // The download needs this MonoBehaviour to start the coroutine, since DanceServiceQr is a
        // plain class.
        StartCoroutine(serviceQr.LoadAssetsFromOutside());
    }
}
//公告信息
public class DanceAnnouncement
{
    public bool b_ExistAnnouncement = false;
    public int Id;
    public string content;

    private string LST_LOGIN_DATE = "Last_LoginTime";//up to 24 hours
    private string ANNOUNTMENT_SHOW_STAE = "Announcement_ShowState";//0 for show, 1 for not show
    /// <summary>
    /// Stores the current timestamp together with 1 for "don't show" or 0 for show.
    /// </summary>
    public void SaveShowStatus(bool isDontShow)
    {
        float cutTime = GameManager.TimeStampMark();
        int lattestLoginTime = isDontShow ? 1 : 0;
        PlayerPrefs.SetFloat(LST_LOGIN_DATE, cutTime);
        PlayerPrefs.SetInt(ANNOUNTMENT_SHOW_STAE, lattestLoginTime);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Returns false only when a timestamp from the same day exists and the stored flag is 1; every
    /// other case shows the announcement.
    /// </summary>
    public bool GetShowStatus()
    {
        if (PlayerPrefs.HasKey(LST_LOGIN_DATE))
        {
            float lastLoginTime = PlayerPrefs.GetFloat(LST_LOGIN_DATE);
            bool isTimeout = !GameManager.TimeStampCheckSameDay(lastLoginTime);

            if (isTimeout)//过期了，还是显示公告
            {
                return true;
            }
            else
            {
                if (PlayerPrefs.HasKey(ANNOUNTMENT_SHOW_STAE))
                {
                    int showSetting = PlayerPrefs.GetInt(ANNOUNTMENT_SHOW_STAE);
                    return showSetting == 0;
                }
                else
                    return true;
            }
        }
        else
            return true;
    }

}

//提醒政策
public class DanceReminderPolicy
{
    public int notice_id;
    public List<int> notice_popup_interval = new List<int>();
    public string notice_join_group_limit_daily;
    public string notice_Main_Text;
    public string notice_Sub_Text;
}
//防沉迷 Qr,可能有多个
public class DanceServiceQr
{
    public int index = 0;
    public Texture QrIcon;
    public List<string> qrList = new List<string>();
    /// <summary>
    /// Returns null when the list is null or index is past its end.
    /// </summary>
    public string GetSelectedQr()
    {
        if (qrList != null)
        {
            if (index < qrList.Count)
                return qrList[index];
        }
        return null;
    }

    public System.Collections.IEnumerator LoadAssetsFromOutside()
    {
        string path = GetSelectedQr();
        var www = new WWW(path);
        yield return www;
        // The error is logged even on success; on failure QrIcon is cleared to null.
        Debug.LogWarning("www Error =" + www.error);
        if (string.IsNullOrEmpty(www.error))
        {
            QrIcon = www.texture;
        }
        else
        {
            QrIcon = null;
        }
    }
}
