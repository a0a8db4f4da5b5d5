/*
 * Calls the game's request layer directly, without the menus, and checks that each reply has the
 * fields its callers read. Batch wraps calls as the game does: InitHttp, the queued Post_ and Get_
 * calls, SendServer, and then a done condition is polled. The tests assume that a batch's later
 * replies reflect its earlier calls, as with a score saved and then a ranking read. Some calls go
 * out alone through WebRequest.Ins or a raw UnityWebRequest, and their end is seen through a
 * server hit count or a result that is no longer null.
 */
using System;
using System.Linq;
using At.Networking;
using LitJson;
using UnityEngine.Networking;
using Xunit;
using static LibImiUnityUser;

namespace Game.Tests
{
    // Each group of server calls the jobs use, sent through MyUnityWebRequest's queue against the stand-in,
    // brings back the shape its caller reads.
    public class NetworkTests
    {
        /// <summary>One queued batch, as the callers send it: InitHttp, the calls, SendServer; waits for the last reply.</summary>
        internal static void Batch(GameRun run, Func<bool> done, params Action[] calls)
        {
            MyUnityWebRequest.Instance.InitHttp("test");
            foreach (var call in calls) call();
            MyUnityWebRequest.Instance.SendServer();
            // The limit is 10 for any batch; done should test a value written by the callback that
            // answers last, since earlier callbacks can run while later replies are still pending.
            run.Until(done, 10, "replies");
        }

        /// <summary>
        /// A plain GET outside the queue, parsed with LitJson; a network or HTTP error fails the
        /// assertion, with the URL and error, before any parsing.
        /// </summary>
        static JsonData GetJson(GameRun run, string url)
        {
            var req = UnityWebRequest.Get(url);
            var op = req.SendWebRequest();
            run.Until(() => op.isDone, 10, url);
            Assert.False(req.isNetworkError || req.isHttpError, url + " " + req.error);
            return JsonMapper.ToObject(req.downloadHandler.text);
        }

        [Fact]
        public void QrLoginThenStoredLoginFetchThePlayer()
        {
            using var run = FrameworkTests.Launched();
            GameManager.UIMgr.Close<MenuFirstScene>();   // so the login stays here instead of going on to the menu
            // The QR page's own requests, read as MenuLoginPage reads them.
            string api = DanceNetwork.PublicHttp;
            // The QR request echoes the login id L1 into its data, as the QR page expects.
            string qr = GetJson(run, api + "oauth/wxMp/getMxQrImg?deviceId=d&loginId=L1")["data"].ToString();
            Assert.Contains("L1", qr);
            var result = GetJson(run, api + "oauth/wx/getTokenByLoginId?deviceId=d&loginId=L1")["result"];
            // Code 1 marks the login as ready; the two tokens are then copied into the login info
            // that the login event receives.
            Assert.Equal(1, (int)result["code"]);
            var info = new ImiLoginInfo(true, "ok") { accessToken = result["accessToken"].ToString(), refreshToken = result["refreshToken"].ToString() };

            // OnLoginEvent starts the player fetch; IsLogined turns true once the player data is
            // in.
            LoginUI.Ins.OnLoginEvent(info);
            run.Until(() => LoginUI.Ins.IsLogined, 10, "player data");
            Assert.Equal(100001, GameManager.Ins.AccountMgr.userData.id);
            // The token for L1 is at-L1, with the same at- prefix that the stored-login check
            // below looks for.
            Assert.Equal("at-L1", NetworkClass.token_access);

            // Next start: the stored tokens are refreshed and the player fetched again.
            GameManager.Ins.AccountMgr.Init();
            // After Init, a Normal login runs from the stored tokens, so hasUser reflects this
            // second login alone.
            LoginUI.Ins.LoginGame(RequestLoginType.Normal);
            run.Until(() => GameManager.Ins.AccountMgr.hasUser, 10, "stored login");
            // The refresh gives a new access token, which is still prefixed at- and saved in
            // PlayerPrefs under tokenAccess.
            Assert.NotEqual("at-L1", NetworkClass.token_access);
            Assert.StartsWith("at-", UnityEngine.PlayerPrefs.GetString("tokenAccess"));
        }

        [Fact]
        public void ListsAndDetails()
        {
            using var run = FrameworkTests.Launched();
            DanceTypeConfigList types = null;
            System.Collections.Generic.List<SubTagInfo> tags = null;
            DanceStaticConfigList classic = null, children = null;
            DancePageData page = null;
            DanceStaticConfig detail = null, byNo = null;
            string[] bodies = null;
            bool missingDone = false;
            // missing starts as a non-null object, so Assert.Null below proves the callback ran
            // and handed back null; missingDone is the done flag because missing cannot signal it.
            DanceStaticConfig missing = new DanceStaticConfig();
            // Seven calls in one batch; the unknown detail 9999 goes last, so its flag marks the
            // end of the batch.
            Batch(run, () => missingDone,
                () => DanceNetwork.Get_AskDanceType(t => types = t),
                () => DanceNetwork.Get_MainTagInfo03(t => tags = t),
                () => DanceNetwork.Post_AskClassicDanceList(1, 1, 10, (l, p) => { classic = l; page = p; }),
                () => DanceNetwork.Post_AskChildrenDanceList(3, 1, 10, (l, p) => children = l),
                () => DanceNetwork.Get_AskDanceDetail("1001", (d, b, e) => { detail = d; bodies = b; }),
                () => DanceNetwork.Get_AskDanceInfoByMaterialNo("M2001", d => byNo = d),
                () => DanceNetwork.Get_AskDanceDetail("9999", (d, b, e) => { missing = d; missingDone = true; }));
            Assert.Contains(types.DanceTypeConfig, t => t.name == "热门");
            Assert.Equal(new[] { "燃脂", "入门" }, tags.Select(t => t.recName));
            Assert.NotEmpty(classic.DanceStaticConfig);
            Assert.All(classic.DanceStaticConfig, d => Assert.Equal("classic", d.playModel));
            Assert.Equal(classic.DanceStaticConfig.Count, page.count);
            Assert.All(children.DanceStaticConfig, d => Assert.Equal("children", d.playModel));
            // Detail 1001 comes back with two body entries.
            Assert.Equal(("1001", 2), (detail.NetID, bodies.Length));
            // The material number M2001 resolves to the dance with id 2001.
            Assert.Equal("2001", byNo.NetID);
            Assert.Null(missing);
        }

        [Fact]
        public void RankingAndFavouritesKeepWhatWasPosted()
        {
            using var run = FrameworkTests.Launched();
            DanceRankingInfo rank = null;
            // The save comes before the ranking request in the same batch, so the ranking shows
            // 1002 with a score of 870.
            Batch(run, () => rank != null,
                () => DanceNetwork.Post_SaveHighestScore(1002, "classic", null, 870),
                () => DanceNetwork.Post_AskRankingById(1002, r => rank = r));
            Assert.Equal(("1002", 870), (rank.materialId, rank.score));
            Assert.NotEmpty(rank.leadList);

            // Favourites are posted alone; the first and second favOrUnfav hits mark the set and
            // the unset.
            WebRequest.Ins.Post_SetFavorite(1003, true);
            run.Until(() => run.Server.Hits("favOrUnfav") == 1, 5, "favourite posted");
            DanceStaticConfigList favs = null;
            Batch(run, () => favs != null, () => DanceNetwork.Post_AskFavoritesList("classic", 1, 10, (l, p) => favs = l));
            Assert.Equal(new[] { "1003" }, favs.DanceStaticConfig.Select(d => d.NetID));

            WebRequest.Ins.Post_SetFavorite(1003, false);
            run.Until(() => run.Server.Hits("favOrUnfav") == 2, 5, "favourite removed");
            favs = null;
            // A separate flag ends the wait once the callback runs, whatever list it hands back.
            bool done = false;
            Batch(run, () => done, () => DanceNetwork.Post_AskFavoritesList("classic", 1, 10, (l, p) => { favs = l; done = true; }));
            Assert.Empty(favs.DanceStaticConfig);
        }

        [Fact]
        public void CaloriesAndMedals()
        {
            using var run = FrameworkTests.Launched();
            CalInfo before = null, after = null;
            Recv_CalUpdateData update = null;
            Recv_MedalListData medals = null;
            Recv_MedalAdd added = null;
            // Calorie info is read before and after posting 120: for a day that starts at 30, the
            // reply and the second read must both show 150. The medal update comes before the
            // medal-add query, so the added list has entries.
            Batch(run, () => added != null,
                () => DanceNetwork.Get_SendCalInfo(c => before = c),
                () => DanceNetwork.Post_SendCalories(120, 200, "classic", u => update = u),
                () => DanceNetwork.Get_SendCalInfo(c => after = c),
                () => DanceNetwork.Post_SendMedalList(1, 20, m => medals = m),
                () => DanceNetwork.Post_SendUpdateMedal(new EndDance { materialId = 1001, star5Total = 1 }, _ => { }),
                () => DanceNetwork.Post_SendMedalAdd(a => added = a));
            Assert.Equal(before.calorieOfToday + 120, update.calorieOfToday);
            Assert.Equal(update.calorieOfToday, after.calorieOfToday);
            // The reply's count agrees with the length of its list.
            Assert.Equal(medals.count, medals.MedalNodeDatas.Count);
            Assert.All(medals.MedalNodeDatas, m => Assert.False(string.IsNullOrEmpty(m.medalName)));
            Assert.NotEmpty(added.UpdateMedalNodes);
        }

        [Fact]
        public void ProductsAndMembershipAnswerNotAMember()
        {
            using var run = FrameworkTests.Launched();
            Recv_VipPayList products = null, commodities = null;
            Recv_GetVipPayResult vip = null;
            Batch(run, () => vip != null,
                () => DanceNetwork.Get_SendGetVipPayList(p => products = p),
                () => DanceNetwork.Get_SendGetVipPayResult(v => vip = v));
            Assert.Equal(products.Count, products.VipPayDatas.Count);
            Assert.Contains(products.VipPayDatas, p => p.productNo == "VIP_MONTH" && p.productName == "月度会员");
            // Status "0" with 0 days left is the not-a-member answer.
            Assert.Equal(("0", 0), (vip.status, vip.leftDays));

            // The commodity list for the channel name vallanix, sent outside the batch; it must
            // list the same product numbers in the same order as the VIP pay list.
            WebRequest.Ins.Get_CommodityList(p => commodities = p, "vallanix");
            run.Until(() => commodities != null, 10, "commodity list");
            Assert.Equal(products.VipPayDatas.Select(p => p.productNo), commodities.VipPayDatas.Select(p => p.productNo));
        }

        [Fact]
        public void LaunchConfigAndConstantsAreAnswered()
        {
            using var run = FrameworkTests.Launched();
            // The launch itself fetched both config files.
            Assert.True(run.Server.Hits("config/config.json") > 0 && run.Server.Hits("config/netChannelHeader.json") > 0);
            string value = null;
            // The constant is looked up by two keys; the callback reads data.itemValue from the
            // raw reply text.
            WebRequest.Ins.Get_ConstInfo("guest_daily_limit", "daily_limit_times", wr => value = JsonMapper.ToObject(wr.downloadHandler.text)["data"]["itemValue"].ToString());
            run.Until(() => value != null, 10, "constant");
            Assert.Equal("3", value);
        }
    }
}
