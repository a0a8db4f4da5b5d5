using UnityEngine;


public class ItemAwardsDialog : MonoBehaviour
{
    public UILabel m_coin;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void initCoin(int coin)
    {
        // Coin counts are shown as "X" followed by the number, e.g. "X50".
        m_coin.text = "X" + coin;
    }
}
