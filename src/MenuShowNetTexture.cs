using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Popup that shows a picture downloaded from an address (e.g. the help or customer-service QR
/// code) under a title. Confirm or Back closes it and gives the keys back to the page below.
/// </summary>
public class MenuShowNetTexture : BaseUI
{
    [SerializeField]
    private Transform root;
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UITexture netTexture;
    [SerializeField]
    private UILabel loadingLabel;

    // A picture that cannot be had after this many tries shows the failure text.
    private const int MaxTryTimes = 3;

    private int preLayer;
    private string url;

    public static void OpenIt(string title, string url)
    {
        MenuShowNetTexture menu = GameManager.UIMgr.Add<MenuShowNetTexture>();
        if (menu == null)
        {
            return;
        }
        menu.Set(title, url);
    }

    public override void Init()
    {
        base.Init();
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;

        root.localScale = Vector3.zero;
        root.DOScale(Vector3.one, 0.3f).SetEase(Ease.InOutQuad).Play();
    }

    private void Set(string title, string address)
    {
        titleLabel.text = title;
        url = address;
        StopAllCoroutines();
        StartCoroutine(GetTexture());
    }

    private IEnumerator GetTexture()
    {
        netTexture.mainTexture = null;
        loadingLabel.gameObject.SetActive(true);
        loadingLabel.text = "加载中…";
        for (int i = 0; i < MaxTryTimes; i++)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                if (!request.isNetworkError && !request.isHttpError && request.responseCode == 200)
                {
                    // LoadImage gives the texture the picture's own size.
                    Texture2D texture = new Texture2D(512, 512);
                    texture.LoadImage(request.downloadHandler.data);
                    texture.Apply();
                    netTexture.mainTexture = texture;
                    loadingLabel.gameObject.SetActive(false);
                    yield break;
                }
            }
        }
        loadingLabel.text = "图片加载失败，请检查网络";
    }

    private void ClosePage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuShowNetTexture>(true);
    }

    #region 事件
    public override void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        ClosePage();
    }

    public override void PrePage()
    {
        base.PrePage();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        ClosePage();
    }
    #endregion
}
