// Prints what is on screen: each open screen and, under it, each active label's text, sprite and
// texture name with its path (a fully transparent one is not seen), then the labels drawn by OnGUI (the console).
// It is how a person looks at the screen here.
using System.Text;
using UnityEngine;

namespace Host
{
    public static class ScreenDump
    {
        public static string Dump()
        {
            var sb = new StringBuilder();
            sb.AppendLine("=== screen (frame " + Time.frameCount + ", " + Time.time.ToString("0.0") + " s) ===");
            foreach (var root in EngineHost.RootObjects())
                if (root.activeInHierarchy) Walk(root.transform, root.name, sb, "");
            foreach (var text in GUI.Drawn) sb.AppendLine("  gui     " + text.Replace("\n", "\\n"));
            sb.AppendLine("=== end ===");
            return sb.ToString();
        }

        static void Walk(Transform t, string path, StringBuilder sb, string screen)
        {
            // A node scaled to nothing (a panel before it pops up) is not on screen.
            if (!t.gameObject.activeSelf || t.localScale.x == 0 || t.localScale.y == 0) return;
            foreach (var c in t.GetComponents<MonoBehaviour>())
            {
                if (c == null || !c.enabled || c is UIWidget w && w.alpha <= 0f) continue;
                if (IsScreen(c)) { screen = c.GetType().Name; sb.AppendLine("[" + screen + "] " + path); }
                else if (c is UILabel l && !string.IsNullOrEmpty(l.text)) sb.AppendLine("  label   " + path + ": " + l.text.Replace("\n", "\\n"));
                else if (c is UISprite s && !string.IsNullOrEmpty(s.spriteName)) sb.AppendLine("  sprite  " + path + ": " + s.spriteName);
                else if (c is UITexture x && x.mainTexture != null) sb.AppendLine("  texture " + path + ": " + x.mainTexture.name);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);
                Walk(child, path + "/" + child.name, sb, screen);
            }
        }

        static bool IsScreen(MonoBehaviour c)
        {
            for (var type = c.GetType(); type != null; type = type.BaseType)
                if (type.Name == "BaseUI") return true;
            return false;
        }
    }
}
