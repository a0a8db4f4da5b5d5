using UnityEngine;

/// <summary>
/// The NGUI root that every screen and tip is created under.
/// </summary>
public static class GameUIRoot
{
    static GameObject root;

    /// <summary>
    /// The scene's UIRoot if it has one; otherwise a "UI Root" object with a UIRoot component is
    /// created and kept across scene loads.
    /// </summary>
    public static GameObject Root
    {
        get
        {
            if (root == null)
            {
                UIRoot found = Object.FindObjectOfType<UIRoot>();
                if (found != null)
                {
                    root = found.gameObject;
                }
                else
                {
                    root = new GameObject("UI Root");
                    root.AddComponent<UIRoot>();
                    Object.DontDestroyOnLoad(root);
                }
            }
            return root;
        }
    }
}
