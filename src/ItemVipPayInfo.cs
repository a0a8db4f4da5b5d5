/*
 * One VIP product entry in a vertical list. init fills the normal and the selected label sets from
 * the pay data and stores the entry's index. SelectThis hides every entry's selection back, lays
 * out the whole list with a gap around the chosen entry, sends the chosen id and price to
 * MenuPayHomePage, and then shows its own back.
 */
using System.Collections.Generic;
using UnityEngine;
public class ItemVipPayInfo : MonoBehaviour {

    public UILabel m_LabName;
    public UILabel m_LabDes;
    public UILabel m_LabNewMoney;
    public UILabel m_LabOldMoney;

    public GameObject m_objSelBack;
    public UILabel m_LabNameSel;
    public UILabel m_LabDesSel;
    public UILabel m_LabNewMoneySel;
    public UILabel m_LabOldMoneySel;
    public List<GameObject> m_ListData;

    public int m_id;

    public void init(Recv_VipPayData data,int id)
    {
        m_LabName.text = data.productName;
        m_LabDes.text = "优惠还剩" + data.daysRemaining + "天";
        m_LabNewMoney.text = data.productPrice;
        m_LabOldMoney.text = data.promotionPrice;

        m_LabNameSel.text = data.productName;
        m_LabDesSel.text = "优惠还剩" + data.daysRemaining + "天";
        m_LabNewMoneySel.text = data.productPrice;
        m_LabOldMoneySel.text = data.promotionPrice;

        m_objSelBack.SetActive(false);
        m_id = id;

        // Zero or fewer days replaces the remaining-days text in both sets with "offer ending
        // soon".
        if (data.daysRemaining <= 0)
        {
            m_LabDes.text = "优惠即将到期";
            m_LabDesSel.text = "优惠即将到期";
        }
    }

    public void SelectThis()
    {
        // y = 200 - i*140 - offset, where offset becomes 7 at the selected index and 14 from the
        // next entry on, without resetting. With m_id 1 and four entries: 200, 53, -94, -234. m_id
        // must equal this entry's index in m_ListData.
        float offset = 0f;
        for (int i = 0; i < m_ListData.Count; i++)
        {
            m_ListData[i].GetComponent<ItemVipPayInfo>().m_objSelBack.SetActive(false);
            if (i == m_id)
            {
                offset = 7f;
            }
            if(i-1 == m_id)
            {
                offset = 14f;
            }
            m_ListData[i].transform.localPosition = new Vector2(0f, 200 - i * 140 - offset);
        }

        GameManager.UIMgr.Get<MenuPayHomePage>().SetInit2VData(m_id, m_LabNewMoney.text);

        // Must come after the loop, which also hid this entry's back.
        m_objSelBack.SetActive(true);
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
