/*
 * Shows one of two USB help panels, "not mounted" or "no dances", and gives every QR texture the
 * image chosen for the current platform mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemUsbTeaching : MonoBehaviour {
    private GameObject unMounted;
    private GameObject noDance;

    public List<UITexture> qrTextureList;
    public List<Texture> QrServicerList;

    private void Awake() {
        unMounted = transform.Find("UnMounted").gameObject;
        noDance = transform.Find("NoDance").gameObject;
        unMounted.SetActive(false);
        noDance.SetActive(false);

        // The platform mode's integer value indexes QrServicerList; an out-of-range value falls
        // back to index 2, which the list must contain.
        int index = (int)GameManager.Ins.PlatformMode;
        if (index < 0 || index >= QrServicerList.Count) {
            index = 2;
        }
        foreach (var item in qrTextureList) {
            item.mainTexture = QrServicerList[index];
        }
    }

    /// <summary>
    /// Only 0 shows the not-mounted panel; any other value shows the no-dance panel.
    /// </summary>
    public void ShowUsbTeaching(int showType) {
        if(showType == 0) {
            unMounted.SetActive(true);
            noDance.SetActive(false);
        } else {
            unMounted.SetActive(false);
            noDance.SetActive(true);
        }
    }

    public void CloseUsbTeaching() {
        unMounted.SetActive(false);
        noDance.SetActive(false);
    }
}
