namespace Allezo.RhythmMode
{
    /// <summary>
    /// 本地表 RhythmModeType 的一行: one kind of rhythm point, as text.
    /// </summary>
    public class RhythmModeType
    {
        /// <summary>
        /// the key that RhythmModeData.type names
        /// </summary>
        public string type;
        /// <summary>
        /// 提示时间(秒)
        /// </summary>
        public string tipTime;
        /// <summary>
        /// 判定时间(秒)
        /// </summary>
        public string judgeTime;
        /// <summary>
        /// RhythmTapCom, RhythmHoldCom, RhythmSlideCom or RhythmShiftCom
        /// </summary>
        public string prefabName;
    }
}
