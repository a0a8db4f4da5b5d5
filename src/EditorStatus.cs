using UnityEngine;

public enum EditorStatus
{
    UnReady,//未准备好, 
    Playing,//正在播放, 
    Paused,//暂停, 
    Finished,//已完成, 

    /// <summary>
    /// The editing states come after the playback states, as 4 and 5.
    /// </summary>
    Editor,//编辑中, 
    BoneEditor,//骨骼编辑
    Idle = UnReady,
}
