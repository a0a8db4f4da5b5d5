/*
 * Shows a difficulty level as a row of coloured sprites plus a grade label, then makes the widget
 * visible.
 */
using System.Collections.Generic;
using UnityEngine;
public class ItemDifficulty:MonoBehaviour {
    public GameObject root;
    public List<Color> DifficultyColorList;
    public Color normalColor;

    public UILabel grade;
    public List<UISprite> texList;
    public void SetDifficulty(int difficulty) {
        // The level is clamped to 1..texList.Count. For level 3 with four sprites, the first three
        // take DifficultyColorList[2] and the fourth takes normalColor. Only levels 1–4 set the
        // grade text; other values keep the previous text.
        difficulty = Mathf.Clamp(difficulty, 1, texList.Count);
        Color color = DifficultyColorList[difficulty - 1];
        if (texList.Count > 0) {
            for (int i = 0; i < texList.Count; ++i) {
                if (i < difficulty) {
                    texList[i].color = color;
                } else {
                    texList[i].color = normalColor;
                }
            }
        }
        switch (difficulty) {
            case 1:
                grade.text = "入门";
                break;
            case 2:
                grade.text = "普通";
                break;
            case 3:
                grade.text = "困难";
                break;
            case 4:
                grade.text = "大师";
                break;
            default:
                break;
        }
        root.SetActive(true);
    }
}
