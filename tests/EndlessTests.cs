// The older endless mode (host FightEndless): start screen UIstat and its tabs (J26-J28), the endless run (J29), death,
// settlement and pause (J30); then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class EndlessTests
    {
        const string Stat = "Canvas-UI/UIstat/";
        const string Cell = Stat + "skillUPbroad_Image/list/SkillCell(Clone)/";
        const string Fight = "Canvas-UI/fightUI/";

        /// <summary>
        /// Starts the FightEndless scene with no host options. The pairs are PlayerPrefs keys and
        /// values that the tests use as the stored gold, owned heroes and timers at the start.
        /// </summary>
        static Commands Start(params (string, object)[] prefs) => Game.Start("FightEndless", null, prefs);

        [Fact]
        public void J26_SkillLevelUpgradeSpendsGoldThenNoMoney()
        {
            // With 150 gold, item1's first upgrade costs its level-1 price of 100, leaving 50. The
            // next step then shows 200, which 50 can't pay, so the second click only shows the
            // not-enough-gold note and spends nothing.
            var c = Start(("金币", 150));
            c.Execute("click " + Stat + "allbutton/Skillbutton2");
            c.Execute("wait 0.1");
            c.Execute("click " + Cell + "item1/btn");
            Assert.Equal("Lv2", Text(Cell + "item1/icon/lv"));
            Assert.Equal("200", Text(Cell + "item1/btn/consumeNum"));
            Assert.Equal("50", Text(Stat + "top/coin/coinTxt"));
            // Skill levels are stored as JSON with parallel keys and values arrays; skill 1001001
            // is expected at level 2 after one upgrade.
            Assert.Contains("\"1001001\"],\"values\":[2]", PlayerPrefs.GetString("SKILL_LV_DICT"));
            c.Execute("click " + Cell + "item1/btn");
            Assert.Equal("金币不足", Text(Cell + "item1/NOmoney/Text"));
            Assert.True(Shown(Cell + "item1/NOmoney"));
            // item3 asks for diamonds and is refused, and the gold stays at 50.
            c.Execute("click " + Cell + "item3/btn");
            Assert.Equal("钻石不足", Text(Cell + "item3/NOmoney/Text"));
            Assert.Equal(50, PlayerPrefs.GetInt("金币"));
        }

        [Theory]
        [InlineData(1, 100)]
        [InlineData(4, 800)]
        public void SkillLevelPriceIsTheCurrentLevelsGold(int lv, int price)
        {
            Game.Restart();
            // The gold in a level's data is the price of raising it to the next: level 1 costs 100
            // and level 4 costs 800. Level 5 still has data but level 6 has none, so 5 is the top
            // level.
            Assert.Equal(price, SkillInfoManager.GetSkillData(1001, 1, lv).gold);
            Assert.NotNull(SkillInfoManager.GetSkillData(1001, 1, lv + 1));
            Assert.Null(SkillInfoManager.GetSkillData(1001, 1, 6));
        }

        [Fact]
        public void SkillAtTopLevelShowsMaxAndCannotBeBought()
        {
            var c = Start(("金币", 1600));
            c.Execute("click " + Stat + "allbutton/Skillbutton2");
            c.Execute("wait 0.1");
            // Five clicks from level 1 give four upgrades up to level 5, and the fifth buys
            // nothing. Since 1600 - 100 left = 1500 = 100 + 200 + 400 + 800, level 3 costs 400.
            for (int i = 0; i < 5; i++) c.Execute("click " + Cell + "item1/btn");
            Assert.Equal(100, PlayerPrefs.GetInt("金币"));
            Assert.Equal("Max", Text(Cell + "item1/icon/lv"));
            Assert.Equal("满级", Text(Cell + "item1/btn/consumeNum"));
            Assert.False(Engine.FindPath(Cell + "item1/btn").GetComponent<Button>().interactable);
        }

        [Fact]
        public void J27_UnlockASkillAndBuyAHero()
        {
            // With 3500 gold and 500 left after the 1000 hero, unlocking wind takes 2000. Black
            // hole, which shows the no-money tip, takes nothing.
            var c = Start(("金币", 3500));
            c.Execute("click " + Stat + "allbutton/Playerbutton1");
            c.Execute("click " + Stat + "playerUPbroad_Image/wind");
            Assert.Equal(1, PlayerPrefs.GetInt("风球"));
            Assert.True(Shown(Stat + "playerUPbroad_Image/wind/unlock"));
            c.Execute("click " + Stat + "playerUPbroad_Image/black_hole");
            Assert.True(Shown("Canvas-UI/tips/noMoney"));
            c.Execute("wait 0.6");
            c.Execute("click " + Stat + "allbutton/HeroSbutton3");
            c.Execute("click " + Stat + "heroUPbroad_Image/Icon2");
            Assert.Equal("1000", Text(Stat + "heroUPbroad_Image/buyButton/price"));
            c.Execute("click " + Stat + "heroUPbroad_Image/buyButton");
            Assert.Equal(1, PlayerPrefs.GetInt("蓝有"));
            Assert.Equal(500, PlayerPrefs.GetInt("金币"));
            // Buying the blue hero also makes it the start hero, id 2.
            Assert.Equal(2, ZalviniaSystem.playerStartID);
            Assert.True(Shown(Stat + "heroUPbroad_Image/hasButton"));
            c.Execute("click " + Stat + "heroUPbroad_Image/Icon5");
            // Green costs 2000 (see HeroPrices), more than the 500 left, so it is refused and
            // stays unowned.
            c.Execute("click " + Stat + "heroUPbroad_Image/buyButton");
            Assert.True(Shown("Canvas-UI/tips/noMoney"));
            Assert.Equal(0, PlayerPrefs.GetInt("绿有"));
        }

        [Theory]
        [InlineData("Icon2", "蓝有", 1000)]
        [InlineData("Icon3", "紫有", 4000)]
        [InlineData("Icon4", "红有", 8000)]
        [InlineData("Icon5", "绿有", 2000)]
        public void HeroPrices(string icon, string owned, int price)
        {
            // Starting with exactly the price shows that equal gold is enough and that the whole
            // price, and no more, is taken.
            var c = Start(("金币", price));
            c.Execute("click " + Stat + "allbutton/HeroSbutton3");
            c.Execute("click " + Stat + "heroUPbroad_Image/" + icon);
            c.Execute("click " + Stat + "heroUPbroad_Image/buyButton");
            Assert.Equal(1, PlayerPrefs.GetInt(owned));
            Assert.Equal(0, PlayerPrefs.GetInt("金币"));
        }

        [Fact]
        public void J28_NewcomerGiftsGoldThenRedHero()
        {
            // A tiny stored value for the 十分钟 timer lets it run out within the 1.1 s wait; a click
            // before that only shows the no-time tip.
            var c = Start(("十分钟", 0.02f));
            c.Execute("click " + Stat + "allbutton/Moneybutton4");
            c.Execute("click " + Stat + "moneyUPbroad_Image/linGold/notime01");
            Assert.True(Shown("Canvas-UI/tips/noTime"));
            c.Execute("wait 1.1");
            c.Execute("click " + Stat + "moneyUPbroad_Image/linGold/getGoldbutton");
            Assert.Equal(3000, PlayerPrefs.GetInt("金币"));
            // The 3000 gold shows on the coin counter as 3K.
            Assert.Equal("3K", Text(Stat + "top/coin/coinTxt"));
            c.Execute("wait 1.1");
            Assert.True(Shown(Stat + "moneyUPbroad_Image/linHeroT"));
            Assert.False(Shown(Stat + "moneyUPbroad_Image/linHeroT/getHeroTbutton"));
            // Once the first gift is taken, the second gift's 24小时 timer is shortened the same
            // way.
            PlayerPrefs.SetFloat("24小时", 0.01f);
            c.Execute("wait 1.1");
            c.Execute("click " + Stat + "moneyUPbroad_Image/linHeroT/getHeroTbutton");
            Assert.Equal(1, PlayerPrefs.GetInt("红有"));
            Assert.Equal(4, PlayerPrefs.GetInt("测试礼物"));
        }

        [Fact]
        public void J29_EndlessRunSpawnsRecruitsAndLevelsUp()
        {
            var c = Start();
            c.Execute("click " + Stat + "buttonStrat");
            c.Execute("wait 8");
            Assert.False(Shown("Canvas-UI/UIstat"));
            Assert.Equal("1", Text(Fight + "expbang/now/Textmain"));
            Assert.True(eventhings.AllmonsterS_GameObject.transform.childCount > 0);
            Assert.NotNull(eventhings.AllHeroS_GameObject.transform.Find("buff(Clone)"));
            // Hits bring the monsters down one by one; their HP fills the EXP bar up to the next level.
            for (int i = 0; i < 120 && Text(Fight + "expbang/now/Textmain") == "1"; i++)
            {
                // Each pass kills the first monster found with 1000 damage and waits half a
                // second. The loop ends as soon as the level text changes, or after 120 passes,
                // which is one minute of game time.
                eventhings.AllmonsterS_GameObject.GetComponentsInChildren<MonHP>().FirstOrDefault()?.Hpless(1000);
                c.Execute("wait 0.5");
            }
            Assert.Equal("2", Text(Fight + "expbang/now/Textmain"));
            Assert.Equal("1", Text(Fight + "expbang/image_1/Textmain_1"));
            Assert.NotNull(Engine.FindPath(Fight + "coinKill/levelUP(Clone)"));
        }

        [Fact]
        public void J29_RecruitFightsAndTheHeroesFollowThePlayer()
        {
            var c = Start();
            // The random state is seeded after Start and before the run begins, so the spawns and
            // pickups are repeatable.
            UnityEngine.Random.InitState(1);
            c.Execute("click " + Stat + "buttonStrat");
            // Waits up to ten seconds, half a second at a time, for a hero pickup to appear.
            for (int i = 0; i < 20 && eventhings.AllHeroS_GameObject.transform.Find("heroBuff(Clone)") == null; i++) c.Execute("wait 0.5");
            var pickup = eventhings.AllHeroS_GameObject.transform.Find("heroBuff(Clone)");
            // Steers toward the pickup again every 0.2 s, up to 12 s, until the chain has three
            // heroes; the direction is recomputed each time from the player's current position.
            for (int i = 0; i < 60 && eventhings.heroTranS.Count < 3; i++)
            {
                Steer(c, (Vector2)pickup.position - eventhings.playerPos);
                c.Execute("wait 0.2");
            }
            Assert.Equal(eventhings.AllHeroS_GameObject.GetComponentsInChildren<GetHeroS>().Length, GamepLevel._gamepLevel.nowMaxheroBuff);
            // The chain: the stage hero, the start hero (11), the recruit with a role of its own.
            Transform start = eventhings.heroTranS[1], recruit = eventhings.heroTranS[2];
            Assert.Equal(12, recruit.GetComponent<Hero_controller>().heroID);
            var from = eventhings.playerPos;
            // One push to the right. Over the next 3 s (60 × 0.05) the player must cover more than
            // 5 units while the start hero stays within 1.5 and the recruit within 2.
            Steer(c, Vector2.right);
            var shots = new HashSet<string>();
            // Bullet names are sampled every 0.05 s because a bullet may be gone before the loop
            // ends; a bullet12 is expected, matching the recruit's heroID 12.
            for (int i = 0; i < 60; i++)
            {
                c.Execute("wait 0.05");
                foreach (Transform b in eventhings.allbulletS_GameObject.transform) shots.Add(b.name);
            }
            Assert.True(eventhings.playerPos.x - from.x > 5);
            Assert.InRange(Vector2.Distance(start.position, eventhings.playerPos), 0, 1.5f);
            Assert.InRange(Vector2.Distance(recruit.position, eventhings.playerPos), 0, 2f);
            Assert.Contains("bullet12(Clone)", shots);
            // Neither a weapon-error message nor any logged exception may appear during the run.
            Assert.False(Game.Logged("武器异常了") || Game.Logged("Exception"));
        }

        [Fact]
        public void J29_TheRedHeroFiresOnlyWhileItHasATarget()
        {
            // The stored 红有 flag lets the red hero (Icon4) be chosen before the run starts.
            var c = Start(("红有", 1));
            UnityEngine.Random.InitState(1);
            c.Execute("click " + Stat + "allbutton/HeroSbutton3");
            c.Execute("click " + Stat + "heroUPbroad_Image/Icon4");
            c.Execute("click " + Stat + "buttonStrat");
            c.Execute("wait 0.1");
            // The red hero is the one whose shoot component has gunID 14; Single fails if there is
            // none or more than one.
            var red = eventhings.heroTranS.Select(t => t.GetComponent<shoot>()).Single(s => s.gunID == 14);
            var seen = new HashSet<int>();
            var targets = new HashSet<Transform>();
            int shots = 0, blind = 0;
            // Called each frame: it records the current target and counts each bullet14 once by
            // its instance id. A bullet is marked blind when it is first seen in a frame where the
            // red hero has no target.
            void Look()
            {
                if (red.traget != null) targets.Add(red.traget);
                foreach (var b in eventhings.allbulletS_GameObject.GetComponentsInChildren<bullet14>())
                    if (seen.Add(b.GetInstanceID())) { shots++; if (red.traget == null) blind++; }
            }
            // Look is attached to the engine's frames only for the 10 s wait and is detached
            // before the asserts.
            Engine.Frame += Look;
            c.Execute("wait 10");
            Engine.Frame -= Look;
            // More than one distinct target shows the hero retargets, and a single blind bullet
            // fails the check below.
            Assert.True(targets.Count > 1 && shots > 0, $"{targets.Count} targets, {shots} shots");
            Assert.Equal(0, blind);
        }

        /// <summary>A short push of the stick that way; the player keeps heading there.</summary>
        static void Steer(Commands c, Vector2 way)
        {
            // Drags the stick 150 px from (540,400) in the given direction, with each offset cut
            // toward zero: a way of (3,4) normalises to (0.6,0.8) and ends at 630 520.
            var d = way.normalized * 150;
            c.Execute($"drag {Fight}joyback 540 400 {540 + (int)d.x} {400 + (int)d.y}");
        }

        [Fact]
        public void J30_DeathReviveByAdThenSettlementTimesThreeThenBack()
        {
            // The stored kill total starts at 3, but the run's counters start at 0, so one kill
            // and one coin read 1 and 1.
            var c = Start(("击杀", 3));
            UnityEngine.Random.InitState(1);
            c.Execute("click " + Stat + "buttonStrat");
            c.Execute("wait 5");
            KillAMonsterAndPickUpACoin(c);
            Assert.Equal(("1", "1"), (Text(Fight + "coinKill/coin/coinText"), Text(Fight + "coinKill/kill/killText")));
            // The run's coins and kills are set directly to 250 and 7 before dying.
            eventhings.playerCoins = 250;
            eventhings.playerkill = 7;
            Die(c);
            Assert.True(Shown(Fight + "gameOverUI"));
            // The ad revive hides the game-over panel and restores the full 3 HP.
            c.Execute("click " + Fight + "gameOverUI/tili_Button");
            Assert.False(Shown(Fight + "gameOverUI"));
            Assert.Equal(3, PlayerHP._playerHP.myNowMeHP);
            c.Execute("wait 4");
            // A second death leads to the settlement instead: 250 coins pay 25 gold (a tenth), and
            // the stored kills become 7, the run's count, not 3 + 7.
            Die(c);
            c.Execute("wait 2");
            Assert.True(Shown(Fight + "settlementUI"));
            Assert.Equal("25", Text(Fight + "settlementUI/levelcoin"));
            Assert.Equal("7", Text(Fight + "settlementUI/nowkill"));
            Assert.Equal(25, PlayerPrefs.GetInt("金币"));
            Assert.Equal(7, PlayerPrefs.GetInt("击杀"));
            // A monster still on the field dies while the settlement is open.
            eventhings.AllmonsterS_GameObject.GetComponentInChildren<MonHP>().Hpless(1000);
            c.Execute("wait 1");
            // The x3 button adds twice the paid tenth: 25 + 2 × 25 = 75.
            c.Execute("click " + Fight + "settlementUI/x3");
            Assert.Equal(75, PlayerPrefs.GetInt("金币"));
            Assert.True(Shown("Canvas-UI/UIstat"));
            Assert.False(Shown(Fight));
            // The next run starts afresh, and its settlement pays only the coins it picks up.
            Assert.True(UIshowCoinKill._uIshow.monsterKills > 0);
            // The kill counter is still non-zero here, so the zeros checked after the next start
            // show a real reset.
            c.Execute("click " + Stat + "buttonStrat");
            c.Execute("wait 1");
            Assert.Equal((3, 0, 0), (PlayerHP._playerHP.myNowMeHP, eventhings.playerCoins, UIshowCoinKill._uIshow.monsterKills));
            Assert.Equal(("0", "0"), (Text(Fight + "coinKill/coin/coinText"), Text(Fight + "coinKill/kill/killText")));
            c.Execute("wait 4");
            KillAMonsterAndPickUpACoin(c);
            Assert.Equal(("1", "1"), (Text(Fight + "coinKill/coin/coinText"), Text(Fight + "coinKill/kill/killText")));
            // One picked coin plus 40 makes 41, whose truncated tenth is 4, so the stored gold
            // becomes 75 + 4 = 79.
            eventhings.playerCoins += 40;
            Die(c);
            c.Execute("wait 8");
            Assert.Equal("4", Text(Fight + "settlementUI/levelcoin"));
            Assert.Equal(79, PlayerPrefs.GetInt("金币"));
        }

        // Kills a monster and puts one of the coins it drops on the player's coin catcher.
        static void KillAMonsterAndPickUpACoin(Commands c)
        {
            eventhings.AllmonsterS_GameObject.GetComponentInChildren<MonHP>().Hpless(1000);
            c.Execute("wait 0.5");
            // One dropped coin is moved onto the catcher's GetCoin point, so it is picked up
            // without the player walking to it.
            var coin = eventhings.AllotherS_GameObject.GetComponentInChildren<coin01>();
            coin.transform.position = eventhings.playercq.transform.Find("GetCoin").position;
            c.Execute("wait 0.1");
        }

        // Hits on the player until its HP is gone (one hit a second).
        static void Die(Commands c)
        {
            // At most four hits, 1.1 s apart; the loop stops once HP reaches 0, so from the full 3
            // HP it takes three hits.
            for (int i = 0; i < 4 && PlayerHP._playerHP.myNowMeHP > 0; i++)
            {
                PlayerHP._playerHP.Onhit();
                c.Execute("wait 1.1");
            }
        }

        [Fact]
        public void J30_AfterTheLastDeathTheHeroesAndTheirLightningAreGone()
        {
            // The run starts with this stored BUG_DATA_LIST entry, and the loop waits up to 20 s
            // for a first bulletLight03 beam.
            var c = Start(("BUG_DATA_LIST", "[{\"id\":4,\"grade\":1}]"));
            UnityEngine.Random.InitState(1);
            c.Execute("click " + Stat + "buttonStrat");
            int Beams() => eventhings.allbulletS_GameObject.GetComponentsInChildren<bulletLight03>().Length;
            for (int i = 0; i < 40 && Beams() == 0; i++) c.Execute("wait 0.5");
            Assert.True(Beams() > 0);
            // Dies, revives by ad and dies again, so the second death is the last one and no hero
            // remains afterwards.
            Die(c);
            c.Execute("click " + Fight + "gameOverUI/tili_Button");
            c.Execute("wait 1");
            Die(c);
            Assert.Empty(eventhings.heroTranS);
            buffController._buffController.runBuff(5, null);             // a tornado picked up now: no hero to fire it
            c.Execute("wait 2");
            Assert.True(Shown(Fight + "settlementUI"));
            // Once the settlement is open, no beam and no beam node is left among the bullets.
            Assert.Empty(eventhings.allbulletS_GameObject.GetComponentsInChildren<bulletLight03Node>());
            Assert.Equal(0, Beams());
        }

        [Fact]
        public void J30_PauseSettingsAndQuitWithoutSettlement()
        {
            var c = Start();
            c.Execute("click " + Stat + "buttonStrat");
            c.Execute("wait 3");
            KillAMonsterAndPickUpACoin(c);
            // The run's coins and kills are set to 90 and 4, and the player takes one hit before
            // pausing.
            eventhings.playerCoins = 90;
            eventhings.playerkill = 4;
            PlayerHP._playerHP.Onhit();
            c.Execute("click " + Fight + "pauseButton");
            Assert.Equal(0, Time.timeScale);
            c.Execute("click " + Fight + "PauseUI/music");
            Assert.Equal(0, PlayerPrefs.GetInt("音乐"));
            // Quitting through end and the confirm panel returns to the start screen: the 4 kills
            // are stored, but the 90 coins pay nothing, so the gold stays 0.
            c.Execute("click " + Fight + "PauseUI/end");
            Assert.True(Shown(Fight + "querenUI"));
            c.Execute("click " + Fight + "querenUI/yes");
            Assert.True(Shown("Canvas-UI/UIstat"));
            Assert.False(Shown(Fight));
            Assert.Equal(4, PlayerPrefs.GetInt("击杀"));
            Assert.Equal(0, PlayerPrefs.GetInt("金币"));
            // The next run starts with full HP despite the earlier hit, and with zero coins and
            // kills both in the counters and on screen.
            c.Execute("click " + Stat + "buttonStrat");
            Assert.Equal((3, 0, 0), (PlayerHP._playerHP.myNowMeHP, eventhings.playerCoins, eventhings.playerkill));
            Assert.Equal(("0", "0"), (Text(Fight + "coinKill/coin/coinText"), Text(Fight + "coinKill/kill/killText")));
        }

        [Fact]
        public void TimedHeroPickupsComeByTheHeroBuffTable()
        {
            var c = Start();
            GamepLevel._gamepLevel.makeherobuff = true;                 // the timed hero pickups, off in this scene
            // 10.5 s covers the table's 10 s entry with half a second to spare.
            c.Execute("wait 10.5");
            // eventhings.herobuffS: at 10 s, a sure chance of exactly one
            Assert.Single(eventhings.AllHeroS_GameObject.transform.Cast<Transform>(), t => t.name == "heroBuff(Clone)");
        }

        [Theory]
        [InlineData(0, 0, 0, 0)]
        [InlineData(9, 2, 0, 2)]
        [InlineData(255, 3, 25, 3)]
        public void SettlementPaysATenthOfTheCoinsAndTheDiamondsThreeTimesByAd(int coins, int diamonds, int gold, int gems)
        {
            Start();
            // Drives the game-over component on the fight UI directly, without dying, using the
            // coins and diamonds set just before.
            var over = Engine.FindPath(Fight).GetComponent<UIGameOver>();
            eventhings.playerCoins = coins;
            GamepLevel._gamepLevel.councilDiamonds = diamonds;
            // The settlement pays a tenth of the coins, truncated, and the diamonds in full: 9
            // coins pay 0 and 255 pay 25.
            over.GoTosettlementUI();
            Assert.Equal(gold, PlayerPrefs.GetInt("金币"));
            Assert.Equal(gems, PlayerPrefs.GetInt("钻石"));
            // The ad adds (int)(coins × 2 × 0.1f) and triples the diamonds. For 255 coins that is
            // 25 + (int)(510 × 0.1f) = 25 + 51 = 76, and 3 diamonds become 9.
            over.GGX3_Guanggao();
            Assert.Equal(gold + (int)(coins * 2 * 0.1f), PlayerPrefs.GetInt("金币"));
            Assert.Equal(3 * gems, PlayerPrefs.GetInt("钻石"));
        }
    }
}
