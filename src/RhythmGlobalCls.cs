using System;
using System.Globalization;
using Table.ConfigStruct;

/// <summary>
/// AR舞台全局计分配置
/// </summary>
public class RhythmGlobalCls
{
    /// <summary>
    /// 满分, shown on the score bar
    /// </summary>
    public int scoreTotal;
    public int star_scores1;
    public int star_scores2;
    public int star_scores3;
    public int star_scores4;
    public int star_scores5;
    /// <summary>
    /// 所有节奏点判定的总分, shared out over the points of a song
    /// </summary>
    public int score_total_judge;
    /// <summary>
    /// 单个节奏点系数
    /// </summary>
    public float monocyclic_coefficient;
    public float rating5_perfection_coefficient;
    public float rating3_general_coefficient;
    public float rating1_miss_factor;
    /// <summary>
    /// 连击总分, shared out over the points of a song
    /// </summary>
    public int combo_total_points;
    public float combo_single_coefficient;
    /// <summary>
    /// 每连击多少次加一次连击分
    /// </summary>
    public int combo_base;
    /// <summary>
    /// 解锁难度2/3/4所需的上一难度分数
    /// </summary>
    public int difficulty_unlocks_score2;
    public int difficulty_unlocks_score3;
    public int difficulty_unlocks_score4;

    public RhythmGlobalCls()
    {

    }

    /// <summary>
    /// Null fields become 0; a text that is not a number throws FormatException.
    /// </summary>
    public RhythmGlobalCls(RhythmGlobalConfig config)
    {
        scoreTotal = Convert.ToInt32(config.scoreTotal);
        star_scores1 = Convert.ToInt32(config.star_scores1);
        star_scores2 = Convert.ToInt32(config.star_scores2);
        star_scores3 = Convert.ToInt32(config.star_scores3);
        star_scores4 = Convert.ToInt32(config.star_scores4);
        star_scores5 = Convert.ToInt32(config.star_scores5);
        score_total_judge = Convert.ToInt32(config.score_total_judge);
        monocyclic_coefficient = Convert.ToSingle(config.monocyclic_coefficient, CultureInfo.InvariantCulture);
        rating5_perfection_coefficient = Convert.ToSingle(config.rating5_perfection_coefficient, CultureInfo.InvariantCulture);
        rating3_general_coefficient = Convert.ToSingle(config.rating3_general_coefficient, CultureInfo.InvariantCulture);
        rating1_miss_factor = Convert.ToSingle(config.rating1_miss_factor, CultureInfo.InvariantCulture);
        combo_total_points = Convert.ToInt32(config.combo_total_points);
        combo_single_coefficient = Convert.ToSingle(config.combo_single_coefficient, CultureInfo.InvariantCulture);
        combo_base = Convert.ToInt32(config.combo_base);
        difficulty_unlocks_score2 = Convert.ToInt32(config.difficulty_unlocks_score2);
        difficulty_unlocks_score3 = Convert.ToInt32(config.difficulty_unlocks_score3);
        difficulty_unlocks_score4 = Convert.ToInt32(config.difficulty_unlocks_score4);
    }
}
