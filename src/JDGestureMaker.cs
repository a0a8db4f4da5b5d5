/*
 * Plays recorded skeleton frames from a text asset in response to keys, and feeds live joint
 * positions into the body component every frame.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class JDGestureMaker : MonoBehaviour
{

    public float scale;

    public JDGestureCom com;

    /// <summary>
    /// Next entry of datas to play; reset to 0 on each load.
    /// </summary>
    public int Index;

    /// <summary>
    /// One text line per recorded frame.
    /// </summary>
    string[] datas;

    private void Start()     
    {
       
    }

    public void Update()
    {

        ////  测试代码
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Index = 0;
            datas = GetTxtSource("BodyData", "Solo");
            if (datas != null)
            {
                Debug.Log(" Success  : Get Txt Data ! ");
            }
            else
            {
                Debug.LogError("Data Error : No.01");
            }
        }
        // GetKey is true on every frame the key is held, so one entry plays per frame. Index
        // advances only on a well-formed entry, so a bad one repeats its error each frame.
        if (Input.GetKey(KeyCode.Alpha2) && datas != null && Index < datas.Length)
        {
            Debug.LogError(datas.Length);
            // An entry must contain exactly one '#', with 20 '&'-separated x,y,z points after it;
            // an empty entry has no '#' and takes the error branch.
            string[] strs = datas[Index].Split('#');
            if (strs.Length == 2)
            {
                Debug.LogError("Success : Get Target Data !");
                string[] bonePos = strs[1].Split('&');
                SetBoneToRole(bonePos);
                ++Index;

            }
            else
            {
                Debug.LogError("Data Error : No.02");
            }
        }

        /// 实时
        var p = IMIPlayerManager.Instance.GetMainPlayerInfo();
        // Sits after the playback steps, so playback still runs when there is no live player.
        if (p == null)
            return;
        var pList = p.GetPlayerJointsPos().ToList();

        // Runs after any recorded frame, so live positions are the last ones written to bodyCom
        // each frame.
        com.bodyCom.SetPos(pList);
    }

    /// <summary>
    /// 数据驱动角色模型
    /// </summary>
    /// <param name="bonePos"></param>
    public void SetBoneToRole(string[] bonePos)
    {
        // Needs at least 20 entries of three comma-separated numbers; the invariant culture makes
        // '.' the decimal mark on any system, and malformed numbers throw FormatException.
        var posList = new List<Vector3>();
        for (int i = 0; i < 20; i++)
        {
            var posStrs = bonePos[i].Split(',');
            Vector3 pos = new Vector3(Convert.ToSingle(posStrs[0], CultureInfo.InvariantCulture), Convert.ToSingle(posStrs[1], CultureInfo.InvariantCulture), Convert.ToSingle(posStrs[2], CultureInfo.InvariantCulture));
            posList.Add(pos);
        }
        com.roleModel.SetElurAngle(posList);
        com.bodyCom.SetPos(posList);
    }


    /// <summary>
    /// 获取舞蹈编排的数据
    /// </summary>
    /// <returns></returns>
    public string[] GetTxtSource(string textName, string danceName)
    {
        TextAsset tsds = GameAssetMgr.LoadAsset<TextAsset>(EAssetType.DanceTxt, textName, danceName);
        // Splits on '\n' only.
        return SplitText(tsds, '\n');
    }

    // 该方法传入之前加载的TextAsset，和要分割的字符串符号
    private string[] SplitText(TextAsset ta, char flag)
    {
        // ta.text 是TextAsset中得到文本文件的内容，通过Split方法进行分割（传入一个数组表示分割符号）
        string allText = ta.text;
        // string[] texts 是通过SplitText方法传入的要分割的字符串符号
        // 例如通过回车符 "\n"，逗号 "," 来进行分割
        string[] texts = allText.Split(flag);
        return texts;
    }
}
