// Stand-in for Unity's UnityEngine.Application and RuntimePlatform (outside code, not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string dataFolder;
        static string resourcesFolder;
        static LogCallback logHandler;
        static bool listening;
        [ThreadStatic] static bool inCallback;
        static LogCallback threadedLogHandler;
        static readonly HashSet<UserAuthorization> granted = new HashSet<UserAuthorization>();

        // Host-facing: the folder that holds everything the app writes (paths below, playerprefs.json).
        public static string DataFolder
        {
            get => dataFolder ??= Path.Combine(Path.GetTempPath(), "dance-game-data");
            set => dataFolder = value;
        }

        // Host-facing: the folder that Resources.Load reads.
        public static string ResourcesFolder
        {
            get => resourcesFolder ??= FindResourcesFolder();
            set => resourcesFolder = value;
        }

        static string FindResourcesFolder()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
                        return Path.Combine(dir.FullName, "Resources");
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        }

        static string Folder(string sub)
        {
            string path = Path.Combine(DataFolder, sub);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string persistentDataPath => Folder("files");
        public static string temporaryCachePath => Folder("cache");
        public static string dataPath => Folder("data");
        public static string streamingAssetsPath => Folder("StreamingAssets");

        /// <summary>
        /// Always Android in this stub; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Version and identifier are fixed strings here, unlike Unity, which takes both from the
        /// project's player settings.
        /// </summary>
        public static string version => "1.0.0";
        public static string identifier => "com.welvovio.justdance";
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineHost.Quit();

        public static void RegisterLogCallback(LogCallback handler)
        {
            Listen();
            logHandler = handler;
        }

        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            Listen();
            threadedLogHandler = handler;
        }

        static void Listen()
        {
            if (listening) return;
            listening = true;
            Debug.MessageLogged += CallLogCallbacks;
        }

        static void CallLogCallbacks(string condition, string stackTrace, LogType type)
        {
            if (inCallback) return;
            inCallback = true;
            try
            {
                logHandler?.Invoke(condition, stackTrace, type);
                threadedLogHandler?.Invoke(condition, stackTrace, type);
            }
            finally { inCallback = false; }
        }

        /// <summary>
        /// Every mode is granted at once and a finished operation returned, unlike Unity, where the
        /// user may be asked and may refuse.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            lock (granted) granted.Add(mode);
            return AssetOps.Done();
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            lock (granted) return granted.Contains(mode);
        }
    }
}
