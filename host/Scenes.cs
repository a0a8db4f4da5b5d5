// The scene builders: scenes are not written; each builder creates the scene's root objects in code,
// as the scene would hold them, with the Inspector values the code expects.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public const string Launch = "S_ZeroLaunch";

        public static void Register()
        {
            SceneManager.ClearSceneBuilders();
            SceneManager.RegisterSceneBuilder(Launch, () => new GameObject("Launch"));
        }
    }
}
