/*
 * Drags this object vertically with the mouse while a press that began in the middle half of the
 * screen is held. After release, an upward movement continues with decaying speed.
 */
using UnityEngine;

public class PageMouseDetecter : MonoBehaviour {

    private float fingerCurrentX = 0;
    private float fingerCurrentY = 0;
    private float fingerSegmentY = 0;
    private float curSpeed = 0;

    private float scale = 2f;
    private float min = 10f;
    private float max = 80f;
    private float dampScale = -1;

    enum FingerState {
        None = 0,
        Touch = 1
    };
    FingerState curState = FingerState.None;
    Vector3 curOffset = Vector3.zero;
    // Use this for initialization
    void Start() {
        fingerCurrentX = 0;
        fingerCurrentY = 0;
        fingerSegmentY = 0;

        curState = FingerState.None;

    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Mouse0)) {
            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;
            // A press counts only if x lies between a quarter and three quarters of the screen
            // width, e.g. 480 to 1440 on a 1920-wide screen.
            if (Mathf.Abs(fingerCurrentX) < Screen.width * 3f / 4f && Mathf.Abs(fingerCurrentX) > Screen.width / 4f && curState == FingerState.None) {
                curState = FingerState.Touch;
            }
        }

        if (curState == FingerState.Touch) {
            // Each frame's vertical mouse delta moves the object and becomes the speed in pixels
            // per frame.
            fingerSegmentY = (Input.mousePosition.y - fingerCurrentY);

            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;

            curSpeed = fingerSegmentY;
            Debug.Log("curSpeed:" + curSpeed);
            Vector3 offSet = Vector3.zero;
            offSet.y = fingerSegmentY;
            transform.localPosition += offSet;
        }

        if (Input.GetKeyUp(KeyCode.Mouse0)) {
            curState = FingerState.None;
        }
        // Momentum applies only to upward speed. Deceleration is clamp(speed² × 2, 10, 80) per
        // second: speed 5 gives 50, so at deltaTime 0.02 the next step is 5 − 1 = 4. This
        // continues until speed reaches zero or below; a downward release stops at once.
        if (curState == FingerState.None && curSpeed > 0) {
            dampScale = -Mathf.Clamp(curSpeed * curSpeed * scale, min, max);
            Debug.Log("dampScale: " + dampScale);
            curOffset.y = curSpeed + dampScale * Time.deltaTime;

            curSpeed = curSpeed + dampScale * Time.deltaTime;
            transform.localPosition += curOffset;
        }
    }
}
