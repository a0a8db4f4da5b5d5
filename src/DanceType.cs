//无面具舞蹈课程列表
public enum DanceSortType
{
    /// <summary>
    /// ServerSort is 0, so an unset sort type means server order.
    /// </summary>
    ServerSort,//服务器配置中排序
    DifficultySort,//难度排序
}
//无面具舞蹈课程类型
public enum DanceMatchModel
{
    CommonModel,//普通模式切歌
    MatchModel,//匹配模式选歌
    TrainModel,//训练模式选歌
}
