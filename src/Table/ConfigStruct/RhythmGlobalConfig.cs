namespace Table.ConfigStruct
{
    /// <summary>
    /// AR舞台全局计分配置 as text; RhythmGlobalCls converts it.
    /// </summary>
    public class RhythmGlobalConfig
    {
        public string scoreTotal;
        public string star_scores1;
        public string star_scores2;
        public string star_scores3;
        public string star_scores4;
        public string star_scores5;
        public string score_total_judge;
        public string monocyclic_coefficient;
        public string rating5_perfection_coefficient;
        public string rating3_general_coefficient;
        public string rating1_miss_factor;
        public string combo_total_points;
        public string combo_single_coefficient;
        public string combo_base;
        public string difficulty_unlocks_score2;
        public string difficulty_unlocks_score3;
        public string difficulty_unlocks_score4;
    }
}
