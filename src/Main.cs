/*
 * Keeps one persistent scene object whose inspector flag, read through useBundle, says whether to
 * load resources from bundles; it reads false when no instance has woken.
 */
using UnityEngine;


public class Main : MonoBehaviour
{
    [SerializeField] private bool LoadResBundle=true;
    static Main Instance;
    public static bool useBundle
    {
        get
        {
            if (Instance!=null)
            {
                return Instance.LoadResBundle;
            }
            return false;
        }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
