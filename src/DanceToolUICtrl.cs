/*
 * Binds the editor's UI widgets to DanceToolEditor through its singleton instance. On start it
 * loads the checkpoint JSON for the current clip, or builds fresh checkpoints from the recorded
 * bone times, and hands them to NodeUiManager to list. Buttons and inputs either forward to the
 * editor's play, seek, mark and save methods or write directly into DanceToolMgr settings. A timed
 * Invoke chain seeks to each checkpoint in turn and captures its pose image.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using FENRELIO;
using LitJson;

public class DanceToolUICtrl : MonoBehaviour
{
    public UISlider m_slider;
    public UIButton m_btnOpenImi;
    public UIButton m_btnLess;
    public UIButton m_btnMore;
    public UIButton m_btnPlay;
    public UIButton m_btnPause;
    public UIButton m_btnBack;
    public UIButton m_btnNext;
    public UIButton m_btnMark;
    public UIButton m_btnSave;
    public UIInput m_inputDelay;
    public UIInput m_inputMove;
    public UIInput m_inputPreName;
    public UIInput m_inputPosId;
    public UILabel lb_Spd;
    public UITexture m_Imgae;
    public UILabel m_curTime;
    public RenderTexture m_render;
    bool isOpenImi;
    public NodeUiManager m_NodeUiManager;
    public void Start()
    {
        isOpenImi = false;
        initDanceLogicData();
    }
    int index = 0;
   /// <summary>
   /// With a saved Event file, the JSON replaces the data, its m_Deviation restores the sync
   /// offset, and every image name is reset to &lt;prefix&gt;_&lt;i+1&gt; by list position, the
   /// same name SaveAllImage(i) writes. Without a file, each recorded time in DataTimes becomes a
   /// node with BoneIndex i and default values.
   /// </summary>
   public void initDanceLogicData()
    {
        string dir = MonoSingleton<DanceToolEditor>.instance.vPlayer.clip.name;
        string dataPath = Application.dataPath + "/zzzDanceTxt/" + dir + "Event.txt";
        if (System.IO.File.Exists(dataPath))
        {
            string dataStr = System.IO.File.ReadAllText(dataPath, Encoding.UTF8);
            MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData = JsonMapper.ToObject<DanceLogicData>(dataStr);
            MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap = float.Parse(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.m_Deviation);
            m_inputDelay.value = MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap.ToString();

            m_NodeUiManager.CreateUiNodeList(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData);

            for (int i = 0; i < MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.m_DanceLogicList.Count; i++)
            {
                MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.m_DanceLogicList[i].m_ImageName = MonoSingleton<DanceToolEditor>.instance.mgr.mPicPreName + "_" + (i + 1);
            }
        }
        else
        {
            if (MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData == null)
            {
                MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData = new DanceLogicData();
                MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.m_DanceName = MonoSingleton<DanceToolEditor>.instance.vPlayer.clip.name + "Event.txt";
            }
            for (int i = 0; i < DanceStaticData.DataTimes.Count; i++)
            {
                Debug.Log(DanceStaticData.DataTimes[i]);
                DanceLogicNode node = new DanceLogicNode();

                node.m_CurrentTime = "" + DanceStaticData.DataTimes[i];
                node.BoneIndex =   "" + i;
                node.m_ImageName = MonoSingleton<DanceToolEditor>.instance.mgr.mPicPreName + "_" + (i + 1);

                // Adds one angle limit per UI input field and one weight per UI input field, all
                // set to the DanceToolMgr defaults, so each list lines up with the node editor's
                // inputs.
                for (int j = 0; j < MonoSingleton<DanceToolEditor>.instance.uictrl.m_NodeUiManager.m_inputAngleLimit.Count; j++)
                {
                    node.m_AngleLimits.Add("" + MonoSingleton<DanceToolEditor>.instance.mgr.mAngleLimits);
                }

                for (int j = 0; j < MonoSingleton<DanceToolEditor>.instance.uictrl.m_NodeUiManager.m_inputWeight.Count; j++)
                {
                    node.m_Weight.Add("" + MonoSingleton<DanceToolEditor>.instance.mgr.mWeight);
                }

                node.m_Time= "" + MonoSingleton<DanceToolEditor>.instance.mgr.mTime;
                // AddDeviation re-sorts, so the list ends ascending by time whatever order
                // DataTimes has.
                MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.AddDeviation(node);
            }
            MonoSingleton<DanceToolEditor>.instance.uictrl.m_NodeUiManager.CreateUiNodeList(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData);
        }
    }

    //更新滚动条控制
    public void OnProcessChange()
    {
        //拖动条控制视频时间，ui不跳动。
        if (MonoSingleton<DanceToolEditor>.instance.editorStatus == EditorStatus.Editor)
        {
            // Seeks only while the slider is held (Editor status, set by PressToSlider); otherwise
            // FixedUpdate's own slider refresh would feed back into seeking during playback.
            MonoSingleton<DanceToolEditor>.instance.SetVideoProcess(m_slider.value);
        }
    }
    public void OnMovegapChange()
    {
        // Convert.ToSingle throws FormatException on text that is not a number.
        MonoSingleton<DanceToolEditor>.instance.mgr.mMoveGap = System.Convert.ToSingle(m_inputMove.value);
    }
    public void OnCheckgapChange()
    {
        MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap = System.Convert.ToSingle(m_inputDelay.value);
    }
    public void OnPrenameChange()
    {
        MonoSingleton<DanceToolEditor>.instance.mgr.mPicPreName = m_inputPreName.value;
    }
    public void OnPosIdChange()
    {
        MonoSingleton<DanceToolEditor>.instance.mgr.mDyMarkId = System.Convert.ToInt32(m_inputPosId.value);
    }
    public void btnLess()
    {
        // Changes the sync offset by 0.01 s and shows the new value in the delay input.
        MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap -= 0.01f;
        m_inputDelay.value = MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap.ToString();
    }
    public void btnMore()
    {
        MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap += 0.01f;
        m_inputDelay.value = MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap.ToString();

    }
    public void btnPlay()
    {
        // Idle first loads the clip and then plays; Paused resumes; Playing and Editor are left
        // unchanged.
        if (MonoSingleton<DanceToolEditor>.instance.editorStatus == EditorStatus.Idle)
        {
            MonoSingleton<DanceToolEditor>.instance.EdReady();
            MonoSingleton<DanceToolEditor>.instance.EdPlay();
        }
        else if (MonoSingleton<DanceToolEditor>.instance.editorStatus == EditorStatus.Paused)
        {
            MonoSingleton<DanceToolEditor>.instance.EdResume();

        }

    }

    public void btnPause()
    {
        if (MonoSingleton<DanceToolEditor>.instance.editorStatus == EditorStatus.Playing)
            MonoSingleton<DanceToolEditor>.instance.EdPause();

    }

    public void btnBack()
    {
        MonoSingleton<DanceToolEditor>.instance.EdBack();
    }
    public void btnNext()
    {
        MonoSingleton<DanceToolEditor>.instance.EdNext();
    }
    public void btnMark()
    {
        Debug.Log("开启打点界面！");

        Debug.Log("添加点！");
        MonoSingleton<DanceToolEditor>.instance.EdMark(m_NodeUiManager.m_inputAngleLimit.Count,m_NodeUiManager.m_inputWeight.Count);

        m_NodeUiManager.CreateUiNodeList(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData);
    }

    public void btnMarkDel()
    {
        Debug.Log("删除点！");
        // Acts on the first selected row only. Its m_id must equal the node's m_CurrentTime string
        // for RemoveDeviation to match. The list is rebuilt afterwards whether or not anything was
        // removed.
        for (int i = 0; i < m_NodeUiManager.m_NodeUiList.Count; i++)
        {
            if (m_NodeUiManager.m_NodeUiList[i].GetComponent<NodeUi>().m_isSelect)
            {
                MonoSingleton<DanceToolEditor>.instance.EdMarkDel(m_NodeUiManager.m_NodeUiList[i].GetComponent<NodeUi>().m_id);
                break;
            }
        }
        m_NodeUiManager.CreateUiNodeList(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData);
    }
    public void btnMarkSave()
    {
        Debug.Log("保存！");
        MonoSingleton<DanceToolEditor>.instance.EdMarkSave();
    }


    //------------打点option----------------
    public void btnSaveOption()
    {
        TextAsset t = MonoSingleton<DanceToolEditor>.instance.mgr.m_OptionTxt;
        Debug.LogError(t.ToString());
        string Name = MonoSingleton<DanceToolEditor>.instance.vPlayer.clip.name;
        // Appends one line of clip name, current sync offset and UTC time to DanceOption.txt,
        // keeping earlier lines.
        string info = string.Format("歌曲={0}| 时间延迟={1}| 记录时间={2}\n", Name, MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap, DateTime.UtcNow);
        System.IO.File.AppendAllText(Application.dataPath + "/zzzDanceTxt/DanceOption.txt", info, System.Text.Encoding.UTF8);
    }
    //保存所有打点图片--------------------------
    public void SaveAllImage()
    {
        index = 0;
        // Starts the capture chain at the first checkpoint, seeking to its time plus the sync
        // offset; an empty list makes this indexing throw. The 2 s wait gives the frame time to
        // show before capture.
        MonoSingleton<DanceToolEditor>.instance.vPlayer.time = double.Parse(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.m_DanceLogicList[index].m_CurrentTime) + MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap;
        // Invoke finds methods by name, so renaming SaveAllImageTow or ChangeImage breaks the
        // chain.
        Invoke("SaveAllImageTow", 2);
    }

    public void ChangeImage()
    {
        index++;
        // The chain ends once index passes the last node.
        if (index >= MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.m_DanceLogicList.Count)
        {
            return;
        }
        double temp = double.Parse(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData.m_DanceLogicList[index].m_CurrentTime) + MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap;
        // The seek is rounded to one decimal, e.g. time 1.23 with offset 0.05 gives 1.28, which
        // seeks to 1.3.
        MonoSingleton<DanceToolEditor>.instance.vPlayer.time = double.Parse(temp.ToString("0.0"));
        Invoke("SaveAllImageTow", 2);
    }

    public void SaveAllImageTow()
    {
        // Captures the image for the current index, then waits 1 s before moving on.
        MonoSingleton<DanceToolEditor>.instance.SaveAllImage(index);
        Invoke("ChangeImage", 1);
    }
    public void SetSpeed(float value)
    {
        // Rounds the speed to the nearest tenth before labelling it.
        lb_Spd.text =  Mathf.Round(value*10)*0.1 +"倍速";
    }

    public void FuncProcessRefresh(float value)
    {
        m_slider.value = value;
    }

    public void PressToSlider()
    {
        // Pressing the slider enters Editor so OnProcessChange can seek; releasing pauses, which
        // lets FixedUpdate update the pose again.
        MonoSingleton<DanceToolEditor>.instance.EdMove();

    }

    public void ReleaseToSlider()
    {
        MonoSingleton<DanceToolEditor>.instance.EdPause();

    }

    public void OpenImi()
    {
        // The first open activates the device object, enables both renderers and slides the
        // texture from y=250 to 0 in 0.6 s; closing only slides it back. With isfromNow true, the
        // given start point is not applied.
        if (isOpenImi == false)
        {
            isOpenImi = true;
            CtrlCom.ins.imiDevice.gameObject.SetActive(true);
            CtrlCom.ins.depRder.enabled = true;
            CtrlCom.ins.clrRder.enabled = true;
            CtrlCom.ins.texTwCom.PlayTweenPos(new Vector3(0, 250, 0), new Vector3(0, 0, 0), 0, 0.6f, null, true);
        }
        else
        {
            CtrlCom.ins.texTwCom.PlayTweenPos(new Vector3(0, 0, 0), new Vector3(0, 250, 0), 0, 0.6f, null, true);
            isOpenImi = false;
        }
    }
    public void Update()
    {
        // GetKey is true every frame the key is held, so the node list is rebuilt repeatedly while
        // R is down.
        if (Input.GetKey(KeyCode.R))
        {
            if (MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData != null)
            {
                m_NodeUiManager.CreateUiNodeList(MonoSingleton<DanceToolEditor>.instance.m_DanceLogicData);
            }
        }
    }
}
