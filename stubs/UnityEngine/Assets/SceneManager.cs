// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene) (outside code, not available here):
// a scene is a builder registered by the host that creates the scene's root objects in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        sealed class PendingLoad
        {
            public string Name;
            public AsyncOperation Operation;
            public int Frames;
        }

        static readonly Dictionary<string, (int index, Action build)> builders = new Dictionary<string, (int, Action)>();
        static readonly List<PendingLoad> pending = new List<PendingLoad>();
        static Scene active = new Scene(null, -1);
        static bool hooked;

        // Host-facing: the code that creates the named scene's root objects.
        public static void RegisterSceneBuilder(string sceneName, Action builder)
        {
            int index = builders.TryGetValue(sceneName, out var old) ? old.index : builders.Count;
            builders[sceneName] = (index, builder);
        }

        // Host-facing: forgets all builders and any load not yet done.
        public static void ClearSceneBuilders()
        {
            builders.Clear();
            pending.Clear();
            active = new Scene(null, -1);
        }

        public static Scene GetActiveScene() => active;

        // Like Unity: the load happens at the end of the current frame.
        public static void LoadScene(string sceneName)
        {
            if (Known(sceneName)) Queue(new PendingLoad { Name = sceneName });
        }

        // Progress climbs to 0.9 over a few frames; the scene is then loaded once allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName)) return null;
            var load = new PendingLoad { Name = sceneName, Operation = new AsyncOperation() };
            Queue(load);
            return load.Operation;
        }

        static bool Known(string sceneName)
        {
            if (sceneName != null && builders.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        static void Queue(PendingLoad load)
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.EndOfFrame += OnEndOfFrame;
            }
            pending.Add(load);
        }

        static void OnEndOfFrame()
        {
            foreach (var load in pending.ToArray())
            {
                if (load.Operation != null)
                {
                    load.Frames++;
                    load.Operation.SetProgress(Math.Min(0.9f, 0.3f * load.Frames));
                    if (load.Frames < 3 || !load.Operation.allowSceneActivation) continue;
                }
                pending.Remove(load);
                Load(load.Name);
                load.Operation?.SetDone();
            }
        }

        static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out var entry))
            {
                Debug.LogError("Scene '" + sceneName + "' has no builder any more.");
                return;
            }
            EngineHost.DestroySceneObjects();
            active = new Scene(sceneName, entry.index);
            try { entry.build(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
