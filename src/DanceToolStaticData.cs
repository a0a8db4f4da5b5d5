/*
 * Static values shared by editor scripts: group, image prefix, mark flag.
 */
using System.Reflection.Emit;
using LitJson;
using UnityEngine;

public class DanceToolStaticData
{
    public static int curGroup = 0;
    //姿势图片名
    public static string posePrename;
    public static bool isInDyMark = false;
}
