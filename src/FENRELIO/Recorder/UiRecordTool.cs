/*
 * Controls the record panel. Start calls Init, which hooks the confirm and stop buttons and the
 * duration input. Confirm runs a three-second countdown. It then notes the start time, plays the
 * video, starts the body recorder with GameData.RecordGap and the entered duration, and shows a
 * short popup. Stop ends the recorder and shows a popup.
 */
using FENRELIO.Recorder;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENRELIO.Recorder
{
    public class UiRecordTool : BaseT<UiRecordTool>
    {
        public int m_recordTotalTime;
        public UiRecordToolCom uiCom;
        public VixVideoPlayer vixVideo;

        /// <summary>
        /// Each call adds further delegates to the buttons and the input, so Init must run only
        /// once.
        /// </summary>
        public override void Init()
        {
            uiCom = GetComponent<UiRecordToolCom>();
            uiCom.btn_Confirm.onClick.Add(new EventDelegate(FuncStartRecord));
            uiCom.btn_Stop.onClick.Add(new EventDelegate(FuncStopRecord));
            uiCom.m_Input.onChange.Add(new EventDelegate(FuncRefreshRecordTime));
        }

        void Start()
        {
            Init();
        }

        void Update()
        {
            // Refreshes the clock label every frame.
            uiCom.m_CurTime.text = DateTime.Now.ToString();
        }

        protected void FuncStartRecord()
        {
            TimeDownTool td = BaseT<TimeDownTool>.Create(EAssetType.UIPrefab, GameData.UiRootPath + GameData.UiTimeDownPrefab, GameUIRoot.Root.gameObject);
            td.StartIt(delegate {
                uiCom.m_StartTime.text = DateTime.Now.ToString();
                vixVideo.Play();
                // Uses the last valid duration entered; if none was entered, it uses the inspector
                // value.
                BodyDataRecordTool.instance.StartRecorder(GameData.RecordGap, m_recordTotalTime);
                PopupMsg msg = BaseT<PopupMsg>.Create(EAssetType.UIPrefab, GameData.UiRootPath + GameData.UiPopupPrefab, GameUIRoot.Root.gameObject);
                msg.Init(" 开始记录数据 ", 0.6f);
            }, 3, false, true);

        }
        protected void FuncStopRecord()
        {
            BodyDataRecordTool.instance.StopRecorder();
            PopupMsg msg = BaseT<PopupMsg>.Create(EAssetType.UIPrefab, GameData.UiRootPath + GameData.UiPopupPrefab, GameUIRoot.Root.gameObject);
            msg.Init(" 停止记录数据 ", 1);
        }
        protected void FuncRefreshRecordTime()
        {
            int recV;
            // Only positive integers replace the duration: "30" sets 30, while "0", "-5" or "abc"
            // keep the previous value.
            if (int.TryParse(uiCom.m_Input.value, out recV) && recV > 0)
            {
                m_recordTotalTime = recV;
            }
        }
    }
}
