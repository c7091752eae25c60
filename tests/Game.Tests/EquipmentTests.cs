/*
 * Drives the game scene with typed commands against a server that plays back equipment.script, and
 * checks both what `show` prints and which lines the server logged as received. Each test builds a
 * fresh scene through `Scene`, which can rewrite the script text before the server starts, so a
 * test changes one record with a string replacement. A replacement whose text does not occur
 * exactly leaves the script unchanged. `Page`, `XiLian` and `Jinjie` are path prefixes matched
 * against `show` output, and `Bitmap` and `Tray` turn picks into the string and count the
 * assertions compare.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// P12-P14 through the scene and the stand-in server with stubs/GameServer/equipment.script.
public class EquipmentTests
{
    /// <summary>
    /// Path prefixes as `show` prints them; the trailing slash lets a child path be built by
    /// concatenation, and the `XiLian` and `Jinjie` pages come from the `open 洗炼` and `open
    /// activityfbplane` commands.
    /// </summary>
    const string Page = "UI/afmenu/Content/分解/";
    const string XiLian = "UI/afmenu/Content/洗炼/";
    const string Jinjie = "UI/NewJinjie(Clone)/";

    /// <summary>
    /// Reads the script from the repository on every call, so no test sees another's edited copy;
    /// `edit` receives the full text and returns what the server runs.
    /// </summary>
    static GameScene Scene(Func<string, string> edit = null)
    {
        string script = File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/equipment.script"));
        return new GameScene(edit == null ? script : edit(script));
    }

    /// <summary>
    /// Builds the 60-character selection string that the decompose request carries: each given
    /// position becomes '1' and all others '0'. For example, `Bitmap(0, 2)` gives "101" followed by
    /// 57 zeros, and a position outside 0 to 59 throws `IndexOutOfRangeException`.
    /// </summary>
    static string Bitmap(params int[] positions)
    {
        char[] c = new string('0', 60).ToCharArray();
        foreach (int p in positions) c[p] = '1';
        return new string(c);
    }

    /// <summary>The items shown in the page's tray.</summary>
    static int Tray(GameScene s)
    {
        // Counts only lines that end at a tray item node (`RecycleItemN/ItemN` with nothing after
        // it, because of the `$` anchor), so an item's child nodes such as `Title` are not counted
        // again.
        return s.Do("show").Split('\n').Count(l => Regex.IsMatch(l, "^" + Page + "Recycle/RecycleItem\\d+/Item\\d+$"));
    }

    [Fact]
    public void P12_NpcWindowOpensThePageAndTwoPickedItemsAreDecomposed()
    {
        // An entry without '_' makes no tab; the tab after it is still the first.
        using (GameScene s = Scene(t => t.Replace("s:全部_all#", "s:说明#全部_all#")))
        {
            // The label must read "全部" even though the edited script puts an entry without '_'
            // before it.
            Assert.True(s.Shows(Page + "Tabs/RecycleTab(Clone)/Label \"全部\""));
            // The tab line carries the `zuoan_hong` sprite and is followed directly by its label,
            // which shows this first created tab is the one marked.
            Assert.Contains(Page + "Tabs/RecycleTab(Clone) [zuoan_hong]\n" + Page + "Tabs/RecycleTab(Clone)/Label \"全部\"", s.Do("show"));
            // The list request carries the part after the underscore, "all", not the label before
            // it.
            Assert.True(s.ServerGot("recv 13312 i:77 s:all"));
            Assert.True(s.Shows(Page + "Package/RecycleItem2/Item2/Title [better]"));
            // `IsSelfVocation` is toggled before the one-key pick, so the own-job sword is picked
            // along with the staff.
            s.Do("click " + Page + "IsSelfVocation");
            s.Do("click " + Page + "OneKeyPick");
            Assert.True(s.Until(() => Tray(s) == 2));
            s.Do("click " + Page + "RecycleButton");
            Assert.True(s.Shows("UI/PubConfirmWindow/Text \"是否分解已选择的物品？\""));
            s.Do("click UI/PubConfirmWindow/EnterButton");
            // The picked bag slots are 0 and 2, so the request has '1' at exactly those positions
            // of the 60 characters.
            Assert.True(s.ServerGot("recv 14848 i:0 s:" + Bitmap(0, 2)));
            // The item change empties both slots: the tray clears and the bag keeps the necklace.
            Assert.True(s.Until(() => Tray(s) == 0));
            // After the item change, the bag shows one entry at `RecycleItem0` with its +2 label
            // and no `RecycleItem1`.
            Assert.True(s.Shows(Page + "Package/RecycleItem0/Item0/Upgrade \"+2\""));
            Assert.DoesNotContain(Page + "Package/RecycleItem1/Item1", s.Do("show"));
        }
    }

    [Fact]
    public void AHigherRebornLiftsTheLevelRequirementAndAnEqualOneDoesNot()
    {
        // Each `Replace` must match a whole item record: the sword and the necklace get a level
        // requirement of 50 in place of 1, and the necklace a reborn requirement of 1 in place of
        // 0. The third `Replace` puts a 16290 record before the 12353 one.
        using (GameScene s = Scene(t => t.Replace("i:20002 s:铁剑 i:1 i:101 i:0 i:100 i:1 i:0", "i:20002 s:铁剑 i:1 i:101 i:0 i:100 i:50 i:0")
            .Replace("i:40001 s:项链 i:2 i:103 i:0 i:0 i:1 i:0", "i:40001 s:项链 i:2 i:103 i:0 i:0 i:50 i:1")
            .Replace("connect 12353 i:100", "connect 16290 i:100001 u:0\nconnect 12353 i:100")))
        {
            // A reborn-1 warrior of level 10. The staff sorts first, then the sword (level 50, no
            // reborn), then the necklace (quality 2; level 50, reborn 1).
            Assert.True(s.Shows(Page + "Package/RecycleItem1/Item1/Title [worse]"));
            // The sword needs no reborn, so the character's reborn 1 lifts its level 50 and it is
            // only worse. The necklace's reborn 1 is equal, so level 50 against level 10 still
            // makes it unfit.
            Assert.True(s.Shows(Page + "Package/RecycleItem2/Item2/Title [unfit]"));
        }
    }

    [Fact]
    public void AnEquipSlotSetByTypeDropsTheUpgradeCountOfTheItemItShowedBefore()
    {
        using (GameScene s = Scene())
        {
            // Waits until key -4 exists in the item map, since indexing it earlier would throw
            // `KeyNotFoundException`.
            Assert.True(s.Until(() => Global.mInterClient.mMainCharacter.mItems.ContainsKey(-4)));
            // The slot is built in code rather than taken from the scene, with its shine, loading,
            // quality, icon and upgradeCount references set before `SetEquipInfo` runs.
            EquipItem slot = new GameObject("slot").AddComponent<EquipItem>();
            slot.shine = new GameObject("shine");
            slot.loading = new GameObject("loading");
            slot.quality = new GameObject("quality");
            slot.quality.AddComponent<UISprite>();
            slot.icon = new GameObject("icon");
            slot.icon.AddComponent<UITexture>();
            slot.upgradeCount = new GameObject("upgrade").AddComponent<UILabel>();
            slot.SetEquipInfo((InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[-4]);
            Assert.Equal("+3", slot.upgradeCount.text);
            // The overload that takes a type number must clear the text left by the previous item:
            // "+3" before, empty after.
            slot.SetEquipInfo(20011);
            Assert.Equal("", slot.upgradeCount.text);
        }
    }

    [Fact]
    public void P13_RerollKeepsTheLockedAttributeAndABuyBoxBringsTheStone()
    {
        using (GameScene s = Scene())
        {
            Assert.True(s.Shows(Page + "Package/RecycleItem2/Item2"));
            s.Do("open 洗炼");
            // The 14880 message for item -4 carries 5 when the page opens, 1 after locking the
            // first row, 2 after locking the second (in another test) and 0 for the reroll itself.
            Assert.True(s.ServerGot("recv 14880 i:-4 i:5"));
            Assert.True(s.Shows(XiLian + "Left/Params/XiLianParam(Clone)#2/Point \"+ 50\""));
            // A path without a `#N` suffix names the first `XiLianParam` row; `#2` names the
            // second.
            s.Do("click " + XiLian + "Left/Params/XiLianParam(Clone)/Lock");
            Assert.True(s.ServerGot("recv 14880 i:-4 i:1"));
            s.Do("click " + XiLian + "Left/Main");
            Assert.True(s.Shows("UI/ItemTipPanel/mName \"[00b1ff]青铜剑[-] +3\""));
            s.Do("click " + XiLian + "XiLianButton");
            // The unlocked 8-star attribute asks first.
            Assert.True(s.Shows("UI/PubConfirmWindow/Title \"小提示\""));
            s.Do("click UI/PubConfirmWindow/EnterButton");
            Assert.True(s.ServerGot("recv 14880 i:-4 i:0"));
            // The unlocked second row changes from +50 to +30, while the locked first row keeps
            // +10 and its `suo` sprite.
            Assert.True(s.Shows(XiLian + "Left/Params/XiLianParam(Clone)#2/Point \"+ 30\""));
            string shown = s.Do("show");
            Assert.Contains(XiLian + "Left/Params/XiLianParam(Clone)/Point \"+ 10\"", shown);
            Assert.Contains(XiLian + "Left/Params/XiLianParam(Clone)/Lock/Gou [suo]", shown);
            // The stone is used up: the next reroll asks the shop, whose page opens the buy box.
            Assert.True(s.Shows(XiLian + "Left/CaiLiao/XiLianItem(Clone)/Num \"[f6352f]0[-]/1\""));
            s.Do("click " + XiLian + "XiLianButton");
            // With no stone left, the button sends a 13200 shop request instead of a reroll, and
            // the shop's reply opens `BuyBox` titled with the stone's name.
            Assert.True(s.ServerGot("recv 13200 i:1 i:0"));
            Assert.True(s.Shows(XiLian + "BuyBox/Title \"洗炼石\""));
            // The count stays within 1 to 99, typed or stepped; a typed count is bought.
            s.Do("click " + XiLian + "BuyBox/Red");
            // At one stone the price reads 20. Typing 150 is held at 99, so the price reads 99 ×
            // 20 = 1980, and `Add` cannot go past 99.
            Assert.Contains(XiLian + "BuyBox/Money \"20\"", s.Do("show"));
            s.Do("type " + XiLian + "BuyBox/Input 99");
            s.Do("type " + XiLian + "BuyBox/Input 150");
            Assert.Contains(XiLian + "BuyBox/Money \"1980\"", s.Do("show"));
            s.Do("click " + XiLian + "BuyBox/Add");
            Assert.Contains(XiLian + "BuyBox/Money \"1980\"", s.Do("show"));
            s.Do("type " + XiLian + "BuyBox/Input 5");
            s.Do("click " + XiLian + "BuyBox/Buy");
            // Five typed stones are bought; the held count becomes 5 and shows white because it
            // meets the need of 1.
            Assert.True(s.ServerGot("recv 13360 u:500 i:0 i:3 i:9 i:10205 i:5"));
            Assert.True(s.Shows(XiLian + "Left/CaiLiao/XiLianItem(Clone)/Num \"[ffffff]5[-]/1\""));
        }
    }

    [Fact]
    public void P14_AdvanceShowsMaterialsAndStatsAndSendsTheReply()
    {
        using (GameScene s = Scene())
        {
            Assert.True(s.Shows(Page + "Package/RecycleItem2/Item2"));
            s.Do("open activityfbplane");
            // Opening the page sends 13376 with jinjie and sel1; the advance button later sends
            // up1 in the same shape.
            Assert.True(s.ServerGot("recv 13376 s:jinjie s: s:sel1"));
            Assert.True(s.Shows(Jinjie + "Left/Next/Name \"[f100ff]精钢剑[-]\""));
            string shown = s.Do("show");
            // The held material count shows green when it covers the need (8 held against 5
            // needed). The cost of 1000 is matched by its suffix alone.
            Assert.Contains(Jinjie + "Left/Stuff/RewardItem(Clone)/Num \"[00ff00]8/5[-]\"", shown);
            Assert.Contains("/Num \"[00ff00]1000[-]\"", shown);
            Assert.Contains(Jinjie + "Left/NextAtt/7 \"20\"", shown);
            Assert.True(s.Shows(Jinjie + "Left/Arrows/3 [jiantou]"));
            s.Do("click " + Jinjie + "JinjieButton");
            Assert.True(s.ServerGot("recv 13376 s:jinjie s: s:up1"));
            // After success, the `jinjie_chenggong` effect shows and 精钢剑, the former next tier,
            // becomes the current item.
            Assert.True(s.Shows(Jinjie + "Texiao [jinjie_chenggong]"));
            Assert.True(s.Shows(Jinjie + "Left/Cur/Name \"[f100ff]精钢剑[-]\""));
            s.Do("click " + Jinjie + "CloseButton");
            Assert.True(s.Until(() => !s.Do("show").Contains(Jinjie)));
        }
    }

    [Fact]
    public void OneKeyPickTakesStrengthenedAndOwnJobItemsOnlyWithTheirToggles()
    {
        using (GameScene s = Scene())
        {
            Assert.True(s.Shows(Page + "Package/RecycleItem2/Item2"));
            // Neither toggle: only the mage staff (not the own job, not strengthened).
            s.Do("click " + Page + "OneKeyPick");
            // With neither toggle on, the pick takes one item; turning `HasStrengthen` on adds the
            // strengthened one, for two.
            Assert.True(s.Until(() => Tray(s) == 1));
            s.Do("click " + Page + "HasStrengthen");
            s.Do("click " + Page + "OneKeyPick");
            Assert.True(s.Until(() => Tray(s) == 2));
            // Toggled off again, the warrior's own sword still stays in the bag.
            s.Do("click " + Page + "HasStrengthen");
            s.Do("click " + Page + "OneKeyPick");
            s.Do("click " + Page + "RecycleButton");
            Assert.True(s.Shows("UI/PubConfirmWindow/EnterButton"));
            s.Do("click UI/PubConfirmWindow/EnterButton");
            // Slots 1 and 2 reach the server; slot 0, the own-job sword, stays unpicked.
            Assert.True(s.ServerGot("recv 14848 i:0 s:" + Bitmap(1, 2)));
        }
    }

    [Fact]
    public void DeclinedConfirmSendsNothingAndLockingTheHighStarSkipsIt()
    {
        using (GameScene s = Scene())
        {
            Assert.True(s.Shows(Page + "Package/RecycleItem2/Item2"));
            s.Do("open 洗炼");
            Assert.True(s.Shows(XiLian + "Left/Params/XiLianParam(Clone)#2/Point \"+ 50\""));
            s.Do("click " + XiLian + "XiLianButton");
            Assert.True(s.Shows("UI/PubConfirmWindow/Title \"小提示\""));
            s.Do("click UI/PubConfirmWindow/CloseButton");
            // Runs five frames first, so a reroll sent late would already be logged; the log is
            // locked because the server adds to it while the scene runs.
            s.Do("wait 5");
            lock (s.Server.Log) Assert.DoesNotContain("recv 14880 i:-4 i:0", s.Server.Log);
            // Locking the 8-star attribute (second row) lets the reroll go without asking.
            s.Do("click " + XiLian + "Left/Params/XiLianParam(Clone)#2/Lock");
            // Locking the second row sends 2, and with no unlocked high-star row left, no confirm
            // window appears.
            Assert.True(s.ServerGot("recv 14880 i:-4 i:2"));
            s.Do("click " + XiLian + "XiLianButton");
            Assert.True(s.ServerGot("recv 14880 i:-4 i:0"));
            Assert.DoesNotContain("UI/PubConfirmWindow", s.Do("show"));
        }
    }

    [Fact]
    public void NextTierIconShowsAgainAfterATopTierItemAndAnUndescribedItemComparesNothing()
    {
        // Captures `Console.Error` so any exception the game writes there can be checked;
        // `finally` restores it even when an assertion fails.
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            using (GameScene s = Scene())
            {
                Assert.True(s.Shows(Page + "Package/RecycleItem2/Item2"));
                s.Do("open activityfbplane");
                Assert.True(s.Shows(Jinjie + "Left/Next/Name \"[f100ff]精钢剑[-]\""));
                // This reply names no next tier, so the `Next` node and its stat values disappear.
                // The following reply names 20011 again, and the `Next` name must return.
                s.Server.Send("13314 u:0 i:202 i:1 s:30001#10300_0#none?");
                // The trailing newline matches the `Next` node line itself, not `Next/Name` or
                // `NextAtt`.
                Assert.True(s.Until(() => !s.Do("show").Contains(Jinjie + "Left/Next\n")));
                Assert.DoesNotContain(Jinjie + "Left/NextAtt/7 \"20\"", s.Do("show"));
                s.Server.Send("13314 u:0 i:202 i:1 s:20001_20011#10300_5#up1?");
                Assert.True(s.Shows(Jinjie + "Left/Next/Name \"[f100ff]精钢剑[-]\""));
                // A new list, whose first item the server never describes: a second later there is
                // nothing to compare.
                s.Server.Send("13314 u:0 i:202 i:0 s:20009_-4_sel9?");
                Assert.True(s.ServerGot("recv 13376 s:jinjie s: s:sel9"));
                s.Server.Send("13314 u:0 i:202 i:1 s:20009_20011#10300_5#up9?");
                // Because 20009 is undescribed, the client asks for it with 13440.
                Assert.True(s.ServerGot("recv 13440 i:20009"));
                s.Do("wait 30");
                // The thirty frames give a delayed comparison time to run; a
                // `NullReferenceException` in the captured error text fails the test.
                Assert.DoesNotContain("NullReferenceException", errors.ToString());
            }
        }
        finally
        {
            Console.SetError(console);
        }
    }
}
