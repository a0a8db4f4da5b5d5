/*
 * Shows the game's version and, when the Menu or W key is released, fades an upload notice in over
 * half a second, holds it three seconds, then fades it out. The object survives scene loads, and
 * isShow blocks a new fade until the previous fade-out has finished. ShowTip switches the whole
 * root object on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 上传日志按钮
/// </summary>
public class MenuLogUpload : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static MenuLogUpload Ins = null;

    [SerializeField]
    private UILabel version;
    [SerializeField]
    private UIWidget uploadGo;
    [SerializeField]
    private GameObject root;

    /// <summary>
    /// Set on the key press and cleared only when the fade-out finishes, so presses during the
    /// sequence are ignored.
    /// </summary>
    private bool isShow = false;

    private void Awake()
    {
        Ins = this;
        DontDestroyOnLoad(gameObject);              //保证输入元素跳转场景不会释放掉
    }

    // Use this for initialization
    void Start()
    {
        //版本号
        version.text = GlobalGameConfig.Ins.UmengName + "V." + Application.version;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.W))
        {
            if (!isShow)
            {
                isShow = true;
                Debug.LogError("上报错误日志");
                // The three-second hold starts only when this fade-in completes.
                DOTween.To(() => { return uploadGo.alpha; }, (value) => { uploadGo.alpha = value; }, 1f, 0.5f).Play().onComplete = () =>
                {
                    StartCoroutine(DelayHide());
                };
            }
        }
    }

    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(3f);
        DOTween.To(() => { return uploadGo.alpha; }, (value) => { uploadGo.alpha = value; }, 0f, 0.5f).Play().onComplete = () =>
        {
            isShow = false;
        };
    }

    /// <summary>
    /// 控制上传日志显示
    /// </summary>
    /// <param name="state"></param>
    public void ShowTip(bool state)
    {
        root.SetActive(state);
    }
}
