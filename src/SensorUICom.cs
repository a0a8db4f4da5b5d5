/*
 * Drives the sensor test's direction indicator and readouts. Start finds eight direction sprites
 * under uiTrans/Director and three labels under uiTrans/Lbs. ShowIcon and ShowInfo then switch
 * sprites on or off and set the label text. Calls made before Start has run find these fields
 * still null.
 */
using UnityEngine;

public class SensorUICom : MonoBehaviour {
    public Transform uiTrans;
    public Transform mTarget;
    public Transform mIcons;

    UISprite sNorth;
    UISprite sSouth;
    UISprite sEast;
    UISprite sWest;

    UISprite sEN;
    UISprite sWN;
    UISprite sES;
    UISprite sWS;

    UILabel Lb_Gravity;
    UILabel Lb_Acc;
    UILabel Lb_Rotate;
	void Start () {
        sNorth = uiTrans.Find("Director/N").GetComponent<UISprite>();
        sSouth = uiTrans.Find("Director/S").GetComponent<UISprite>();
        sEast = uiTrans.Find("Director/E").GetComponent<UISprite>();
        sWest = uiTrans.Find("Director/W").GetComponent<UISprite>();

        sEN = uiTrans.Find("Director/EN").GetComponent<UISprite>();
        sES = uiTrans.Find("Director/ES").GetComponent<UISprite>();
        sWN = uiTrans.Find("Director/WN").GetComponent<UISprite>();
        sWS = uiTrans.Find("Director/WS").GetComponent<UISprite>();


        Lb_Gravity = uiTrans.Find("Lbs/LB1").GetComponent<UILabel>();
        Lb_Acc = uiTrans.Find("Lbs/LB2").GetComponent<UILabel>();
        Lb_Rotate = uiTrans.Find("Lbs/LB3").GetComponent<UILabel>();
	}

    /// <summary>
    /// Parameters run north, south, east, west, then EN, ES, WN, WS. Every call sets all eight
    /// sprites, and a disabled sprite is hidden.
    /// </summary>
    public void ShowIcon(bool bN, bool bS, bool bE, bool bW, bool bEN, bool bES, bool bWN, bool bWS) {
        sNorth.enabled = bN;
        sSouth.enabled = bS;
        sEast.enabled = bE;
        sWest.enabled = bW;

        sEN.enabled = bEN;
        sES.enabled = bES;
        sWN.enabled = bWN;
        sWS.enabled = bWS;
    }
    public void ShowInfo(string info1,string info2,string info3) {
        // The first argument goes to LB1, the second to LB2 and the third to LB3.
        Lb_Gravity.text = info1;
        Lb_Acc.text = info2;
        Lb_Rotate.text = info3;
    }
}
