/*
 * UI handlers for the bone playback tool. One appends GameData.DataPic to the event file named in
 * GameData; the other reads a frame step from an input field into BodyDataPlayerTool.frameGap.
 */
using UnityEngine;

namespace FENRELIO.Recorder
{
    /// <summary>
    /// 骨骼数据播放工具
    ///     功能：播放、暂停、停止、快进、快退（帧）
    ///         数据对比（类似视频对比功能）
    /// </summary>
    public class BodyDataEditorTool : MonoSingleton<BodyDataEditorTool>
    {
        public UIInput m_frameInput;

        /// <summary>
        /// 添加事件到文件
        /// </summary>
        public void FuncAddEvent()
        {
            StaticFunc.RecordEventToFile(GameData.DataPic, GameData.EventTxtName);
            Debug.LogError("对比时间点：" + GameData.DataPic);
        }

        /// <summary>
        /// 设置帧数间隔
        /// </summary>
        public void FuncSetFrame()
        {
            // Convert.ToInt32 throws on non-numeric text; zero or negative values are ignored, so
            // the previous step is kept.
            int gap = System.Convert.ToInt32(m_frameInput.value);

            if (gap > 0)
            {
                MonoSingleton<BodyDataPlayerTool>.instance.frameGap = gap;
            }
        }
    }
}
