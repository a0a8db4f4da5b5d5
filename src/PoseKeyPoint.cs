/*
 * Holds one body pose as plain data: a width, height, rotation code and position, plus 15 named
 * joints. Each joint is stored as x and y coordinates with a detected flag.
 */
using UnityEngine;

public class PoseKeyPoint
{
    public int width;
    public int height;
    public int rotation;

    public int pos_x;
    public int pos_y;

    /// <summary>
    /// Every joint repeats this three-field pattern. Since the class has no constructor,
    /// coordinates start at 0 and flags at false, so the flag is what tells an undetected joint
    /// from one actually at 0,0.
    /// </summary>
    public float head_x;
    public float head_y;
    public bool head_is_detect;

    /// <summary>
    /// The shouler_ spelling is part of these field names, so any code that matches fields by name
    /// has to use it as written.
    /// </summary>
    public float shouler_center_x;
    public float shouler_center_y;
    public bool shouler_center_isdetect;

    public float shouler_left_x;
    public float shouler_left_y;
    public bool shouler_left_isdetect;

    public float elbow_left_x;
    public float elbow_left_y;
    public bool elbow_left_isdetect;

    public float wrist_left_x;
    public float wrist_left_y;
    public bool wrist_left_isdetect;

    public float shouler_right_x;
    public float shouler_right_y;
    public bool shouler_right_isdetect;

    public float elbow_right_x;
    public float elbow_right_y;
    public bool elbow_right_isdetect;

    public float wrist_right_x;
    public float wrist_right_y;
    public bool wrist_right_isdetect;

    public float hip_left_x;
    public float hip_left_y;
    public bool hip_left_isdetect;

    public float knee_left_x;
    public float knee_left_y;
    public bool knee_left_isdetect;

    public float ankle_left_x;
    public float ankle_left_y;
    public bool ankle_left_isdetect;

    public float hip_right_x;
    public float hip_right_y;
    public bool hip_right_isdetect;

    public float knee_right_x;
    public float knee_right_y;
    public bool knee_right_isdetect;

    public float ankle_right_x;
    public float ankle_right_y;
    public bool ankle_right_isdetect;

    public float hip_center_x;
    public float hip_center_y;
    public bool hip_center_isdetect;

}
