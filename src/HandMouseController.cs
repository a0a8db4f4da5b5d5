/*
 * Scene-level entry point that holds the UI camera and the model depth, and forwards show, hide,
 * pause and destroy requests to the HandMouse singleton. Its GetInstance also turns hand checking
 * on the first time it finds the controller, so the first lookup has that side effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandMouseController : MonoBehaviour {

    public Camera uiCamera;
    public HandMouse m_mouse;//手势脚本
    private string m_HandMousePath = "UI/";

    private string m_HandMouseName = "HandMouseUI";

    //模型距离
    [HideInInspector]
    public int ModelDistance = -500;
    public bool isGameManager = true;
    public static HandMouseController instance = null;

    /// <summary>
    /// On its first successful find, this calls ShowHandMouse, which itself needs exactly one
    /// HandMouse in the scene. With zero or several controllers, it logs an error and returns null.
    /// </summary>
    public static HandMouseController GetInstance()
    {
        if (!instance)
        {
            UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(HandMouseController));
            if (objects.Length == 1)
            {
                instance = (HandMouseController)objects[0];
                instance.ShowHandMouse();
            }
            else
                Debug.LogError("There needs to be only one active HandMouseController script on a GameObject in your scene.");
        }
        return instance;
    }

    void Start() {
        // Without an assigned camera, it takes whichever camera FindObjectOfType returns; with
        // one, it activates m_mouse's GameObject instead.
        if (uiCamera == null)
        {
            uiCamera = FindObjectOfType<Camera>();
        }
        else
        {
            m_mouse.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 创建手指提示UI
    /// </summary>
    public void CreatHandMouse()
    {
        // Sets its own z to -300 and unit scale, then places children looked up by name at fixed
        // offsets at ModelDistance depth.
        transform.localPosition = Vector3.zero + new Vector3(0, 0, -300);
        transform.localScale = Vector3.one;

        transform.Find("LeftHand").gameObject.transform.localPosition = new Vector3(0, -460, ModelDistance);
        transform.Find("RightHand").gameObject.transform.localPosition = new Vector3(0, -460, ModelDistance);
        transform.Find("LeftFollowHand").gameObject.transform.localPosition = new Vector3(0, -460, ModelDistance);
        transform.Find("RightFollowHand").gameObject.transform.localPosition = new Vector3(0, -460, ModelDistance);
        transform.Find("TipLabel").gameObject.transform.localPosition = new Vector3(0, -320, ModelDistance);
        transform.Find("TipHand").gameObject.transform.localPosition = new Vector3(110, -304, ModelDistance);
    }
    /// <summary>
    /// 销毁手势UI
    /// </summary>
    public void DestroyHandMouse()
    {
        HandMouse.GetInstance().Close();
    }
    /// <summary>
    /// 开启手势验证
    /// </summary>
    public void ShowHandMouse()
    {
        // Init runs only while checking is off, so repeated calls keep the current dwell table;
        // Init receives null for it.
        if (!HandMouse.GetInstance().IsHandMouseOpen)
        {
            HandMouse.GetInstance().Init(null,true);
        }
    }
    /// <summary>
    /// 隐藏手势所有效果
    /// </summary>
    public void HideHandMouse()
    {
        if (HandMouse.GetInstance().IsHandMouseOpen)
        {
            HandMouse.GetInstance().Hide();
        }
    }
    /// <summary>
    /// 暂停手势检测
    /// </summary>
    public void PauseHandMouseCheck(bool flag)
    {
        HandMouse.GetInstance().PauseCheck(flag);
    }

    /// <summary>
    /// Breadth-first walk from go over all descendants, calling handle on each, go included,
    /// parents before children; with a null handle it only walks.
    /// </summary>
    public void IterateGameObject(GameObject go, Action<GameObject> handle)
    {
        Queue queue = new Queue();
        queue.Enqueue(go);

        while (queue.Count != 0)
        {
            GameObject currentGo = (GameObject)queue.Dequeue();
            foreach (Transform item in currentGo.transform)
            {
                queue.Enqueue(item.gameObject);
            }

            if (handle != null)
            {
                handle(currentGo);
            }
        }
    }
}
