/*
 * Shakes a camera by parenting its GameObject under an animated rig loaded from Resources and
 * playing one of two Animator states on that rig. StartShake gets or adds this component and calls
 * DoShake, which creates the rig only on the first shake and places it where the camera's parent
 * is. A coroutine then polls the Animator until the state's normalized time passes 1 and calls
 * Stop. Stop moves the camera back to the rig's parent and invokes the stored callback;
 * isStartShake makes any later Stop return early.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static void StartShake(GameObject go,ShakeStyle style,Action finishCallback = null)
    {
        CameraShake c = go.GetComponent<CameraShake>();
        if (c == null) c = go.AddComponent<CameraShake>();
        c.DoShake(style, finishCallback);
    }

    public static void StopShake(GameObject go)
    {
        CameraShake c = go.GetComponent<CameraShake>();
        if (c == null) return;
        c.Stop();
    }

    GameObject currentShakeObj;
    bool isStartShake;
    public void DoShake(ShakeStyle style, Action finishCallback)
    {
        if (currentShakeObj == null)
        {
            CreateShakeObject(style);
        }
        // The rig takes over the camera's old parent and the camera becomes its child, so the
        // animation moves the camera relative to that parent.
        currentShakeObj.transform.parent = transform.parent;
        currentShakeObj.transform.localPosition = Vector3.zero;
        currentShakeObj.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        transform.parent = currentShakeObj.transform;
        isStartShake = true;

        // UpDown, or any value other than LeftRight, plays the TB state.
        if (style == ShakeStyle.LeftRight)
            currentShakeObj.GetComponent<Animator>().Play("Cam_shake_LR");
        else
            currentShakeObj.GetComponent<Animator>().Play("Cam_shake_TB");

        this.finishCallback = finishCallback;
        StartCoroutine(WaitShakeFinish());
    }

    System.Action finishCallback;
    public void Stop()
    {
        if (!isStartShake) return;
        transform.parent = currentShakeObj.transform.parent;
        if (finishCallback != null) finishCallback();
        isStartShake = false;
    }

    /// <summary>
    /// 创建震动样式
    /// </summary>
    void CreateShakeObject(ShakeStyle style)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("Anim/camerashake"));
        currentShakeObj = go;
    }

    IEnumerator WaitShakeFinish()
    {
        // Waits one frame first so the Animator has entered the newly played state before its
        // normalizedTime is read.
        yield return 0;
        while (currentShakeObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            yield return 0;
        }
        Stop();
    }

    public enum ShakeStyle
    {
        UpDown = 1,
        LeftRight = 2,
    }
}
