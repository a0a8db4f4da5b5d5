/*
 * Drives the game from its login page into the main menu, mostly as a guest, and checks where each
 * key path lands: a bracketed screen name or a prompt in the dump, a quit request, or server hit
 * counts. AsGuest builds every guest run and can change config before the guest button is pressed,
 * so the menu is first built under that config. Key paths move over the menu's three rows: the
 * middle row, where focus starts on the classic library, a lower row reached with down, and a top
 * row reached with up. The coupon test keeps one data directory across two runs to see what the
 * first login stored.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    // Guest play (login page -> guest loading -> main menu) and the main menu's buttons, as a guest.
    public class MainMenuTests
    {
        /// <summary>
        /// Opens the login page, runs the optional hook there, then presses right and ok for the
        /// guest button and waits up to 30 for the main menu; because the hook runs before the menu
        /// exists, the menu is built with whatever it changed.
        /// </summary>
        static GameRun AsGuest(Action beforeGuest = null)
        {
            var run = new GameRun().AtLoginPage();
            // The hook may be null; the null-conditional call then skips it.
            beforeGuest?.Invoke();
            run.Keys("right ok");
            run.Until(() => Open<MenuMainPage>(), 30, "main menu");
            return run;
        }

        /// <summary>
        /// Waits up to 5 for the text anywhere in the dump and uses the text itself as the failure
        /// label.
        /// </summary>
        static void Shows(GameRun run, string text) => run.Until(() => run.Dump().Contains(text), 5, text);

        [Fact]
        public void GuestLoadingReadsLocalTablesAndServerSwitches()
        {
            using var run = AsGuest();
            // Both libraries are filled during guest loading and read by their tag keys; an empty
            // list for either fails here.
            Assert.NotEmpty(GameManager.StaticDataMgr.ClassicLibDict["type_hot"]);
            Assert.NotEmpty(GameManager.StaticDataMgr.ChildrenLibDict["type_children"]);
            Assert.True(GlobalGameConfig.Ins.IsShowSkeleton);        // func_switch_config: "1"
            Assert.True(GlobalGameConfig.Ins.IsOpenQualityConfig);   // device_white_list mode "1": all on
            Assert.Equal("开通会员，畅跳全部舞曲", GameManager.Ins.VipTitleTip);
            Assert.Equal(LoginMode.Guest, GameManager.Ins.CurLoginMode);
            // The guest loading screen is closed once the menu is open.
            Assert.False(Open<MenuGuestLoading>());
        }

        /// <summary>
        /// Each row pairs a key path from the default focus with what its target prints: a
        /// bracketed screen name where a guest gets in, or the prompt text where a guest is
        /// refused.
        /// </summary>
        [Theory]
        [InlineData("ok", "[MenuClassicDance]")]
        [InlineData("right ok", "[MenuChildrenDance]")]
        [InlineData("down ok", "[MenuNoviceGuide]")]
        [InlineData("down right ok", "健康生活功能需要微信登录")]
        [InlineData("down right right ok", "[MenuWorldMatch]")]
        [InlineData("up ok", "[MenuUserCenter]")]
        [InlineData("up right ok", "会员相关功能需要微信登录")]
        [InlineData("up right right ok", "常见问题请扫码查看")]
        public void OkOnEachButtonReachesItsScreenOrGate(string keys, string shown)
        {
            using var run = AsGuest();
            run.Keys(keys);
            Shows(run, shown);
        }

        /// <summary>
        /// The two buttons that gate a guest, now with an account: each opens its page, and back
        /// returns to the menu within 5.
        /// </summary>
        [Theory]
        [InlineData("down right ok", "[MenuCaloriePage]")]
        [InlineData("up right ok", "[MenuPayPage]")]
        public void LoggedInHealthyLifeAndVipOpenTheirPages(string keys, string shown)
        {
            using var run = new GameRun().LoggedIn();
            run.Keys(keys);
            Shows(run, shown);
            run.Keys("back");
            run.Until(() => Open<MenuMainPage>(), 5, "back on the main menu");
        }

        [Fact]
        public void NewAccountIsOfferedTheCouponOnce_TheYearProductCarriesIt()
        {
            // A fresh directory for each run of this test, so the account's coupon state starts
            // empty and the second GameRun can reuse what the first stored.
            string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            using (var run = new GameRun(data).LogIn())
            {
                // The coupon offer appears right after the first login, with seven days left.
                Shows(run, "timeLabel: 有效期：剩余7日");
                // After the offer, up right ok is the VIP button, the same path as in the guest
                // table.
                run.Keys("ok up right ok");
                Shows(run, "ItemCommodity2/coupon/deadlineLabel: 有效期：剩余7日");   // 年度会员
                // Only the product at index 2 carries the coupon; the product at index 0 has none.
                Assert.DoesNotContain("ItemCommodity0/coupon", run.Dump());
            }

            using var again = new GameRun(data).Start();                              // stored login, no QR
            again.Until(() => Open<MenuFirstScene>(), 30, "login page");
            again.Player.Seconds(1);
            again.Keys("ok");
            again.Until(() => Open<MenuMainPage>(), 30, "main menu");
            // Frames can pass without any request being answered, so the wait is measured on the
            // wall clock: a full real second on the menu gives a coupon claim time to reach the
            // server before the hit count is read.
            var entered = DateTime.UtcNow;   // a request would be answered over the loopback in real time
            again.Until(() => DateTime.UtcNow - entered > TimeSpan.FromSeconds(1), 60);
            // No claim on the second login: the offer is made only once per account.
            Assert.Equal(0, again.Server.Hits("userReceiveCoupon"));
            Assert.False(Open<MenuGetCoupon>());
        }

        [Fact]
        public void NeverMemberStaysNotAMemberAfterPaymentPolls()
        {
            using var run = new GameRun().LoggedIn();
            run.Keys("up right ok");
            Shows(run, "按【确认】键生成支付二维码");
            // The hit count before the order, so the wait below counts only the polls that the
            // order starts.
            int asked = run.Server.Hits("imiuser/player/getMember");
            run.Keys("ok");                                                            // an order: its QR, then a poll every 5 s
            // At one poll every 5 s, two more hits take about 10 s, inside the limit of 20.
            run.Until(() => run.Server.Hits("imiuser/player/getMember") >= asked + 2, 20, "two payment polls");
            Assert.Contains("vipStateLabel: 您还不是会员", run.Dump());
            Assert.DoesNotContain("支付成功", run.Dump());
            // The server still answers not a member, and the page and the account data both keep
            // that.
            Assert.False(GameManager.Ins.AccountMgr.userData.hadBeenVip);
        }

        [Fact]
        public void FocusKeepsToTheRowsAndComesBackDown()
        {
            using var run = AsGuest();
            // Left is refused at the start of the lower row; Up from the world match goes to the children
            // library above it; Up again to the top row and Down back to the children library.
            run.Keys("down left right right up up down ok");
            Shows(run, "[MenuChildrenDance]");
        }

        [Fact]
        public void RightInsideTheBottomRowKeepsTheChildrenPage()
        {
            using var run = AsGuest();
            var dances = GameManager.StaticDataMgr.ChildrenLibDict["type_children"];
            while (dances.Count < 12) dances.Add(dances[0]);
            run.Keys("right ok");
            run.Player.Seconds(1);
            run.Keys("down down right");                                  // tile 9, bottom row of page 0
            // The page for the type_children tag; its index stays 0 because right within the
            // bottom row does not turn the page.
            var page = Array.Find(UnityEngine.Object.FindObjectsOfType<ItemChildrenPage>(), p => p.SubTagNo == "type_children");
            Assert.Equal(0, page.CurPageIndex);
        }

        [Fact]
        public void BackAsksToQuitCancelKeepsTheMenuOkQuits()
        {
            using var run = AsGuest();
            // Back on the menu asks to quit; right ok then picks cancel and closes the dialog, and
            // back ok takes the dialog's default and quits.
            run.Keys("back");
            Shows(run, "是否退出应用？");
            run.Keys("right ok");
            Assert.False(Open<MenuPopupBox>());
            run.Keys("back ok");
            // The quit shows as EngineHost.QuitRequested, not as the process ending.
            run.Until(() => EngineHost.QuitRequested, 5, "quit");
        }

        [Fact]
        public void GuestCanPlayAgainAfterTakingTheLoginPrompt()
        {
            using var run = AsGuest();
            run.Keys("down right ok");
            Shows(run, "健康生活功能需要微信登录");
            // Taking the prompt leads back to the login page, and the guest path then works a
            // second time.
            run.Keys("ok");
            run.Until(() => Open<MenuFirstScene>(), 30, "login page");
            run.Player.Seconds(1);
            run.Keys("right ok");
            run.Until(() => Open<MenuMainPage>(), 30, "main menu again");
        }

        [Fact]
        public void HiddenVipButtonLeavesHelpAndServiceTheirOwnActions()
        {
            // With VIP hidden, up right ok lands on help, which in the normal layout needs up
            // right right ok; the button right of help opens customer service.
            using var run = AsGuest(() =>
            {
                GlobalGameConfig.Ins.IsLockVIP = true;       // channels that sell no VIP hide that button
                GlobalGameConfig.Ins.IsOpenServicer = true;  // channels with customer service show theirs
            });
            run.Keys("up right ok");
            Shows(run, "常见问题请扫码查看");
            run.Keys("back right ok");
            Shows(run, "[MenuAddServicer]");
        }
    }
}
