/*
 * Lights a row of stars to show the highest star rating reached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一排星（最高星级显示）
/// </summary>
public class ItemStar : MonoBehaviour
{
    [SerializeField]
    private List<StarCom> m_Stars = new List<StarCom>();

    /// <summary>
    /// 点亮前 count 颗星，其余熄灭
    /// </summary>
    public void SetHighestStar(int count)
    {
        for (int i = 0; i < m_Stars.Count; i++)
        {
            // With three stars, count 2 lights indices 0 and 1; zero or less hides all, and a
            // count above the list size lights them all.
            if (i < count)
            {
                m_Stars[i].Show();
            }
            else
            {
                m_Stars[i].Hide();
            }
        }
    }
}
