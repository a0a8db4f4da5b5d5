/*
 * Shows a popup that either offers a purchase or shows a QR code for a service contact, chosen by
 * GlobalGameConfig.IsOpenServicer. Init raises awakeLayer to 3, scales the root in over 0.3 s and
 * starts a coroutine that downloads the QR image from ServicerQrCodeAddress. NextPage and PrePage
 * both go through ClosePage, which restores the saved layer and closes the popup.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuAddServicer:BaseUI
{
    [SerializeField]
    private Transform root;
    [SerializeField]
    private GameObject buyGo;
    [SerializeField]
    private GameObject servicerGo;

    [SerializeField]
    private UITexture servicerQr;

    private int preLayer;
    /// <summary>
    /// Set only after a download succeeds; GetAppQr repeats requests until this is true.
    /// </summary>
    private bool isGetQr;
    public override void Close()
    {
        base.Close();
    }

    public override void Init()
    {
        base.Init();
        layer = 3;
        preLayer = GameManager.UIMgr.awakeLayer;
        // The old layer must be saved before this write, or ClosePage would restore 3.
        GameManager.UIMgr.awakeLayer = layer;
        //区分打开；
        StartCoroutine(GetAppQr());
        if (GlobalGameConfig.Ins.IsOpenServicer)
        {
            buyGo.SetActive(false);
            servicerGo.SetActive(true);
        }
        else
        {
            buyGo.SetActive(true);
            servicerGo.SetActive(false);
        }

        // Starts at zero scale so the DOTween scale-up reads as a pop-in; Play starts the tween at
        // once.
        root.localScale = Vector3.zero;
        root.DOScale(Vector3.one, 0.3f).SetEase(Ease.InOutQuad).Play();
    }

    private IEnumerator GetAppQr()
    {
        // Each failed request leads straight to another, with no wait in between, until one
        // succeeds or the object is destroyed.
        while (!isGetQr)
        {
            yield return StartCoroutine(_GetQrTexture());
        }
    }
    
    private IEnumerator _GetQrTexture() {
        using (UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequest.Get(GlobalGameConfig.Ins.ServicerQrCodeAddress))
        {
            yield return request.SendWebRequest();
            // Network and HTTP failures end this attempt without setting isGetQr, so the caller
            // loop tries again.
            if (request.isNetworkError)
            {
                yield break;
            }

            if (request.isHttpError || request.responseCode != 200)
            {
                yield break;
            }
            byte[] results = request.downloadHandler.data;

            // The 512x512 size is only a starting value: LoadImage resizes the texture to the
            // decoded PNG or JPG dimensions.
            Texture2D texture2D = new Texture2D(512,512);
            texture2D.LoadImage(results);
            texture2D.Apply();
            servicerQr.mainTexture = texture2D;
            isGetQr = true;
        }
    }

    /// <summary>
    /// The only close path here; it restores the layer saved in Init before removing the popup.
    /// </summary>
    private void ClosePage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuAddServicer>(true);
    }

    #region 事件
    public override void NextPage()
    {
        ClosePage();
    }

    public override void PrePage()
    {
        base.PrePage();
        ClosePage();
    }

    #endregion
}
