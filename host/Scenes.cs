// The scene builders: scenes are not written; each builder creates the scene's root objects in code,
// as the scene would hold them, from the root descriptions under Resources/Scenes/<scene>/ (which carry
// the Inspector values the code expects).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public const string Launch = "S_ZeroLaunch";

        static readonly string[][] Roots =
        {
            new[] { Launch, "Telecontroller", "GlobalGameConfig", "USBCameraDetecter", "Main", "UpdateManagerInfo",
                "IMIPlayerManager", "VipResultTrack", "MenuLogUpload", "ShowConsole", "UIHelper", "S_ZeroLaunch" },
            new[] { "S_First", "MGR" },
            new[] { "S_Loading", "InLoading" },
            new[] { "S_InMenu", "InMenuOpen" },
            new[] { "S_InGame", "PlayerRenderer" },
            new[] { "S_ArInGame", "InterlockingMgr" },
        };

        public static void Register()
        {
            SceneManager.ClearSceneBuilders();
            foreach (var scene in Roots)
                SceneManager.RegisterSceneBuilder(scene[0], () =>
                {
                    for (int i = 1; i < scene.Length; i++) Spawn(scene[0], scene[i]);
                    Spawn(scene[0], "Main Camera"); // as in every Unity scene
                });
        }

        static void Spawn(string scene, string root)
        {
            var go = Object.Instantiate(Resources.Load<GameObject>("Scenes/" + scene + "/" + root));
            go.name = root;
        }
    }
}
