// The scene builders: scenes are not written; each builder creates the scene's root objects in code,
// as the scene would hold them, from the root descriptions under Resources/Scenes/<scene>/ (which carry
// the Inspector values the code expects).
using System.IO;
using System.Net.Http;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public const string Launch = "S_ZeroLaunch";
        public const string DanceTool = "S_DanceTool";

        static readonly string[][] Roots =
        {
            new[] { Launch, "Telecontroller", "GlobalGameConfig", "USBCameraDetecter", "Main", "UpdateManagerInfo",
                "IMIPlayerManager", "VipResultTrack", "MenuLogUpload", "ShowConsole", "UIHelper", "S_ZeroLaunch" },
            new[] { "S_First", "MGR" },
            new[] { "S_Loading", "InLoading" },
            new[] { "S_InMenu", "InMenuOpen" },
            new[] { "S_InGame", "PlayerRenderer" },
            new[] { "S_ArInGame", "InterlockingMgr" },
            // the developer tools' scenes (started from the command line)
            new[] { DanceTool, "IMIPlayerManager", "DanceToolEditor" },
            new[] { "S_Recorder", "UIRoot", "Recorder" },
        };

        public static void Register()
        {
            SceneManager.ClearSceneBuilders();
            foreach (var scene in Roots)
                SceneManager.RegisterSceneBuilder(scene[0], () =>
                {
                    for (int i = 1; i < scene.Length; i++) Spawn(scene[0], scene[i]);
                    Spawn(scene[0], "Main Camera"); // as in every Unity scene
                    if (scene[0] == DanceTool) DanceToolBody();
                });
        }

        // The editor's body data (DanceToolMgr.m_BodyTxt) is the project file <clip>_BodyData.txt that it rewrites on
        // saving; until a first save, the seeded dance of the clip's name, from the game server.
        static void DanceToolBody()
        {
            var mgr = Object.FindObjectOfType<DanceToolMgr>();
            string name = mgr.m_Video.name, path = Path.Combine(Application.dataPath, name + "_BodyData.txt");
            if (!File.Exists(path))
                using (var http = new HttpClient())
                    File.WriteAllText(path, http.GetStringAsync(UnityWebRequest.ServerOverride + "/dances/" + name + ".body.txt").Result);
            mgr.m_BodyTxt = new TextAsset(File.ReadAllText(path)) { name = name + "_BodyData" };
        }

        static void Spawn(string scene, string root)
        {
            var go = Object.Instantiate(Resources.Load<GameObject>("Scenes/" + scene + "/" + root));
            go.name = root;
        }
    }
}
