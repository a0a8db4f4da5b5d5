/*
 * Spawns a combo judge effect under a parent and destroys it once its lifetime has passed. Update
 * checks the lifetime each frame against the time Init recorded.
 */
using static ConstGame;
using UnityEngine;

public class ItemScreenComboEff : MonoBehaviour
{
    public static GameObject Show(GameJudge judge, GameObject parent, int showType, float showTime)
    {
        var item = Load(judge, parent, showType, showTime);
        var script = item.GetComponent<ItemScreenComboEff>();
        script.Init(showTime);
        return item;
    }

    static string ItemName(GameJudge judge)
    {
        switch (judge)
        {
            case GameJudge.OK:
        
            default:
                return "ScreenComboEff_OK";
            case GameJudge.Good:
                return "ScreenComboEff_Good";
            case GameJudge.Great:
                return "ScreenComboEff_Great";
            case GameJudge.Perfect:
                return "ScreenComboEff_Perfect";
        }
    }

    static GameObject Load(GameJudge judge, GameObject parent, int showType, float showTime)
    {
        // Show type 3 uses the base name and every other type adds "02"; type 2 is also rotated
        // 180 degrees. For example, Great with type 2 loads "ScreenComboEff_Great02" upside down.
        var name = ItemName(judge) + (showType != 3 ? "02" : string.Empty);
        var item = NGUITools.AddChild(parent, GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, name));
        if (showType == 2)
        {
            item.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
        }
        return item;
    }

    float startTime;
    float survivalTime;
    bool isSurvival;

    void Init(float delay)
    {
        startTime = Time.time;
        survivalTime = delay;
        isSurvival = true;
    }

    void Update()
    {
        // Clearing the flag keeps Destroy from being called again in the frames before the object
        // is removed.
        if (isSurvival && Time.time - startTime > survivalTime)
        {
            isSurvival = false;
            Destroy(gameObject);
        }
    }
}
