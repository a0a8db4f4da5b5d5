/*
 * Shows a level number and fills the progress sprite by curProgress, which is 0.2 when omitted.
 */
using UnityEngine;

public class ItemLevel : MonoBehaviour
{
    public UILabel Lb_Level;
    public UISprite Sp_Progress;

    public void Set(int level, float curProgress = 0.2f)
    {
        Lb_Level.text = level.ToString();
        Sp_Progress.fillAmount = curProgress;
    }
}
