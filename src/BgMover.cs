/*
 * Scrolls this object along its local x axis and wraps it between LeftPosX and RightPosX. Start
 * places it at OrigPosX, and Update reads keys each frame before moving. A and D pick the
 * direction, and W and S change the speed.
 */
using UnityEngine;

public class BgMover : MonoBehaviour
{
    [Header("初始位置:")]
    public int OrigPosX;

    [Header(" 右侧移动范围:")]
    public int RightPosX;

    [Header("左侧移动范围:")]
    public int LeftPosX;

    /// <summary>
    /// A value of 1 moves along the right axis and wraps at RightPosX, and -1 moves the other way
    /// and wraps at LeftPosX; any other value, 0 included, leaves the object still.
    /// </summary>
    [Range(-1,1),Header("移动方向:")]
    public int MoveDirect;

    public float MoveSpeed;

    void Start()
    {
        transform.localPosition = new Vector3(OrigPosX, 0, 0);
        
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            MoveDirect = 1;
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            MoveDirect = -1;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Each press changes the speed by 0.1 with no limit, so enough S presses make the
            // speed negative and reverse the motion.
            MoveSpeed += 0.1f;
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            MoveSpeed -= 0.1f;
        }
        if (MoveDirect == 1)
        {
            
            // The wrap test runs before Translate, so the object can pass RightPosX by up to one
            // frame's step before it jumps back; the jump also sets y and z to 0.
            if (transform.localPosition.x >= RightPosX)
            {
                transform.localPosition = new Vector3(LeftPosX, 0, 0);
            }
            transform.Translate(transform.right * Time.deltaTime * MoveSpeed);
        }
        else if (MoveDirect == -1)
        {
            if (transform.localPosition.x <= LeftPosX)
            {
                transform.localPosition = new Vector3(RightPosX, 0, 0);
                Debug.LogError("asasdasd");
            }
            transform.Translate(transform.right * -1 * Time.deltaTime * MoveSpeed);
            
        }
        
       

    }

}
