/*
 * Persistent host for a debug console. A middle mouse click or the small top-left button toggles
 * b_show. onUpdate subscribers run every frame, while onGUI subscribers draw only while b_show is
 * true.
 */
using UnityEngine;

public class ShowConsole : MonoSingleton2<ShowConsole>
{
    public bool b_show;
    public delegate void SDLCCallBack();

    public SDLCCallBack onUpdate;
    public SDLCCallBack onGUI;

    private void Awake()
    {
        ConsoleDisplay.Instance();

        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        onUpdate?.Invoke();

        if (Input.GetMouseButtonDown(2))
        {
            if (b_show)
            {
                b_show = false;
            }
            else
            {
                b_show = true;
            }
        }
    }

    void OnGUI()
    {
        // GUIStyle.none draws this 30-pixel button without a box or background.
        if (GUI.Button(new Rect(0, 0, 30, 30), "[ ]", GUIStyle.none))
        {
            if (b_show)
            {
                b_show = false;
            }
            else
            {
                b_show = true;
            }
        }

        if (b_show)
        {
            onGUI?.Invoke();
        }
    }
}
