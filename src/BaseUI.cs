using System;
using System.Collections.Generic;
using My_Umeng;
using UnityEngine;

/// <summary>
/// Base of every screen. A screen is opened from its prefab under the UI root, takes the remote
/// keys while its layer is GameManager.UIMgr.awakeLayer, and is closed by destroying it.
/// Arrow keys go to Ins_*BtnEvent, Confirm to NextPage, Back to PrePage. Of the shown screens on
/// that layer, the one shown last takes them alone, so a popup on the layer of the screen under it
/// takes the keys while it is open.
/// </summary>
public class BaseUI : MonoBehaviour
{
    /// <summary>
    /// Input layer of this screen: popups raise GameManager.UIMgr.awakeLayer to their own layer
    /// (2, MenuAddServicer 3, MenuDeviceInfo 5, MenuWaitingData 10) and put the old value back
    /// when they close.
    /// </summary>
    public int layer;

    private Telecontroller subscribedTele;
    private bool isClosed;

    // The layer that was awake when the current key press was raised, so one press reaches only
    // the screens that were focused at that moment, even if a handler moves the focus.
    private static int keyFrame = -1;
    private static int keyLayer;
    // The screens taking keys, in the order they were shown.
    private static readonly List<BaseUI> shown = new List<BaseUI>();

    /// <summary>
    /// True while this screen's layer is the awake layer.
    /// </summary>
    public bool isCurLayer
    {
        get { return GameManager.UIMgr != null && layer == GameManager.UIMgr.awakeLayer; }
    }

    /// <summary>
    /// True while the screen is shown and not closed, so it may act on input.
    /// </summary>
    public bool canExcute
    {
        get { return !isClosed && this != null && isActiveAndEnabled; }
    }

    /// <summary>
    /// Opens a screen by its type name ("MenuPopupBox") or by its prefab path
    /// ("Prefab/UI/MenuInGame"): the prefab is loaded from the UI prefab folder, created under the
    /// UI root and initialised. Returns null if the prefab or its BaseUI is missing.
    /// </summary>
    public static BaseUI Open(string name)
    {
        string prefabName = name.Substring(name.LastIndexOf('/') + 1);
        GameObject prefab = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIPrefab, prefabName);
        if (prefab == null)
        {
            Debug.LogError("BaseUI.Open: no prefab for " + name);
            return null;
        }
        GameObject go = Instantiate(prefab, GameUIRoot.Root.transform);
        go.name = prefabName;
        BaseUI ui = go.GetComponent<BaseUI>();
        if (ui == null)
        {
            Debug.LogError("BaseUI.Open: prefab " + name + " has no BaseUI component");
            Destroy(go);
            return null;
        }
        ui.Init();
        return ui;
    }

    /// <summary>
    /// Sets the screen up after it is created; screens override it.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Destroys the screen; it takes no more keys.
    /// </summary>
    public virtual void Close()
    {
        isClosed = true;
        Unsubscribe();
        Destroy(gameObject);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts taking remote keys and lists the screen in GameManager.UIMgr, so a screen opened
    /// with Open is found by UIMgr.Get too.
    /// </summary>
    public virtual void add()
    {
        isClosed = false;
        Subscribe();
        if (GameManager.UIMgr != null)
        {
            GameManager.UIMgr.Register(this);
        }
    }

    /// <summary>
    /// Stops taking remote keys.
    /// </summary>
    public virtual void remove()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Confirm key.
    /// </summary>
    public virtual void NextPage()
    {
    }

    /// <summary>
    /// Back key.
    /// </summary>
    public virtual void PrePage()
    {
    }

    protected virtual void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
    }

    protected virtual void Ins_RightBtnEvent(object sender, EventArgs e)
    {
    }

    protected virtual void Ins_UpBtnEvent(object sender, EventArgs e)
    {
    }

    protected virtual void Ins_DownBtnEvent(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Reports to the analytics which page was opened and by which click on which page; the click
    /// names already carry the page they were made on (e.g. "登录页面_微信登录").
    /// </summary>
    public virtual void SetPageInfo(string page, string from, string click)
    {
        MyUmeng.Instance.AddEvent(page, string.IsNullOrEmpty(click) ? from : click);
    }

    private void OnEnable()
    {
        if (!isClosed)
        {
            Subscribe();
        }
    }

    private void OnDisable()
    {
        Unsubscribe();
    }

    private void OnDestroy()
    {
        isClosed = true;
        Unsubscribe();
    }

    private void Subscribe()
    {
        if (subscribedTele != null)
        {
            return;
        }
        Telecontroller tele = Telecontroller.Ins;
        if (tele == null)
        {
            return;
        }
        subscribedTele = tele;
        shown.Add(this);
        tele.LeftBtnEvent += OnLeftKey;
        tele.RightBtnEvent += OnRightKey;
        tele.UpBtnEvent += OnUpKey;
        tele.DownBtnEvent += OnDownKey;
        tele.ConfirmBtnEvent += OnConfirmKey;
        tele.BackBtnEvent += OnBackKey;
    }

    private void Unsubscribe()
    {
        // Unhooked from the instance it was hooked to, even if that one is already destroyed.
        Telecontroller tele = subscribedTele;
        if (ReferenceEquals(tele, null))
        {
            return;
        }
        subscribedTele = null;
        shown.Remove(this);
        tele.LeftBtnEvent -= OnLeftKey;
        tele.RightBtnEvent -= OnRightKey;
        tele.UpBtnEvent -= OnUpKey;
        tele.DownBtnEvent -= OnDownKey;
        tele.ConfirmBtnEvent -= OnConfirmKey;
        tele.BackBtnEvent -= OnBackKey;
    }

    private bool TakesKey()
    {
        if (this == null)
        {
            Unsubscribe();
            return false;
        }
        if (GameManager.UIMgr == null)
        {
            return false;
        }
        int awake = GameManager.UIMgr.awakeLayer;
        if (keyFrame != Time.frameCount)
        {
            keyFrame = Time.frameCount;
            keyLayer = awake;
        }
        if (layer != keyLayer || layer != awake || !canExcute)
        {
            return false;
        }
        for (int i = shown.Count - 1; i >= 0 && !ReferenceEquals(shown[i], this); i--)
        {
            if (shown[i] != null && shown[i].layer == layer && shown[i].canExcute)
            {
                return false;
            }
        }
        return true;
    }

    private void OnLeftKey(object sender, EventArgs e)
    {
        if (TakesKey()) Ins_LeftBtnEvent(sender, e);
    }

    private void OnRightKey(object sender, EventArgs e)
    {
        if (TakesKey()) Ins_RightBtnEvent(sender, e);
    }

    private void OnUpKey(object sender, EventArgs e)
    {
        if (TakesKey()) Ins_UpBtnEvent(sender, e);
    }

    private void OnDownKey(object sender, EventArgs e)
    {
        if (TakesKey()) Ins_DownBtnEvent(sender, e);
    }

    private void OnConfirmKey(object sender, EventArgs e)
    {
        if (TakesKey()) NextPage();
    }

    private void OnBackKey(object sender, EventArgs e)
    {
        if (TakesKey()) PrePage();
    }
}
