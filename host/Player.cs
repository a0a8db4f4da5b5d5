// The Unity player's part for the host and the tests: data folder, scene builders, remote keys, screen dump.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public class Player
    {
        readonly Action pace;

        public Player(Action pace = null) { this.pace = pace; }

        public static string RepoRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) return dir.FullName;
            return Directory.GetCurrentDirectory();
        }

        /// <summary>Data folder and resources, then the scene builders.</summary>
        public static void Setup(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            Application.DataFolder = dataFolder;
            Application.ResourcesFolder = Path.Combine(RepoRoot(), "Resources");
            // The Unity project's folder of the dance checkpoint editor, under Application.dataPath (the project's Assets).
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "zzzDanceTxt"));
            Scenes.Register();
        }

        public void Start(string scene = Scenes.Launch) => SceneManager.LoadScene(scene);

        public void Frames(int n)
        {
            for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
            {
                EngineHost.Step();
                pace?.Invoke();
            }
        }

        public void Seconds(float s) => Frames(Math.Max(1, (int)Math.Round(s / EngineHost.FrameTime)));

        static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
        {
            ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow,
            ["right"] = KeyCode.RightArrow, ["ok"] = KeyCode.Return, ["back"] = KeyCode.Escape, ["menu"] = KeyCode.Menu,
            // the keyboard keys and mouse button that the developer tools read
            ["space"] = KeyCode.Space, ["w"] = KeyCode.W, ["s"] = KeyCode.S, ["r"] = KeyCode.R, ["x"] = KeyCode.X,
            ["rctrl"] = KeyCode.RightControl, ["middle"] = KeyCode.Mouse0 + 2,
        };

        /// <summary>One press (remote control, keyboard or mouse button): down, held for two frames, up, then two frames to settle.</summary>
        public void Press(string key)
        {
            var code = Keys[key];
            EngineHost.KeyDown(code);
            Frames(3);
            EngineHost.KeyUp(code);
            Frames(3);
        }

        /// <summary>A click on the object at PATH (as the screen dump prints it), as NGUI's UICamera hands it over; false: none is on screen.</summary>
        public bool Click(string path)
        {
            var go = GameObject.Find(path);
            go?.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Frames(1);
            return go != null;
        }

        /// <summary>Runs one command line; false ends the run.</summary>
        public bool Command(string line, TextWriter output)
        {
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            switch (parts[0])
            {
                case "quit": EngineHost.Quit(); return false;
                case "wait": Seconds(parts.Length > 1 && float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s) ? s : 1f); return true;
                case "click":
                    string path = line.Trim().Substring(5).Trim();
                    if (!Click(path)) output.WriteLine("nothing to click at " + path);
                    return true;
                case "dump": output.Write(ScreenDump.Dump()); output.Flush(); return true;
                default:
                    if (Keys.ContainsKey(parts[0])) Press(parts[0]);
                    else output.WriteLine("unknown command: " + parts[0] + " (up down left right ok back menu, space w s r x rctrl middle, click PATH, wait N, dump, quit)");
                    return true;
            }
        }
    }
}
