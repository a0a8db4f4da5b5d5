/*
 * Shows the current money amount as plain integer text.
 */
using UnityEngine;

public class ItemMoney : MonoBehaviour
{
    public UILabel Lb_Money;

    public void Set(int curMoney)
    {
        Lb_Money.text = curMoney.ToString();
    }
}
