/*
 * Turns on one network icon per state, from 3 (best) down to 0 (none). Any other value hides all
 * four.
 */
using UnityEngine;

public class ItemNetStatus : MonoBehaviour
{
    public GameObject NetGood;

    public GameObject NetOk;

    public GameObject NetBad;
    public GameObject NetNo;

    public void SetNetStatus(int state)
    {
        NetGood.SetActive(state == 3);
        NetOk.SetActive(state == 2);
        NetBad.SetActive(state == 1);
        NetNo.SetActive(state == 0);
    }
}
