/*
 * Unloads unused assets, waits two frames, then runs the pending static callback once and clears
 * it.
 */
using System;
using System.Collections;
using UnityEngine;

public class SceneChange : MonoBehaviour
{
    public static Action onSceneBufferFinish = null;

    IEnumerator Start()
    {
        Resources.UnloadUnusedAssets();
        yield return 0;
        yield return 0;

        if (onSceneBufferFinish != null)
        {
            onSceneBufferFinish();
            onSceneBufferFinish = null;
        }
        
    }
}
