// Stand-in for MyUmeng, the Umeng analytics wrapper (My_Umeng; outside code, not available here).
// No analytics service is reached here: each event is written to the log.
using UnityEngine;

namespace My_Umeng
{
    public class MyUmeng
    {
        private static MyUmeng instance;

        public static MyUmeng Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MyUmeng();
                }
                return instance;
            }
        }

        private static void Log(string name, params object[] args)
        {
            Debug.Log("[Umeng] " + name + "(" + string.Join(", ", args) + ")");
        }

        public void AddEvent(string eventId, string label) { Log("AddEvent", eventId, label); }
        public void SetUserProfiles(string key, string value) { Log("SetUserProfiles", key, value); }
        public void StartPagePoint(string pageName, string pageClass) { Log("StartPagePoint", pageName, pageClass); }
        public void Point_ConnectingDevices() { Log("Point_ConnectingDevices"); }
        public void Point_IsUvcCamera() { Log("Point_IsUvcCamera"); }
        public void Point_LoginMode() { Log("Point_LoginMode"); }
        public void Point_ChoosePlayMode() { Log("Point_ChoosePlayMode"); }
        public void Point_LoginSuc(bool success, string info) { Log("Point_LoginSuc", success, info); }
        public void Point_MainMenuBtnClick(string button) { Log("Point_MainMenuBtnClick", button); }
        public void Point_DanceClick(string mode) { Log("Point_DanceClick", mode); }
        public void Point_VipClick(string place) { Log("Point_VipClick", place); }
        public void Point_VipClick(string place, bool isVip) { Log("Point_VipClick", place, isVip); }
        public void Point_DanceFavorite(string name, string id, string playModel, bool isFavorite) { Log("Point_DanceFavorite", name, id, playModel, isFavorite); }
        public void Point_NoviceGuide(string step, bool quit, bool finish, int seconds) { Log("Point_NoviceGuide", step, quit, finish, seconds); }
        public void Point_VideoSupportResult(bool supported, int type, string info) { Log("Point_VideoSupportResult", supported, type, info); }
        public void Point_VideoDownload(string name, string id, string tagType, int seconds) { Log("Point_VideoDownload", name, id, tagType, seconds); }
        public void Point_VideoPlay(string name, string id, string tagType, int playTime, string percent) { Log("Point_VideoPlay", name, id, tagType, playTime, percent); }
    }
}
