namespace Allezo.RhythmMode
{
    /// <summary>
    /// 本地表 RhythmModePoint(Duos) 的一行: one spawn point of the rhythm mode, as text.
    /// </summary>
    public class RhythmModePoint
    {
        public string id;
        /// <summary>
        /// 屏幕位置
        /// </summary>
        public string posX;
        public string posY;
        /// <summary>
        /// 提示方向
        /// </summary>
        public string tipDir;
    }
}
