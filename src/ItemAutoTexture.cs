/*
 * Cycles autoSprite through spriteNameList, one name per timeInterval seconds, looping forever;
 * Start needs at least one name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemAutoTexture : MonoBehaviour
{
    public UISprite autoSprite;
    public List<string> spriteNameList;

    public float timeInterval = 0.1f;

    private float timer;
    private int count;
    private int curIndex;
    private int CurIndex
    {
        set
        {
            if (value != curIndex)
            {
                curIndex = value;
                autoSprite.spriteName = spriteNameList[curIndex];
            }
        }
    }

    void Start ()
    {
        count = spriteNameList.Count;
        autoSprite.spriteName = spriteNameList[curIndex];
    }
	

	void Update ()
    {
        timer += Time.deltaTime;
        // Elapsed time picks the frame: with timeInterval 0.1 and four names, timer 0.57 gives 5.7
        // % 4 = 1.7, so index 1; the setter only changes the sprite when the index changes.
        CurIndex = (int)(timer / timeInterval % count);
    }
}
