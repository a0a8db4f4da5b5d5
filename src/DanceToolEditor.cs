/*
 * Drives the dance editor scene around one VideoPlayer. It plays, pauses, seeks and changes the
 * speed of the video, and it moves a recorded dancer skeleton in step with the video time. It also
 * mirrors a live player skeleton from the motion device so the two can be compared. A status field
 * gates what keyboard, mouse and fixed-step updates may do. Mouse edits to bones go back into
 * DanceStaticData and a per-video body file, while the checkpoint list in m_DanceLogicData is
 * saved as JSON to a per-clip Event file under zzzDanceTxt.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LitJson;
using FENRELIO;
using UnityEngine;
using UnityEngine.Video;


public class DanceToolEditor : MonoSingleton<DanceToolEditor>
{
    //页面是否准备完成，readytoPlay
    [HideInInspector]
    public bool IsDataReady;

    //编辑器状态
    public EditorStatus editorStatus;
    //编辑器视频播放器
    public VideoPlayer vPlayer;
    public CtrlCom ctrl;
    public DanceToolMgr mgr;
    public BodyCom mDancerBody;
    public BodyCom mPlayerBody;
    public DanceToolUICtrl uictrl;
    /// <summary>
    /// Returns dancer joint positions for a video time; its curBoneIndex and curBoneTime identify
    /// the frame that bone edits write to.
    /// </summary>
    private EditorBonePlayerMgr mPlayer;
    private double videoLength = 0;

    void Start()
    {
        IsDataReady = false;
        videoLength = vPlayer.clip.length;
        vPlayer.Prepare();
        //开始准备数据
        mPlayer = new EditorBonePlayerMgr();
        // IsDataReady goes by reference so PrepareIt can set the flag that Update checks.
        mPlayer.PrepareIt(mgr.m_BodyTxt, ref IsDataReady);
        vPlayer.clip = mgr.m_Video;
    }

    void Update()
    {
        // Time display and bone editing run every frame; only the keyboard controls in TelCtrl
        // wait for readiness.
        showTime();
        UptBoneEditor();
        //数据准备完成，页面显示opengl动画展示
        if (!IsDataReady && !vPlayer.isPrepared)
        {
            return;
        }
        TelCtrl();

    }
    //固定帧数更新位置问题
    void FixedUpdate()
    {
        //播放进度为编辑状态
        if (editorStatus == EditorStatus.Playing || editorStatus == EditorStatus.Paused)
        {
            // Runs in both Playing and Paused, so the dancer pose also follows seeks made while
            // paused. The slider gets time divided by length, e.g. 30 s into a 120 s clip gives
            // 0.25.
            mDancerBody.SetPos(mPlayer.UptBone((float)vPlayer.time, vPlayer.clip.length, mgr.m_RecordGap,mgr.mPlayGap));
            uictrl.FuncProcessRefresh((float)(vPlayer.time / vPlayer.clip.length));            
        }

        // A positive id means the device tracks a main player; its joints drive the second
        // skeleton, which is then compared limb by limb with the dancer.
        if (IMIPlayerManager.Instance.GetMainPlayerId() > 0)
        {
            Vector3[] playerJointsPos = IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerJointsPos();
            mPlayerBody.SetPos(playerJointsPos.ToList());
            Debug.Log("ImiDecive------------");

            int temp = LimbsMgr.CompareLimbs(mDancerBody.m_skeleton, mPlayerBody.m_skeleton);

        }
    }
    /// <summary>
    /// 设置时间进程
    /// </summary>
    /// <param name="value"></param>
    public void SetVideoProcess(float value)
    {
        //value 进度线在视频条上的滑动进度比例值：0~1
        float calc = value < 0 ? 0 : value > 1 ? 1 : value;
        // Maps a 0 to 1 slider fraction to seconds, e.g. 0.25 of a 200 s clip seeks to 50 s.
        double time = vPlayer.clip.length * value;
        vPlayer.time = time;
    }
    public void EdReady()
    {
        vPlayer.clip = mgr.m_Video;
    }
    public void EdPlay()
    {
        vPlayer.Play();
        editorStatus = EditorStatus.Playing;
    }
    public void EdPause()
    {
        vPlayer.Pause();
        editorStatus = EditorStatus.Paused;    
    }
    public void EdResume()
    {
        vPlayer.Play();
        editorStatus = EditorStatus.Playing;
    }
    public void EdPlayUI()
    {
        vPlayer.Pause();
        editorStatus = EditorStatus.Paused;    
    }
    public void EdMove()
    {
        vPlayer.Pause();
        editorStatus = EditorStatus.Editor;
    }
    public void EdBack()
    {
        // Steps by mMoveGap seconds, set from the move input.
        vPlayer.time -= mgr.mMoveGap;
    }
    public void EdNext()
    {
        vPlayer.time += mgr.mMoveGap;
    }
    public void EdMark(int lim,int we)
    {
    }
    /// <summary>
    /// Captures the UI render texture as &lt;prefix&gt;_&lt;id+1&gt;.png in
    /// zzzDanceTxt/&lt;clip&gt;Image and creates the folder first if needed. The +1 matches the
    /// m_ImageName each node is given, which lets RemoveDeviation find the file later.
    /// </summary>
    public void SaveAllImage(int id)
    {
        string dir = vPlayer.clip.name;
        string dataPath = Application.dataPath + "/zzzDanceTxt/" +dir + "Image";
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
        VixUtil_Image.SaveRenerTexToPng(uictrl.m_render, mgr.mPicPreName + "_" + (id + 1), dataPath);
    }

    /// <summary>
    /// Set by bone drags, cleared by EdMarkSave.
    /// </summary>
    bool hasChange;
    /// <summary>
    /// 删除打点
    /// </summary>
    /// <param name="CurrentTime"></param>
    public void EdMarkDel(string CurrentTime)
    {
        // Saves right after removing, so the Event file does not keep a deleted checkpoint.
        if (m_DanceLogicData != null)
        {
            m_DanceLogicData.RemoveDeviation(CurrentTime);
        }
        EdMarkSave();
    }
    public DanceLogicData m_DanceLogicData ;
    /// <summary>
    /// 保存打点信息！
    /// </summary>
    public void EdMarkSave()
    {
        if (m_DanceLogicData == null)
        {
            return;
        }
        // Stores the current sync offset with the checkpoints so the next load restores it.
        m_DanceLogicData.m_Deviation = "" + mgr.mPlayGap;
        string jsonHashtable = JsonMapper.ToJson(m_DanceLogicData);

        string dir = vPlayer.clip.name;
        string filename = Application.dataPath + "/zzzDanceTxt/" + dir + "Event.txt";
        // Deleting before appending turns the append into a full rewrite of the Event file.
        File.Delete(filename);
        File.AppendAllText(filename, jsonHashtable, Encoding.UTF8);

        // Bone edits are written out together with every checkpoint save.
        SaveToFile();

        Debug.Log("保存点位置的记录！！！");
        this.editorStatus = EditorStatus.Paused;
        this.hasChange = false;
    }
    public void EdSlow()
    {
        //减速播放
        vPlayer.playbackSpeed -= 0.1f;
        uictrl.SetSpeed(vPlayer.playbackSpeed);
    }
    public void EdFast()
    {
        //加速播放
        vPlayer.playbackSpeed += 0.1f;
        uictrl.SetSpeed(vPlayer.playbackSpeed);
    }

    int i = 0;
    void showTime()
    {
        uictrl.m_curTime.text = string.Format("{0}/{1}", vPlayer.time.ToString("0.000"), vPlayer.clip.length.ToString("0.000"));
    }

    /// <summary>
    /// Splits seconds into parts. For example, 75.25 gives "01:15:250" (min:sec:ms), while 3725.5
    /// has hour 1 and gives "00:01:02:05" (day:hour:min:sec).
    /// </summary>
    public static string FormatIntToStringDate(double time)
    {            
        int day = (int)time / (3600 * 24);
        int hour = (int)(((double)time) / 3600) - day * 24;
        int min = (int)(((double)time) / 60) - hour * 60 - day * 60 * 24;
        int sec = (int)time - min * 60 - hour * 3600 - day * 3600 * 24;
        int mse = (int)((time % 1) * 1000);
        string result = string.Empty;
        if (hour == 0)
        {
            result = string.Format("{0:D2}:{1:D2}:{2:D2}", min, sec, mse);
        }
        else
        {
            result = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", day, hour, min, sec);
        }
        return result;
    }
    /// <summary>
    /// Space moves Idle to playing, Playing to paused and Paused to playing; other states ignore
    /// it. RightControl advances the dynamic mark id and shows it in its input. W and S call the
    /// same 0.01 s offset buttons as the UI.
    /// </summary>
    public void TelCtrl()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (editorStatus == EditorStatus.Idle)
            {
                EdReady();
                EdPlay();
            }
            else if (editorStatus == EditorStatus.Playing)
            {
                EdPause();
            }
            else if (editorStatus == EditorStatus.Paused)
            {
                EdResume();
            }

        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            EdBack();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            EdNext();
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            EdFast();

        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            EdSlow();
        }
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
        }
        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            mgr.mDyMarkId++;
            uictrl.m_inputPosId.value = mgr.mDyMarkId.ToString();
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            uictrl.btnMore();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            uictrl.btnLess();
        }
    }
    public void UptBoneEditor()
    {
        if (editorStatus == EditorStatus.Paused || editorStatus == EditorStatus.BoneEditor)
        {
            // A left click in Paused or BoneEditor raycasts from the main camera; hitting an
            // object tagged Bone or BoneFather selects it and enters BoneEditor.
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    Debug.DrawLine(ray.origin, hit.point);
                    var go = hit.collider.gameObject;
                    Debug.Log("Click object name is " + go.name);
                    if (go.tag == "Bone" || go.tag == "BoneFather")
                    {
                        //editor控制单独的一个骨骼，通过mouse选中，移动到空间位置；
                        //编辑骨骼的位置和缩放
                        m_editorBone = go;
                        editorStatus = EditorStatus.BoneEditor;
                    }
                }
            }
            // The held object follows the mouse. Only a Bone drag changes the pose data; a
            // BoneFather is only moved.
            if (Input.GetMouseButton(0) && m_editorBone != null)
            {
                m_editorBone.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (m_editorBone.tag == "Bone")
                {
                    hasChange =true;
                    SaveToList();
                }
            }

            // Release always ends the edit and returns to Paused, so BoneEditor lasts only while
            // the button is down.
            if (Input.GetMouseButtonUp(0))
            {
                m_editorBone = null;
                editorStatus = EditorStatus.Paused;
            }
        }

        if (editorStatus == EditorStatus.BoneEditor && m_editorBone != null && m_editorBone.tag == "BoneFather")
        {
            if (Input.GetKey(KeyCode.I))
            {
                m_editorBone.transform.localScale += new Vector3(0.01f, 0.01f, 0);
            }
            if (Input.GetKey(KeyCode.K))
            {
                m_editorBone.transform.localScale -= new Vector3(0.01f, 0.01f, 0);
            }
        }
    }

    private void SaveToList()
    {
        // Overwrites the current frame's entry in both the vector list and the text list, so the
        // next file save carries the edited pose.
        DanceStaticData.DataPosV[mPlayer.curBoneIndex] = mDancerBody.GetPos();
        Debug.Log(mPlayer.curBoneIndex);
        DanceStaticData.DataStrs[mPlayer.curBoneIndex] = ListToStr(mDancerBody.GetPos());
    }

    private void SaveToFile()
    {
        SaveCoroutine();
    }

    public void SaveCoroutine()
    {
        // Replaces Assets/<video>_BodyData.txt: deletes it, then passes every line of DataStrs to
        // the shared writer in index order.
        string tfilepath = Application.dataPath + "/" + mgr.m_Video.name + "_BodyData.txt";
        FileInfo file = new FileInfo(tfilepath);
        if (file.Exists)
        {
            file.Delete();
        }
        for (int i = 0; i < DanceStaticData.DataStrs.Count; i++)
        {
            MonoSingleton<WriteAndReadIO>.instance.WriteIntoTxt(DanceStaticData.DataStrs[i], mgr.m_Video.name + "_BodyData");
        }
    }


    /// <summary>
    /// Builds one frame line as time#x,y,z&amp;x,y,z. Coordinates use the invariant culture so
    /// decimal commas cannot clash with the separators, e.g. joints (1,2,3) and (4,5,6) at 0.5 s
    /// give 0.5#1,2,3&amp;4,5,6.
    /// </summary>
    private string ListToStr(List<Vector3> bonePos)
    {
        List<string> list = new List<string>();
        foreach (var item in bonePos)
        {
            list.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", item.x, item.y, item.z));
        }
        string str = (mPlayer.curBoneTime) + "#" + string.Join("&", list.ToArray()) ;
        return str;
    }
    /// <summary>
    /// Object picked by the mouse; null when no bone is being edited.
    /// </summary>
    private GameObject m_editorBone;
}
