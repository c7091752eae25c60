using System;
using System.IO;
using Xunit;

public class KaiFuTests
{
    /// <summary>
    /// Every path checked below starts with this page root.
    /// </summary>
    const string Page = "UI/afmenu/Content/开服活动/";
    const string Local = Page + "LocalPanel/";

    static GameScene Scene()
    {
        // A new scene from the script file in each test keeps the state of one test out of the
        // next.
        return new GameScene(File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/kaifu.script")));
    }

    [Fact]
    public void P10_ActivityPageShowsTheServersButtonPageAndAClaimedRowGoes()
    {
        using (GameScene s = Scene())
        {
            s.Do("click UI/LeftTopController/Recharge");
            Assert.True(s.Shows(Local + "ChongZhi(Clone)/TiQu"));
            // The dump writes a node's path followed by its quoted label text, so checks match
            // both in one string.
            Assert.Contains(Page + "Buttons/4_Button/Num/Label \"1\"", s.Do("show"));
            s.Do("click " + Page + "Buttons/4_Button");
            Assert.True(s.Shows(Page + "RightPanel/LeiJi/Label \"已累计充值：300元\""));
            string show = s.Do("show");
            Assert.Contains("DragObj(Clone)/Desc \"单笔充值满68元\"", show);
            Assert.Contains("DragObj(Clone)/Items/101/Num \"100\"", show);
            Assert.True(s.Shows(Page + "RightPanel/TimeCount/Label \"剩余时间：0天0"));
            Assert.True(s.Shows(Page + "Top/Param \"每档每日可领一次\""));
            s.Do("click " + Page + "RightPanel/DragPanel/DragObj(Clone)/LQ");
            Assert.True(s.ServerGot("recv 13376 s:czlq s: s:1201"));
            // Until is needed because the claimed row is removed only after the request is
            // handled, not during the click.
            Assert.True(s.Until(() => !s.Do("show").Contains("单笔充值满68元")));
            Assert.Contains("单笔充值满328元", s.Do("show"));
            // The button's counter also disappears once the row is claimed.
            Assert.DoesNotContain("4_Button/Num", s.Do("show"));
            // This message comes straight from the server, not from the script, so the page must
            // redraw from a message it did not request.
            s.Server.Send("13314 u:1 i:66 i:2 s:huangcheng_bj,101x2_102x7#神盟@会长奖励_hclq_2201_E;103x3_101x4#成员奖励_hclq_2202_D;103x1#全民奖励_hclq_2203_O?");
            string hczb = Page + "RightPanel/Hczb/";
            Assert.True(s.Shows(hczb + "Item3/quality [golden]"));
            foreach (string tex in new[] { "TopTex", "DownTex" })
                Assert.NotNull(UnityEngine.GameObject.Find(Page + "RightPanel/" + tex).GetComponent<UITexture>().mainTexture);
            show = s.Do("show");
            Assert.Contains(hczb + "Num4 \"4\"", show);
            // Num5 is present but empty, and no Item6 exists, so the cell count follows the reward
            // list rather than a fixed number.
            Assert.Contains(hczb + "Num5 \"\"", show);
            Assert.DoesNotContain(hczb + "Item6", show);
            // The page must not send a 13440 request with this argument while it draws these
            // rewards.
            Assert.False(s.ServerGot("recv 13440 hex:FFFFFFFF", 20));
            s.Do("click " + hczb + "Item3");
            Assert.True(s.Shows("UI/ItemTipPanel/mName \"[fffa00]祝福油[-]\""));
        }
    }

    [Fact]
    public void P10_OnlineRewardsWithoutRowsHideBothClaimButtons()
    {
        using (GameScene s = Scene())
        {
            s.Do("click UI/LeftTopController/Recharge");
            Assert.True(s.Shows(Local + "ChongZhi(Clone)/TiQu"));
            s.Server.Send("13314 u:1 i:66 i:2 s:zaixian_bj,101x1#10分钟_zxlq_1301_E;102x1#30分钟_zxlq_1302_E?");
            Assert.True(s.Shows("OnLine/Slot2/Button/BG [lvanniu]"));
            // An empty row list after the comma must remove both claim buttons and the reward
            // cells.
            s.Server.Send("13314 u:1 i:66 i:2 s:zaixian_bj,?");
            Assert.True(s.Until(() => !s.Do("show").Contains("OnLine/Slot1/Button")));
            Assert.DoesNotContain("OnLine/Slot2/Button", s.Do("show"));
            Assert.DoesNotContain("OnLine/Slot1/4_101", s.Do("show"));
        }
    }

    [Fact]
    public void P10_RechargeTilesAndBannerShowAndTheBillingStandInLeavesThePaymentUnpaid()
    {
        using (GameScene s = Scene())
        {
            s.Do("click UI/LeftTopController/Recharge");
            string zc = Local + "ChongZhi(Clone)/";
            Assert.True(s.Shows(zc + "Tiles/CZPrefab2/Pay/Money \"￥68.00\""));
            Assert.Contains(zc + "Tiles/CZPrefab2/YuanBao \"680\"", s.Do("show"));
            Assert.True(s.ServerGot("get /kaifu/chongzhi_ad.png"));
            Assert.True(s.Until(() => File.Exists(Global.APP_Path + "/cache/kaifu/chongzhi_ad.png")));
            s.Do("click " + zc + "Tiles/CZPrefab2/Pay");
            Assert.True(s.Until(() => s.Alerts.Contains("支付未完成")));
            Assert.False(Recieve.Paid);
            Assert.False(Global.uiMsgReceive.JiaZai.activeSelf);
            Assert.Contains("UI/LeftTopController/Yuanbao \"3000\"", s.Do("show"));
            s.Do("click " + zc + "AD");
            Assert.True(s.ServerGot("recv 13312 i:0 s:talk_chongzhi"));
            s.Do("click " + zc + "TiQu");
            Assert.True(s.ServerGot("recv 15152"));
            // Closing the menu removes the tiles, and reopening must build them again.
            s.Do("click UI/afmenu/CloseButton");
            Assert.True(s.Until(() => !s.Do("show").Contains(zc)));
            s.Do("click UI/LeftTopController/Recharge");
            Assert.True(s.Shows(zc + "Tiles/CZPrefab2/Pay/Money \"￥68.00\""));
        }
    }

    [Fact]
    public void P10_GiftTierShowsItsItemsTipAndIsClaimed()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 开服活动 累充豪礼");
            string tier = Local + "SevenDay(Clone)/Tiers/CZLB0/";
            Assert.True(s.Shows(tier + "LQ [lingqu_a]"));
            Assert.Contains(tier + "Need \"68\"", s.Do("show"));
            Assert.Contains(tier + "Items/102/Num \"10\"", s.Do("show"));
            s.Do("click " + tier + "Items/101");
            Assert.True(s.Shows("UI/ItemTipPanel/mName \"[ff8400]元宝[-]\""));
            s.Do("click " + tier + "LQ");
            Assert.True(s.ServerGot("recv 13376 s:jfdh s: s:lc1"));
            // After claiming, tier 0 shows the claimed sprite while tier 1 still offers its own
            // claim button.
            Assert.True(s.Shows(tier + "YLQ [yilingqu]"));
            Assert.Contains(Local + "SevenDay(Clone)/Tiers/CZLB1/LQ [lingqu_b]", s.Do("show"));
            // The server's list comes again without 累充豪礼: no button of the old list opens it again.
            s.Server.Send("13314 u:1 i:66 i:100 s:充值活动#充值_Local#激活码_Local?");
            Assert.True(s.Shows(Page + "Buttons/2_Button/Label \"激活码\""));
            Assert.False(s.Until(() => { lock (s.Server.Log) return s.Server.Log.FindAll(l => l.StartsWith("recv 13376 s:jfdh s: s:100")).Count > 1; }, 20));
        }
    }

    [Fact]
    public void P10_FundShowsTheThreeTiersAndMarksTheBoughtOne()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 基金");
            string fund = "UI/afmenu/Content/基金/";
            // Tier 3 starts out bought. Buying tier 2 marks it bought and leaves 1000 in the
            // balance, while tier 1 still offers purchase.
            Assert.True(s.Shows(fund + "Tier2/Multiple \"6倍\""));
            Assert.Contains(fund + "Tier1/Multiple \"5.5倍\"", s.Do("show"));
            Assert.Contains(fund + "Tier3/D [yigoumai]", s.Do("show"));
            s.Do("click " + fund + "Tier2/E");
            Assert.True(s.ServerGot("recv 13376 s:foundation s: s:jj2"));
            Assert.True(s.Shows(fund + "Tier2/D [yigoumai]"));
            Assert.True(s.Shows("UI/LeftTopController/Yuanbao \"1000\""));
            Assert.Contains(fund + "Tier1/E [goumai]", s.Do("show"));
        }
    }

    [Fact]
    public void P10_GiftCodeIsPostedWithTheSessionAndThenGiftsAreRefreshed()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 开服活动 激活码");
            string code = Local + "Jihuoma(Clone)/";
            Assert.True(s.Shows(code + "Button"));
            // The wait lets the page settle. Clicking with an empty input must show the prompt and
            // not post.
            s.Do("wait 1");
            s.Do("click " + code + "Button");
            Assert.True(s.Until(() => s.Alerts.Contains("请输入激活码")));
            s.Do("type " + code + "Input VIP888");
            s.Do("click " + code + "Button");
            // The post carries the role name, the typed code and the session id, then a 15168
            // request follows to refresh the gifts.
            Assert.True(s.ServerGot("post /newgetgift.php name=勇士 code=VIP888 sid=kaifu-session"));
            Assert.True(s.ServerGot("recv 15168"));
        }
    }

    [Fact]
    public void P10_OffersListRowsAndAClaimedRowShowsClaimed()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 特惠");
            string row = "UI/afmenu/Content/特惠/DragPanel/DBTHObj(Clone)/";
            Assert.True(s.Shows(row + "Desc \"充值满30元特惠\""));
            Assert.Contains(row + "LQ [lvanniu]", s.Do("show"));
            Assert.Contains(row + "Items/103/Name \"[fffa00]祝福油[-]\"", s.Do("show"));
            s.Do("click " + row + "LQ");
            Assert.True(s.ServerGot("recv 13376 s:dblq s: s:th1"));
            // Once claimed, the row loses its LQ button.
            Assert.True(s.Until(() => !s.Do("show").Contains(row + "LQ")));
        }
    }
}
