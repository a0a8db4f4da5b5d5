/*
 * Groups the references JDGestureMaker uses to reach the body component and role model.
 */
using UnityEngine;

public class JDGestureCom : MonoBehaviour
{
    public VixVideoPlayer vixPlayer;
    public BodyCom bodyCom;

    public GameObject mRole;

    public JDRoleModel roleModel;
}
