/*
 * Tests the boss page, the item tips, the equipment source guide and the better-item tags against
 * a GameScene that loads boss.script. Each test opens a window with a text command and waits for
 * labels with Shows or Until. It clicks widgets by their scene path and checks the requests the
 * scripted server logged with ServerGot. Server.Send pushes replies into the running page. The
 * using block disposes each scene before the next test builds its own.
 */
using System;
using System.IO;
using Xunit;

public class BossAndItemTests
{
    const string Boss = "UI/afmenu/Content/BOSS/";
    /// <summary>
    /// The first drop cell made under ItemTran; a later clone with the same name would carry a #2
    /// suffix, as the category buttons do.
    /// </summary>
    const string Cell = Boss + "ItemTran/PubItem(Clone)";

    /// <summary>
    /// Each test reads the script again from the repo root, so no server state carries over between
    /// tests.
    /// </summary>
    static GameScene Scene()
    {
        return new GameScene(File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/boss.script")));
    }

    [Fact]
    public void P6_BossPageShowsCategoriesBossesAndRespawnAndWalksToTheBoss()
    {
        using (GameScene s = Scene())
        {
            s.Do("open BOSS 1");
            // The first wait of each test passes 300, while the page loads and the server answers;
            // later checks use the default wait.
            Assert.True(s.Shows(Boss + "BossPanel/BossList/0/BossTime \"01:02:04\"", 300));
            // The countdown runs, with the respawning icon in place of the spinner; a reply may list two bosses.
            Assert.True(s.Shows(Boss + "BossPanel/BossList/0/BossTime \"01:02:02\""));
            Assert.True(s.Shows(Boss + "BossPanel/BossList/0/bossIcon\n"));
            // The second boss, 1002 with 100 seconds, is expected to read 00:01:39: 01:40 less one
            // second already counted.
            s.Server.Send("13314 u:1 i:55 i:1 s:1001_1_3725:1002_1_100");
            Assert.True(s.Shows(Boss + "BossPanel/BossList/1/BossTime \"00:01:39\""));
            string show = s.Do("show");
            // Both categories from the reply become buttons, and the second clone is told apart by
            // its #2 suffix.
            Assert.Contains("BossButton(Clone)/Name \"精英BOSS\"", show);
            Assert.Contains("BossButton(Clone)#2/Name \"挑战BOSS\"", show);
            Assert.Contains("BossButton(Clone)/RedPoint/Num \"3\"", show);
            Assert.Contains(Boss + "BossPanel/BossList/1/BossName \"沃玛教主\"", show);
            Assert.Contains(Boss + "mBossName \"赤月恶魔\"", show);
            Assert.Contains(Boss + "Time/BossTime \"每2小时刷新\"", show);
            // Selecting the first boss asks for its respawn time with request 13376 and boss id
            // 1001.
            Assert.True(s.ServerGot("recv 13376 s:BossReliveTime s: s:1001"));
            Assert.True(s.Shows(Boss + "Level/RecommendLevel \"55级\""));
            // The server sends the categories again: the buttons are made anew and take the red dots that follow.
            s.Server.Send("13314 u:1 i:550 i:1 s:1|精英|1000|10|-20|10|-50#2|挑战|3000|10|-20|10|-50?");
            // Counts are id*count pairs split by '#': category 1 gets 2 and category 2 gets 0, so
            // the first button's dot reads 2.
            s.Server.Send("13314 u:1 i:550 i:0 s:1*2#2*0");
            Assert.True(s.Shows("BossButton(Clone)/RedPoint/Num \"2\""));

            // The go button sets DisplayMap's last walk fields, which the test reads back, and
            // then the menu closes.
            s.Do("click " + Boss + "GoButton");
            Assert.Equal("chiyue", DisplayMap.mLastFindMap);
            Assert.Equal(120, DisplayMap.mLastFindMapX);
            Assert.Equal("赤月恶魔", DisplayMap.mLastFindTargetName);
            // Until keeps polling the show output until no path under the menu is left.
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/afmenu")));
        }
    }

    [Fact]
    public void AMiddlePageOfBossesShowsBothArrowsWhetherReachedByButtonOrSwipe()
    {
        using (GameScene s = Scene())
        {
            // The 15 world bosses fill three pages; the first points forward only.
            s.Do("open BOSS 3");
            // The fifteen bosses take indices 0 to 14, so the last name shows the whole list has
            // been built.
            Assert.True(s.Shows(Boss + "BossPanel/BossList/14/BossName \"狐月妖\"", 300));
            string show = s.Do("show");
            // On this page LeftArrow marks the forward direction and LeftButton moves forward.
            Assert.Contains(Boss + "LeftArrow", show);
            Assert.DoesNotContain(Boss + "RightArrow", show);
            s.Do("click " + Boss + "LeftButton");
            show = s.Do("show");
            Assert.Contains(Boss + "LeftArrow", show);
            Assert.Contains(Boss + "RightArrow", show);
            // Two forward turns reach the third and last page, which has no forward arrow.
            s.Do("click " + Boss + "LeftButton");
            Assert.DoesNotContain(Boss + "LeftArrow", s.Do("show"));
            // A swipe on a boss turns the page as the buttons do: right goes back, left forward.
            UnityEngine.GameObject row = UnityEngine.GameObject.Find(Boss + "BossPanel/BossList/0");
            // Press, drag and release are sent in that order, so the drag counts as one swipe on
            // the row.
            Action<float> swipe = dx => { row.SendMessage("OnPress", true); row.SendMessage("OnDrag", new UnityEngine.Vector2(dx, 0f)); row.SendMessage("OnPress", false); };
            // Dragging right from the last page goes back to the middle page, so both arrows show
            // again.
            swipe(10f);
            show = s.Do("show");
            Assert.Contains(Boss + "LeftArrow", show);
            Assert.Contains(Boss + "RightArrow", show);
            s.Do("click " + Boss + "RightButton");
            // RightButton has gone back to the first page, and dragging left moves forward to the
            // middle page.
            swipe(-10f);
            show = s.Do("show");
            Assert.Contains(Boss + "RightArrow", show);
            // A middle page clips as narrow as the last, so each later page turns by the same stride.
            Assert.Equal(910f, row.GetComponent<BossDrag>().mBOSS.BossTran.baseClipRegion.z);
        }
    }

    [Fact]
    public void P18_DropCellAsksForItsDescriptionAndOpensTheTipAgainstTheWornItem()
    {
        using (GameScene s = Scene())
        {
            s.Do("open BOSS 1");
            // Opening the page asks for the description of drop item 20001 with request 13440.
            Assert.True(s.ServerGot("recv 13440 i:20001", 300));
            // The drop is marked golden, and its tag says it is better than the item worn.
            Assert.True(s.Shows(Cell + "/ItemEffect [golden]", 300));
            Assert.Contains(Cell + "/ItemTex/Tag [tag_better]", s.Do("show"));
            s.Do("click " + Cell);
            Assert.True(s.Shows("UI/ItemTipPanel/mName \"[fffa00]裁决之杖[-]\""));
            string show = s.Do("show");
            Assert.Contains("攻击 30-60", show);
            Assert.Contains("UI/ItemTipPanel/mWorn \"已装备: 铁剑", show);
            // A select effect is added while the tip is open, and closing the tip removes it.
            Assert.Contains(Boss + "ItemTran/SelectEffect(Clone)", show);
            s.Do("click UI/ItemTipPanel");
            show = s.Do("show");
            Assert.DoesNotContain("UI/ItemTipPanel", show);
            Assert.DoesNotContain("SelectEffect", show);
            // A boss without drops shows none.
            s.Do("click " + Boss + "BossPanel/BossList/2");
            Assert.True(s.Shows(Boss + "mBossName \"祖玛卫士\""));
            Assert.True(s.Until(() => !s.Do("show").Contains(Cell)));
        }
    }

    [Fact]
    public void P11_GuideShowsTheChainAndRunsARowsLink()
    {
        using (GameScene s = Scene())
        {
            string page = "UI/afmenu/Content/获取途径/";
            s.Do("open 获取途径 装备获取");
            Assert.True(s.Shows(page + "RowPanel/RowGrid/EquipObtainWayRow(Clone)/labelLeft \"赤月峡谷\"", 300));
            string show = s.Do("show");
            Assert.Contains("UI/afmenu/Title \"装备获取\"", show);
            Assert.Contains(page + "ItemPanel/EquipObtainWayItem(Clone)#2/labelUp \"幽灵项链\"", show);
            Assert.Contains(page + "DownTitle \"装备获取途径\"", show);
            Assert.True(s.Shows(page + "ItemPanel/EquipObtainWayItem(Clone)/Name \"[fffa00]裁决之杖[-]\""));
            s.Do("click " + page + "RowPanel/RowGrid/EquipObtainWayRow(Clone)");
            Assert.True(s.ServerGot("recv 13312 i:0 s:boss_chiyue"));
        }
    }

    [Fact]
    public void PersonalBossesAskTheirTimeUnderTheChallengeCategoryAndEventBossesGoByScript()
    {
        using (GameScene s = Scene())
        {
            s.Do("open BOSS 2");
            Assert.True(s.Shows(Boss + "mBossName \"心魔\"", 300));
            Assert.True(s.ServerGot("recv 13376 s:BossReliveTime s: s:3001"));

            s.Do("open BOSS 1");
            Assert.True(s.Shows(Boss + "BossPanel/BossList/1/BossName \"沃玛教主\"", 300));
            s.Do("click " + Boss + "BossPanel/BossList/1");
            Assert.True(s.ServerGot("recv 13376 s:BossReliveTime s: s:1002"));
            s.Do("click " + Boss + "GoButton");
            Assert.True(s.ServerGot("recv 13392 s:goto_woma"));
        }
    }

    [Fact]
    public void ABagItemIsTaggedAgainstTheItemWornInItsOwnSlotOnly()
    {
        using (GameScene s = Scene())
        {
            // The character's items arrive from the server; the test waits until the worn sword at
            // key -4 is there.
            Assert.True(s.Until(() => Global.mInterClient.mMainCharacter.mItems.ContainsKey(-4)));
            UITexture icon = new UnityEngine.GameObject("icon").AddComponent<UITexture>();
            // The worn sword (-4, power 80) is not in the necklace's slot (-18), which is empty.
            EquipTagAdder.AddTag(icon, new InterMsg.InterItem { mTypeID = 90001, mPosition = 3, mComat_effectiveness = 50 });
            // Nothing is worn in the necklace's slot, so any necklace counts as better and the tag
            // shows.
            Assert.True(icon.transform.FindChild("Tag").gameObject.activeSelf);
            // Power 50 against the worn sword's 80 is not better, so the tag is hidden.
            EquipTagAdder.AddTag(icon, new InterMsg.InterItem { mTypeID = 20001, mPosition = 4, mComat_effectiveness = 50 });
            Assert.False(icon.transform.FindChild("Tag").gameObject.activeSelf);
        }
    }

    [Fact]
    public void AnEquipSlotSetByTypeNoLongerUndressesTheItemItShowedBefore()
    {
        using (GameScene s = Scene())
        {
            Assert.True(s.Until(() => Global.mInterClient.mMainCharacter.mItems.ContainsKey(-4)));
            // EquipItem is built by hand with the child objects it uses; quality needs a UISprite
            // and icon a UITexture.
            EquipItem slot = new UnityEngine.GameObject("slot").AddComponent<EquipItem>();
            slot.shine = new UnityEngine.GameObject("shine");
            slot.loading = new UnityEngine.GameObject("loading");
            slot.quality = new UnityEngine.GameObject("quality");
            slot.quality.AddComponent<UISprite>();
            slot.icon = new UnityEngine.GameObject("icon");
            slot.icon.AddComponent<UITexture>();
            slot.ShowXiexia();
            // The slot first shows the worn sword, then is set again by type id only.
            slot.SetEquipInfo((InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[-4]);
            slot.SetEquipInfo(20001);
            slot.ClickHandler();
            Assert.True(s.Shows("UI/ItemTipPanel/Buttons/ResurrectionButton"));
            s.Do("click UI/ItemTipPanel/Buttons/ResurrectionButton");
            // Within the short wait of 20, no request 13968 may reach the server, so the sword
            // shown before is left on.
            Assert.False(s.ServerGot("recv 13968", 20));
        }
    }
}
