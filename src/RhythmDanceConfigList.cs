/*
 * Wraps the server's song list; the field shares the element type's name.
 */
using System.Collections.Generic;

/// <summary>
/// AR舞台舞曲服务端信息列表
/// </summary>
public class RhythmDanceConfigList
{
    public List<RhythmDanceConfig> RhythmDanceConfig;
}
