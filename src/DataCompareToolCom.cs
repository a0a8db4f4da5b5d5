/*
 * Holds an inspector-assigned UI label and a list of skeleton transforms.
 */
using System.Collections.Generic;
using Windows.Kinect;
using UnityEngine;

public class DataCompareToolCom : MonoBehaviour
{
    public UILabel m_TrackedId;
    public List<Transform> m_skeleton;
}
