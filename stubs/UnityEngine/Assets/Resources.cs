// Stand-in for Unity's UnityEngine.Resources (outside code, not available here): reads files under Application.ResourcesFolder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        const string PrefabExtension = ".prefab.json";
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || systemTypeInstance == null) return null;
            path = path.Replace('\\', '/').Trim().Trim('/');
            Type type = systemTypeInstance;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = LoadPrefab(path);
                if (prefab == null) return null;
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(Object))
            {
                Object found = LoadPrefab(path);
                if (found == null) found = LoadText(path);
                if (found != null) return found;
                string file = FindFile(path, null);
                Type art = file == null ? null : ArtTypeFor(Path.GetExtension(file));
                return art == null ? null : Placeholder(path, art, file);
            }
            if (!typeof(Object).IsAssignableFrom(type)) return null;
            if (type.IsAbstract) type = ConcreteFor(type);
            // For any other Object type, such as Texture2D or AudioClip, this stub returns a new
            // empty instance named after the path even when no file is found there. Unity returns
            // null when nothing exists at the path.
            return type == null ? null : Placeholder(path, type, FindFile(path, null));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // This stub only drops the object from its own load cache and releases nothing held by
            // the object, whereas Unity unloads the asset's data from memory.
            if (ReferenceEquals(assetToUnload, null)) return;
            foreach (var pair in new List<KeyValuePair<string, Object>>(cache))
                if (ReferenceEquals(pair.Value, assetToUnload)) cache.Remove(pair.Key);
        }

        /// <summary>
        /// Returns an operation that is already done and unloads nothing. In Unity the operation
        /// finishes only after unreferenced assets have been freed.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => AssetOps.Done();

        static GameObject LoadPrefab(string path)
        {
            string file = FindFile(path, new[] { PrefabExtension });
            if (file == null) return null;
            string key = "prefab|" + file;
            if (cache.TryGetValue(key, out var hit) && hit != null) return (GameObject)hit;
            var go = PrefabDescription.Build(file, LastSegment(path));
            cache[key] = go;
            return go;
        }

        static TextAsset LoadText(string path)
        {
            string file = FindFile(path, TextExtensions);
            if (file == null) return null;
            string key = "text|" + file;
            if (cache.TryGetValue(key, out var hit) && hit != null) return (TextAsset)hit;
            var asset = new TextAsset(LastSegment(path), File.ReadAllBytes(file));
            cache[key] = asset;
            return asset;
        }

        static Object Placeholder(string path, Type type, string file)
        {
            string key = type.FullName + "|" + (file ?? Path.Combine(Application.ResourcesFolder, path).ToLowerInvariant());
            if (cache.TryGetValue(key, out var hit) && hit != null) return hit;
            Object asset;
            try { asset = (Object)Activator.CreateInstance(type, true); }
            catch (Exception) { return null; }
            asset.name = LastSegment(path);
            string ext = file == null ? "" : Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
            {
                var loadImage = type.GetMethod("LoadImage", new[] { typeof(byte[]) });
                if (loadImage != null) loadImage.Invoke(asset, new object[] { File.ReadAllBytes(file) });
            }
            cache[key] = asset;
            return asset;
        }

        static Type StubType(string fullName) => typeof(Resources).Assembly.GetType(fullName);

        static Type ConcreteFor(Type abstractType)
        {
            foreach (var name in new[] { "UnityEngine.Texture2D", "UnityEngine.AudioClip", "UnityEngine.Material" })
            {
                var t = StubType(name);
                if (t != null && abstractType.IsAssignableFrom(t)) return t;
            }
            return null;
        }

        static Type ArtTypeFor(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp": return StubType("UnityEngine.Texture2D");
                case ".mp3": case ".wav": case ".ogg": return StubType("UnityEngine.AudioClip");
                case ".mp4": case ".mov": case ".webm": return StubType("UnityEngine.Video.VideoClip");
                case ".mat": return StubType("UnityEngine.Material");
                default: return null;
            }
        }

        static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // The file for a Resources path: with one of the given extensions in that order, or (extensions null) any art file.
        // Folder and file names match without regard to case, as Unity's Resources do.
        static string FindFile(string path, string[] extensions)
        {
            string dir = Application.ResourcesFolder;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = Entry(dir, parts[i], true);
                if (dir == null) return null;
            }
            string stem = parts[parts.Length - 1];
            if (extensions != null)
            {
                foreach (var ext in extensions)
                {
                    var file = Entry(dir, stem + ext, false);
                    if (file != null) return file;
                }
                return null;
            }
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir))
            {
                string name = Path.GetFileName(file);
                if (!name.StartsWith(stem + ".", StringComparison.OrdinalIgnoreCase)) continue;
                string rest = name.Substring(stem.Length);
                if (rest.IndexOf('.', 1) >= 0 || rest.Equals(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                return file;
            }
            return null;
        }

        static string Entry(string dir, string name, bool folder)
        {
            string exact = Path.Combine(dir, name);
            if (folder ? Directory.Exists(exact) : File.Exists(exact)) return exact;
            if (!Directory.Exists(dir)) return null;
            foreach (var e in folder ? Directory.GetDirectories(dir) : Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }
    }
}

namespace UnityEngine
{
    // Already finished operations for the asset stand-ins (UnloadUnusedAssets, RequestUserAuthorization).
    internal static class AssetOps
    {
        public static AsyncOperation Done()
        {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }
}
