/*
 * Fills one dance entry: fixed name and count texts, a number of visible stars and a selection
 * marker. The list passed in is only stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldDanceResultSelectNode : MonoBehaviour
{
    public UILabel m_labName;
    public UILabel m_labNum;
    public List<GameObject> m_objStar;
    public UITexture m_texIcon;
    public GameObject m_objSel;


    private List<GameObject> DanceSelectList;

    /// <summary>
    /// Every star is hidden first and then the first star ones are shown, so 3 gives three lit
    /// stars. star must not exceed m_objStar.Count or indexing throws.
    /// </summary>
    public void init(int star, bool isSel, List<GameObject> SelList)
    {
        DanceSelectList = SelList;
        m_labName.text = "我爱我的祖国";
        m_labNum.text = "140000000";

        for (int i = 0; i < m_objStar.Count; ++i)
        {
            m_objStar[i].SetActive(false);
        }

        for (int i = 0; i < star; ++i)
        {
            m_objStar[i].SetActive(true);
        }

        // The marker is reset to hidden first, so a reused node does not keep an old selection.
        m_objSel.SetActive(false);
        if (isSel == true)
        {
            m_objSel.SetActive(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
