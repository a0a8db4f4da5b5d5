/*
 * Shows one achievement row: the money reward with a leading plus sign, a count and a description.
 */
using UnityEngine;

public class ItemAchievement : MonoBehaviour
{
    public UILabel Lb_Money;
    public UILabel Lb_Num;
    public UILabel Lb_Description;

    public void Set(int moneyAdd, int num, string desc)
    {
        Lb_Money.text = "+" + moneyAdd;
        Lb_Num.text = num.ToString();
        Lb_Description.text = desc;
    }
}
