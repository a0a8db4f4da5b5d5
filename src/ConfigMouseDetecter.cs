/*
 * Spins a ring of UI panels like a carousel. Horizontal mouse drags turn this object about its y
 * axis, and on release it tweens to a slot that is a whole multiple of 360 divided by the panel
 * count. Each frame, while detection is on, MouseControl turns the ring and ItemControl then
 * scales and layers every panel by its distance from the first panel's Awake position. With three
 * panels, settled slots 0/360, 120 and 240 are broadcast as quality indices 2, 1 and 0. SelectItem
 * goes the other way with the same mapping.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ConfigMouseDetecter : MonoBehaviour
{
    [SerializeField]
    private List<UIPanel> itemPanelList;
    private int itemCount;
    private float intervalAngle;

    private float fingerLastX;
    private float fingerSegmentX;
    private FingerState curState = FingerState.None;
    private enum FingerState
    {
        None,
        Touch,
    }

    private bool isDetect;
    public bool IsDetect
    {
        get
        {
            return isDetect;
        }
        set
        {
            // Clearing the touch state means a drag in progress when detection is toggled does not
            // resume; a new press is needed.
            curState = FingerState.None;
            isDetect = value;
        }
    }

    List<Transform> itemTranList = new List<Transform>();

    void Awake()
    {
        fingerLastX = 0f;
        fingerSegmentX = 0f;
        curState = FingerState.None;
        foreach (UIPanel panel in itemPanelList)
        {
            itemTranList.Add(panel.transform);
        }
        // The first panel's starting position becomes the front spot that ItemControl measures
        // from, so at least one panel must be assigned.
        centerPos = itemTranList[0].position;

        itemCount = itemPanelList.Count;
        // Slot spacing, e.g. three panels give 120 degrees.
        intervalAngle = 360f / itemCount;
    }

    #region mouse silde
    int screenWidth = Screen.width;
    Vector3 curEulerAngles = Vector3.zero;
    Vector3 tarEulerAngles = Vector3.zero;
    int circleNum;
    float offset;
    float itemScale = 1f;
    Vector3 centerPos;
    void Update()
    {
        if (!IsDetect)
        {
            return;
        }

        MouseControl();
        ItemControl();
    }

    private void ItemControl()
    {
        for (int i = 0; i < itemTranList.Count; i++)
        {
            itemTranList[i].forward = Vector3.forward;
            // Scale falls with squared distance from the front spot: 1.2 gives 0.8, and 4.5 or
            // more is held at 0.25.
            itemScale = Mathf.Clamp(1f - Vector3.SqrMagnitude(itemTranList[i].position - centerPos) / 6f, 0.25f, 1f);
            itemTranList[i].localScale = itemScale * Vector3.one;

            // Below 0.7 (squared distance over 1.8) a panel drops to depth 19 so nearer ones draw
            // over it; the flag limits depth writes to crossings.
            if (itemScale < 0.7f)
            {
                if (!changeDepthList[i])
                {
                    changeDepthList[i] = true;
                    itemPanelList[i].depth = 19;
                }
            }
            else
            {
                if (changeDepthList[i])
                {
                    changeDepthList[i] = false;
                    itemPanelList[i].depth = 20;
                }
            }
        }
    }

    float rotateAngle;
    private void MouseControl()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            fingerLastX = Input.mousePosition.x;
            // A press always resets the summed angle, but only starts a drag within 45% of the
            // width from the centre, e.g. x 96 to 1824 on a 1920-wide screen.
            if (Mathf.Abs(fingerLastX - screenWidth * 0.5f) < screenWidth * 0.45f)
            {
                if (curState == FingerState.None)
                {
                    curState = FingerState.Touch;
                }
            }
            rotateAngle = 0;
        }

        if (curState == FingerState.Touch)
        {
            // Rotation follows the x change since the last frame times 50/360: a 72-pixel move
            // right turns -10 degrees, and rotateAngle sums these over the drag.
            fingerSegmentX = (Input.mousePosition.x - fingerLastX);
            fingerLastX = Input.mousePosition.x;

            curEulerAngles.y = -fingerSegmentX * 50 / 360;
            transform.localEulerAngles += curEulerAngles;
            rotateAngle += -fingerSegmentX * 50 / 360;
        }

        // Release settles the ring even when no drag began; rotateAngle is then 0 and snaps to the
        // nearest slot.
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            curState = FingerState.None;

            // With 120-degree slots, y of 130 leaves remainder 10 and targets 120; y of 190 leaves
            // 70, over 60, so circleNum becomes 2 and the target is 240.
            if (rotateAngle < -60 || rotateAngle > 60 || Mathf.Abs(rotateAngle) < 30)
            {
                circleNum = (int)(transform.localEulerAngles.y / intervalAngle);
                offset = transform.localEulerAngles.y % intervalAngle;
                if (offset > intervalAngle / 2f)
                {
                    offset = (++circleNum) * intervalAngle;
                }
                else
                {
                    offset = circleNum * intervalAngle;
                }
                tarEulerAngles.y = offset;
                transform.DOLocalRotate(tarEulerAngles, 0.2f).Play();
            }
            else if (rotateAngle < -30)
            {
                offset = transform.localEulerAngles.y % intervalAngle;
                // Between -60 and -30 the target is three slots past the one at or below y: y of
                // 200 gives 480, and offset wraps to 120 for the broadcast.
                offset = ((int)(transform.localEulerAngles.y / intervalAngle) + 3) * intervalAngle;
                tarEulerAngles.y = offset;
                offset = offset % 360;
                transform.DOLocalRotate(tarEulerAngles, 0.2f).Play();
            }
            else
            {
                offset = transform.localEulerAngles.y % intervalAngle;
                // Between 30 and 60 the next slot up is the target: y of 300 gives 360, which the
                // broadcast treats like 0.
                offset = ((int)(transform.localEulerAngles.y / intervalAngle) + 1) * intervalAngle;
                tarEulerAngles.y = offset;
                transform.DOLocalRotate(tarEulerAngles, 0.2f).Play();
            }

            if (itemCount == 3)
            {
                // Offset is truncated to int; values other than 0, 120, 240 or 360 send nothing.
                switch ((int)offset)
                {
                    case 0:
                    case 360:
                        Messenger.Broadcast<int>(MessageId.UI_ConfigQualityIndex.ToString(), 2);
                        break;
                    case 120:
                        Messenger.Broadcast<int>(MessageId.UI_ConfigQualityIndex.ToString(), 1);
                        break;
                    case 240:
                        Messenger.Broadcast<int>(MessageId.UI_ConfigQualityIndex.ToString(), 0);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 选中静态选项
    /// </summary>
    /// <param name="index"></param>
    public void SelectItem(int index)
    {
        if (itemCount == 3)
        {
            // An index outside 0 to 2 keeps the previous target angle, and the 0.4 s tween still
            // starts.
            switch (index)
            {
                case 2:
                    tarEulerAngles.y = 360;
                    break;
                case 1:
                    tarEulerAngles.y = 120;
                    break;
                case 0:
                    tarEulerAngles.y = 240;
                    break;
            }
            transform.DOLocalRotate(tarEulerAngles, 0.4f).Play();
        }
    }

    bool[] changeDepthList = new bool[3];
    #endregion
}
