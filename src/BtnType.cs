/// <summary>
/// Members are numbered implicitly from 0, so inserting one renumbers every member after it.
/// </summary>
public enum BtnType {
    None,
    ItemDance,
    ItemTagTitle,
    ItemHomeBtn,
    ItemMainMenuTitle, //主菜单
    ItemMedalBtn,   //勋章
    ItemCalorieSelectExercise,  //卡路里选择运动
    ItemCalorieTitle,   //卡路里素材title
    ItemSetCalEvent, //卡路里设置活动
    ItemCalorieWeekTaskTab,//周运动任务
    ItemCalEventNode,//卡路里历史跳转节点
}
