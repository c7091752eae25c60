/*
 * Checks the charm, hidden-weapon and shield upgrade pages, gem inlay, the artifact carousel and
 * rebirth by driving the scene against equip2.script and comparing `show` output with the lines
 * the server received. Unlike the equipment tests' helper, this `Scene` expects the script's envoy
 * dialog on connect. It waits for the rebirth page title and disposes the scene before failing if
 * the title never appears, so each test begins with that page open and switches away from it with
 * `open` or a click.
 */
using System;
using System.IO;
using Xunit;

// P15 god furnace pages, P16 gem inlay and artifact carousel, P17 rebirth, against stubs/GameServer/equip2.script.
public class FurnaceGemRebirthTests
{
    /// <summary>
    /// Path prefixes of pages under the afmenu content node, each ending in a slash for
    /// concatenation.
    /// </summary>
    const string Medal = "UI/afmenu/Content/血符/";
    const string Gems = "UI/afmenu/Content/镶嵌/";
    const string Reborn = "UI/afmenu/Content/转生使者/";

    static GameScene Scene(Func<string, string> edit = null)
    {
        string script = File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/equip2.script"));
        GameScene s = new GameScene(edit == null ? script : edit(script));
        // The envoy's dialog on connect opens the rebirth page first.
        if (!s.Shows("UI/afmenu/Title \"转生使者\""))
        {
            // `Dispose` must run before `Assert.Fail`, because the throw happens before the
            // caller's `using` owns the scene, which would leave the server running.
            s.Dispose();
            Assert.Fail("the envoy's dialog opened no rebirth page");
        }
        return s;
    }

    [Fact]
    public void P15_BloodCharmShowsPieceAndCostAndUpgrades()
    {
        using (GameScene s = Scene())
        {
            // This button opens the charm page, which requests its state with 13376, xuefu and
            // 100.
            s.Do("click UI/DownController/buttons/ShenLu");
            Assert.True(s.ServerGot("recv 13376 s:xuefu s: s:100"));
            // Held 30 shows green against a need of 20; after the upgrade, held 10 shows red
            // against a new need of 40.
            Assert.True(s.Shows(Medal + "upgradeShow/consumeMaterialLable \"[FFD800FF]消耗血符碎片 : [-][00ff00]30[-]/20\""));
            Assert.Contains(Medal + "nowName \"[f100ff]血符·一阶[-]\"", s.Do("show"));
            Assert.Contains(Medal + "updatePower \"$200\"", s.Do("show"));
            s.Do("click " + Medal + "upgradeShow/upBut");
            Assert.True(s.ServerGot("recv 13376 s:xuefu s: s:1000"));
            Assert.True(s.Shows(Medal + "upgradeShow/consumeMaterialLable \"[FFD800FF]消耗血符碎片 : [-][ff0000]10[-]/40\""));
            string shown = s.Do("show");
            Assert.Contains(Medal + "nowName \"[fffa00]血符·二阶[-]\"", shown);
            // With too few shards, `notEnoughBut` replaces `upBut`, and the `Texiao` effect node
            // appears.
            Assert.Contains(Medal + "upgradeShow/notEnoughBut", shown);
            Assert.DoesNotContain(Medal + "upgradeShow/upBut", shown);
            Assert.Contains(Medal + "Texiao", shown);
        }
    }

    [Fact]
    public void P15_LockedSlotUnlocksOnlyWithEnoughShards()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 暗器");
            string page = "UI/afmenu/Content/暗器/";
            // 5 shards against a need of 10 keep the slot locked: `notKaiTongBut` shows instead of
            // `kaiTongBut`, along with a buy link and the `suo` node.
            Assert.True(s.Shows(page + "upgradeShow/consumeMaterialLable \"[FFD800FF]消耗暗器碎片 : [-][ff0000]5[-]/10\""));
            string shown = s.Do("show");
            Assert.Contains(page + "upgradeShow/notKaiTongBut", shown);
            Assert.DoesNotContain(page + "upgradeShow/kaiTongBut", shown);
            Assert.Contains(page + "goumaitujing \"[u]购买暗器碎片[/u]\"", shown);
            Assert.Contains(page + "suo", shown);
            s.Do("open 护盾");
            page = "UI/afmenu/Content/护盾/";
            // The shield page has enough shards, so `kaiTongBut` shows, and its click sends hudun
            // with 1000.
            Assert.True(s.Shows(page + "upgradeShow/kaiTongBut"));
            s.Do("click " + page + "upgradeShow/kaiTongBut");
            Assert.True(s.ServerGot("recv 13376 s:hudun s: s:1000"));
            Assert.True(s.Shows(page + "upgradeShow/consumeMaterialLable \"[FFD800FF]消耗护盾碎片 : [-][ff0000]5[-]/20\""));
        }
    }

    [Fact]
    public void P16_PickAGemForAHoleSendsTheInlayAndShowsTheGem()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 镶嵌");
            // Bar nodes are named by number, and the same number, 10004 here, is the first value
            // of the inlay message.
            Assert.True(s.Shows(Gems + "Bars/10006/labelEquipBarName \"衣服·装备栏\""));
            string shown = s.Do("show");
            Assert.Contains(Gems + "Bars/10004/labelEquipBarName \"武器·装备栏\"", shown);
            Assert.Contains(Gems + "Holes/Hole0/label \"可镶嵌\"", shown);
            // Hole 3 shows its level requirement instead of "可镶嵌".
            Assert.Contains(Gems + "Holes/Hole3/label \"70级开启\"", shown);
            s.Do("click " + Gems + "Holes/Hole0");
            Assert.True(s.Shows(Gems + "Gems/Scroll/Gem(Clone)/mname \"红色物攻\""));
            Assert.Contains(Gems + "Gems/Scroll/Gem(Clone)/NumLabel \"3\"", s.Do("show"));
            s.Do("click " + Gems + "Gems/Scroll/Gem(Clone)");
            // Clicking the gem sends bar 10004, gem 130301 and three zeros, then the hole shows
            // the gem's name and the list closes.
            Assert.True(s.ServerGot("recv 14868 i:10004 i:130301 i:0 i:0 i:0"));
            Assert.True(s.Shows(Gems + "Holes/Hole0/label \"红色物攻宝石\""));
            Assert.DoesNotContain(Gems + "Gems/", s.Do("show"));
        }
    }

    [Fact]
    public void P16_ClosedHoleAndHoleWithoutFittingGemOfferNoGems()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 镶嵌");
            Assert.True(s.Shows(Gems + "Holes/Hole3/label \"70级开启\""));
            s.Do("click " + Gems + "Holes/Hole3");
            // A closed hole raises an alert with its level text and opens no list.
            Assert.True(s.Until(() => s.Alerts.Contains("70级开启")));
            s.Do("click " + Gems + "Bars/10006");
            Assert.True(s.Shows(Gems + "Holes/Hole1/label \"绿色魔防宝石\""));
            s.Do("click " + Gems + "Holes/Hole1");
            Assert.True(s.Until(() => s.Alerts.Contains("您没有合适的绿色魔防宝石！")));
            Assert.DoesNotContain(Gems + "Gems/", s.Do("show"));
            // A popup left open on another bar is emptied: the clothes' Hole0 offers its one gem only.
            s.Do("click " + Gems + "Bars/10004");
            s.Do("click " + Gems + "Holes/Hole1");
            s.Do("click " + Gems + "Bars/10006");
            s.Do("click " + Gems + "Holes/Hole0");
            // Splitting on "/mname " gives two parts only when the text occurs once, so gems left
            // over from the weapon bar's popup would raise the count.
            Assert.True(s.Until(() => s.Do("show").Split("/mname ").Length == 2));
            s.Do("click " + Gems + "Gems/Scroll/Gem(Clone)");
            Assert.True(s.ServerGot("recv 14868 i:10006 i:130101"));
        }
    }

    [Fact]
    public void P16_ArtifactCarouselTurns()
    {
        using (GameScene s = Scene())
        {
            s.Do("open 神器升阶");
            string page = "UI/afmenu/Content/神器升阶/";
            // B1 is the front position. Clicking B2 moves its artifact into B1, and the one that
            // was in B0 appears in B2.
            Assert.True(s.Shows(page + "B1/mName \"轩辕剑\""));
            Assert.Contains(page + "B0/mName \"定海枪\"", s.Do("show"));
            // A tap on the right-hand artifact brings it forward.
            s.Do("click " + page + "B2");
            Assert.True(s.Shows(page + "B1/mName \"屠龙刀\""));
            Assert.Contains(page + "B2/mName \"定海枪\"", s.Do("show"));
        }
    }

    [Fact]
    public void P17_EnvoyDialogOpensRebirthPageAndRebornIsSent()
    {
        using (GameScene s = Scene())
        {
            Assert.True(s.Shows(Reborn + "gezhonggong \"攻击\""));
            string shown = s.Do("show");
            // The gold need of 25000000 also shows as 2500W in the dialog; the first material
            // count of 3 is red and the second of 2 is plain.
            Assert.Contains(Reborn + "needGoldLbl \"25000000\"", shown);
            Assert.Contains(Reborn + "firstHasLbl \"[ff0000]3[-]\"", shown);
            Assert.Contains(Reborn + "secondHasLbl \"2\"", shown);
            Assert.Contains(Reborn + "Dialog/GoldLabel \"[ffff00]2500W[-]\"", shown);
            Assert.Contains(Reborn + "rebornLevel \"[ffff00][1转]\"", shown);
            Assert.Contains(Reborn + "toLbl \"2\"", shown);
            // Badges: spirit level, gold, gem stars 6, ring effects 1 and 2, strengthen 7.
            foreach (string badge in new[] { "yuanshenb", "yuanbao2", "6", "50103", "50104", "qianghua" })
                Assert.Contains("/PropertyStatItem(Clone)/ItemBg [" + badge + "]", shown);
            s.Do("click " + Reborn + "Equip/wuqi");
            Assert.True(s.Shows("UI/ItemTipPanel/mName \"[fffa00]裁决之杖[-] +7\""));
            s.Do("click " + Reborn + "Reborn");
            // The request carries the envoy's 2001 and the word reborn; success raises an alert,
            // shows the success prefab and closes afmenu.
            Assert.True(s.ServerGot("recv 13312 i:2001 s:reborn"));
            Assert.True(s.Until(() => s.Alerts.Contains("转生成功！")));
            Assert.True(s.Shows("UI/zhuanshengsuccessprefab"));
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/afmenu")));
        }
    }

    [Fact]
    public void P17_EnvoyTooFarSendsNothing()
    {
        // Changes one value of the envoy's 16149 record from 102 to 110, which the test treats as
        // out of reach.
        using (GameScene s = Scene(t => t.Replace("connect 16149 u:2001 i:102 i:121", "connect 16149 u:2001 i:110 i:121")))
        {
            Assert.True(s.Shows(Reborn + "needGoldLbl \"25000000\""));
            s.Do("click " + Reborn + "Reborn");
            Assert.True(s.Until(() => s.Alerts.Contains("距离太远了！")));
            // With only 20 frames, `ServerGot` returns false when no 13312 line arrives in that
            // time.
            Assert.False(s.ServerGot("recv 13312", 20));
        }
    }

    [Fact]
    public void P17_SecondEnvoyDialogRefreshesPageAndHelp()
    {
        using (GameScene s = Scene())
        {
            Assert.True(s.Shows(Reborn + "needGoldLbl \"25000000\""));
            // A second dialog replaces the page's values: 30000000 gold shows as 3000W, and the
            // text between the `loccal save` tags becomes the help label.
            s.Server.Send("13314 u:2001 i:1 i:0 \"s:<value>80,30000000,5,5,1,1</value><att>1,2,3,4,5,6,7,8,9</att><item>神妙丸_190001,转生丹_190002</item><loccal save>第二次</loccal save>\"");
            Assert.True(s.Shows(Reborn + "needGoldLbl \"30000000\""));
            Assert.Contains(Reborn + "Dialog/GoldLabel \"[ffff00]3000W[-]\"", s.Do("show"));
            s.Do("click " + Reborn + "Dialog/HelpButton");
            Assert.True(s.Shows(Reborn + "Dialog/helpPenal/HelpLabel \"第二次\""));
        }
    }
}
