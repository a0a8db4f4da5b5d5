using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // The healthy-life page as a WeChat account: claiming a reached task, a refused move, choosing next week's plan.
    public class HealthyLifeTests
    {
        [Fact]
        public void ClaimingAReachedTaskShowsTheRewardAndRaisesTheCoins()
        {
            using var run = new GameRun().LoggedIn();
            // Calories enough for the first day task (2 kcal), posted as a dance posts them; the task list as the page reads it.
            var cal = GameManager.CaloriesMgr;
            NetworkTests.Batch(run, () => cal.m_CalEvent_SendCalorieTaskList.TaskList[0].reachStatus == "1",
                () => DanceNetwork.Post_SendCalories(2, 60, "classic", _ => { }),
                () => DanceNetwork.Post_SendCalorieTaskList(l => cal.m_CalEvent_SendCalorieTaskList = l));
            int coins = cal.m_CalInfo.myCalorieCoin + cal.m_CalEvent_SendCalorieTaskList.TaskList[0].calorieCoin;
            run.Keys("down right ok");
            run.Until(() => Open<MenuCaloriePage>(), 30, "healthy-life page");

            run.Keys("right right");                          // the task page; the last page refuses and shakes
            Assert.NotNull(Camera.main.transform.parent.GetComponent<Animator>());
            run.Keys("down ok");                              // the first task, claimed
            run.Until(() => run.Dump().Contains("weekDialog/title: 恭喜获得") && run.Dump().Contains("coin/medalCoin: *" + coins), 10, "reward dialog and coins");
        }

        [Fact]
        public void AChosenPlanIsWhatTheServerAnswersOnTheNextOpen()
        {
            using var run = new GameRun().LoggedIn();
            run.Keys("down right ok");
            run.Until(() => Open<MenuCaloriePage>(), 30, "healthy-life page");
            var picker = GameManager.UIMgr.Get<MenuCaloriePage>().m_SelectWeekLvMenu;
            run.Keys("down ok ok down right ok");             // the plan button, the picker, next week's tab, the second plan
            run.Until(() => !picker.activeSelf, 10, "plan saved and asked for again");
            Assert.Equal("challenge_train", GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek);

            run.Keys("back");
            run.Until(() => Open<MenuMainPage>(), 10, "main menu");
            run.Keys("ok");
            run.Until(() => Open<MenuCaloriePage>(), 30, "healthy-life page again");
            run.Keys("down ok ok");                           // next week's tab shows the chosen plan alone
            Assert.Contains("selectLv/weekPanel/tab: [BBFF03FF]挑战训练", run.Dump());
            Assert.DoesNotContain("selectLv/dayPanel/", run.Dump());
        }
    }
}
