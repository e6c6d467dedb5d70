// J2-J8, J10, J11 and J9 inside a stage: a stage of the stage mode played through the host's scene code and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>
    /// Plays a stage of the normal mode in the host: Play loads the FightNormal scene with the
    /// given saved prefs, fixes the random seed and taps start, and the tests then steer with drags
    /// on the stick, tilt the device and wait in simulated seconds. State is read back from the
    /// scene's static holders such as eventhings, PlayerHP and NormalGameLevel, from PlayerPrefs,
    /// and from UI paths checked with Shown. Laps runs the player in squares so the heroes meet
    /// monsters and pick-ups, and ShotsDuringLaps hooks Engine.Frame to time each new bullet.
    /// </summary>
    public class StageTests
    {
        /// <summary>
        /// The stick's background; Steer drags from its point 540,400 and pushes 150 units per unit
        /// of direction.
        /// </summary>
        const string Joy = "Canvas-UIJoy(Clone)/joyBack";
        /// <summary>
        /// A save of five heroes, ids 1 to 5, each at grade 3.
        /// </summary>
        const string Strong = "[{\"id\":1,\"grade\":3},{\"id\":2,\"grade\":3},{\"id\":3,\"grade\":3},{\"id\":4,\"grade\":3},{\"id\":5,\"grade\":3}]";

        static Commands Play(params (string, object)[] prefs)
        {
            // Loads the FightNormal scene with the prefs written before it starts.
            var host = Game.Start("FightNormal", null, prefs);
            // Seeded after the scene loads and before the start tap, so spawns and drops repeat
            // from run to run.
            UnityEngine.Random.InitState(7);
            host.Execute("click Canvas-UIMain/logo-Image(Clone)/startButton");
            return host;
        }

        /// <summary>
        /// Reads the live MonHP components under the monster root, so each use sees the current
        /// field.
        /// </summary>
        static MonHP[] Monsters => eventhings.AllmonsterS_GameObject.GetComponentsInChildren<MonHP>();
        /// <summary>
        /// Counts the shown hearts h1 to h4, so the result runs from 0 to 4.
        /// </summary>
        static int HpIcons => new[] { 1, 2, 3, 4 }.Count(i => Shown("Canvas-UIMain/HPImage(Clone)/h" + i));

        /// <summary>A short push of the stick that way; the player keeps heading there.</summary>
        static void Steer(Commands host, float dx, float dy) =>
            host.Execute($"drag {Joy} 540 400 {540 + 150 * dx} {400 + 150 * dy}");

        /// <summary>Runs squares of 2 s a side around the field until done (or the time is up).</summary>
        static bool Laps(Commands host, Func<bool> done, int sides = 60)
        {
            // A one-second run to the left before the laps begin.
            Steer(host, -1, 0);
            host.Execute("wait 1");
            // Each direction is held 2 s, so four sides close a square and the default 60 sides
            // take about two minutes.
            var turns = new[] { (0f, 1f), (1f, 0f), (0f, -1f), (-1f, 0f) };
            // done is checked before every side and again at the end, so the caller learns whether
            // it came in time.
            for (int i = 0; i < sides && !done(); i++)
            {
                Steer(host, turns[i % 4].Item1, turns[i % 4].Item2);
                host.Execute("wait 2");
            }
            return done();
        }

        [Theory]
        [InlineData("click Canvas-UIMain/logo-Image(Clone)/startButton")]
        [InlineData("drag Canvas-UIMain/logo-Image(Clone) 300 900 500 1000")]
        public void StartShowsTheControlsThenWaveOneAfterTheWarning(string input)
        {
            var host = Game.Start();
            host.Execute(input);
            host.Execute("wait 0.2");
            Assert.True(Shown(Joy) && Shown("Canvas-UIJoy(Clone)/pauseButton"));
            Assert.Equal(3, HpIcons);
            Assert.False(Shown("Canvas-UIMain/logo-Image(Clone)"));
            // The player stands still during the countdown and gets speed 1 when it ends, about 3
            // s in.
            Assert.Equal(0, eventhings.PlayerAllSpeed);
            host.Execute("wait 2.9");
            Assert.Equal(1, eventhings.PlayerAllSpeed);
            Assert.Equal(10, Camera.main.orthographicSize);
            Assert.Empty(Monsters);
            // Wave 1 first shows as three warning markers under the monster root with no MonHP
            // yet; a second later come three monsters with 30 HP.
            Assert.Equal(3, eventhings.AllmonsterS_GameObject.transform.Cast<Transform>().Count(t => t.name == "spine10_02(Clone)"));
            host.Execute("wait 1");
            Assert.Equal(3, Monsters.Count(m => m.name == "NewMonster01(Clone)" && m.myHP == 30));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void TheStickOrTheTiltMovesThePlayerAndTheChainFollows(int gravity)
        {
            // Two heroes, so the chain has two links to measure.
            var host = Play(("重力", gravity), ("BUG_DATA_LIST", "[{\"id\":1,\"grade\":1},{\"id\":2,\"grade\":1}]"));
            host.Execute("wait 3");
            Vector2 from = eventhings.playerPos;
            if (gravity == 1) host.Execute("tilt 0.6 0");
            else Steer(host, 1, 0);
            host.Execute("wait 0.5");
            Vector2 to = eventhings.playerPos;
            // More than one unit to the right in half a second.
            Assert.True(to.x - from.x > 1f, $"{from} -> {to}");
            var chain = HeroSystem._me.bugsList;
            // The first hero rides on the player and the second trails it by about half a unit.
            Assert.True(Vector2.Distance(chain[0].transform.position, to) < 0.3f);
            Assert.InRange(Vector2.Distance(chain[1].transform.position, chain[0].transform.position), 0.4f, 0.6f);
        }

        [Fact]
        public void HeroesShootTheWaveDownForKillsAndCoins()
        {
            var host = Play(("BUG_DATA_LIST", Strong));
            // Seven seconds give the grade-3 heroes time to down wave 1's three monsters.
            host.Execute("wait 7");
            Assert.True(int.Parse(Engine.FindPath("Canvas-UIJoy(Clone)/coinKill/kill/Text").GetComponent<UnityEngine.UI.Text>().text) >= 3);
            // A kill drops coins, which are either collected or still lying on the field.
            Assert.True(eventhings.playerCoins > 0 || eventhings.AllotherS_GameObject.transform.Cast<Transform>().Any(t => t.name == "coin(Clone)"));
        }

        [Fact]
        public void APowerUpPickedUpCastsItsSkill()
        {
            var host = Play(("BUG_DATA_LIST", Strong));
            thisBuff buff = null;
            Laps(host, () => (buff = eventhings.AllotherS_GameObject.GetComponentInChildren<thisBuff>()) != null);
            Assert.NotNull(buff);
            // Read now, because the pick-up destroys the object.
            int id = buff.myID;
            // Heads at the power-up in 0.1 s steps for up to 6 s; Unity's overloaded equality
            // makes a destroyed object compare equal to null, which ends the loop.
            for (int i = 0; i < 60 && buff != null; i++)
            {
                Vector2 d = ((Vector2)buff.transform.position - eventhings.playerPos).normalized;
                Steer(host, d.x, d.y);
                host.Execute("wait 0.1");
            }
            Assert.True(buff == null, "not picked up");
            string bullets = string.Join(",", eventhings.allbulletS_GameObject.transform.Cast<Transform>().Select(t => t.name));
            // Each power-up id leaves its own trace: 1 enables the skill shot, 2 and 4 spawn
            // fireAndIce, 3 a blackHole, 5 a tornado after another 0.1 s, and 6 sets the player to
            // the charge speed.
            switch (id)
            {
                case 1: Assert.True(shoot.skillcanshoot); break;
                case 2: case 4: Assert.Contains("fireAndIce(Clone)", bullets); break;
                case 3: Assert.Contains("blackHole(Clone)", bullets); break;
                case 5: host.Execute("wait 0.1"); Assert.Contains("tornado(Clone)", string.Join(",", eventhings.allbulletS_GameObject.transform.Cast<Transform>().Select(t => t.name))); break;
                case 6: Assert.Equal(everSkillS.chargeSpeed, eventhings.PlayerAllSpeed); break;
            }
        }

        [Fact]
        public void InvincibilityDuringAChargeEndsItAndLeavesNoEffectBehind()
        {
            var host = Play();
            host.Execute("wait 3");
            // Starts the charge directly, so its timing does not wait on a drop.
            buffController._buffController.runBuff(6, null);                 // the charge power-up
            host.Execute("wait 0.5");
            eventhings.playercq.SendMessage("NowInvincible");                 // as a revive does, for the player and the heroes
            foreach (var hero in eventhings.heroTranS) hero.SendMessage("NowInvincible");
            host.Execute("wait 5");
            // Five seconds on the charge effect is gone and the player's hit collider is on again,
            // so the invincibility did not outlast it.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<followTarget_skill06>());
            Assert.True(PlayerHP._playerHP.GetComponent<CircleCollider2D>().enabled);
        }

        [Fact]
        public void MonstersTakeHpAfterTheStartShieldAndTheIconsFollow()
        {
            var host = Play();
            var hit = PlayerHP._playerHP.GetComponent<CircleCollider2D>();
            // The hit collider stays off while the start shield lasts, about 2 s.
            Assert.False(hit.enabled);                                   // invincible at the start
            host.Execute("wait 2.1");
            Assert.True(hit.enabled);
            // Sways up and down every 0.5 s, for up to 20 s, until a monster lands a hit.
            for (int i = 0; i < 40 && PlayerHP._playerHP.myNowMeHP == 3; i++)
            {
                Steer(host, 0, i % 2 == 0 ? 1 : -1);
                host.Execute("wait 0.5");
            }
            // One hit costs one HP.
            Assert.Equal(2, PlayerHP._playerHP.myNowMeHP);
            host.Execute("wait 0.2");
            Assert.Equal(2, HpIcons);
        }

        [Fact]
        public void PassingLevelOnePaysItAndOpensLevelTwo()
        {
            var host = Play(("BUG_DATA_LIST", Strong));
            // The strong heroes clear the level while the player laps, until the settlement panel
            // appears.
            Assert.True(Laps(host, () => Shown("Canvas-UIMain/Settlement-image(Clone)")));
            // Passing level 1 saves 2 as the level and pays 50 gold.
            Assert.Equal(2, PlayerPrefs.GetInt("普通过关"));
            Assert.Equal(50, PlayerPrefs.GetInt("新金币"));
            host.Execute("wait 3");
            host.Execute("click Canvas-UIMain/Settlement-image(Clone)/passLevel");
            host.Execute("wait 2");
            Assert.Contains("startButton", Game.Screen());
            Assert.Equal("2", Engine.FindPath("Canvas-UIMain/LevelImage(Clone)/now/Textmain").GetComponent<UnityEngine.UI.Text>().text);
        }

        static void DieOnce(Commands host)
        {
            // Sways for up to 160 s until the game-over panel shows; the game is paused behind it.
            for (int i = 0; i < 200 && !Shown("Canvas-UIMain/UIGG(Clone)"); i++)
            {
                Steer(host, 0, i % 2 == 0 ? 1 : -1);
                host.Execute("wait 0.8");
            }
            Assert.True(Shown("Canvas-UIMain/UIGG(Clone)"));
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void DeathRevivesByAdOnceThenOnlyARetry()
        {
            // The default save, so the player dies rather than clears the stage.
            var host = Play();
            DieOnce(host);
            Assert.True(Shown("Canvas-UIMain/UIGG(Clone)/guanggo_fuhuo") && Shown("Canvas-UIMain/UIGG(Clone)/again_DI"));
            // Watching the ad revives in place with full HP, a fresh shield and no revive left.
            host.Execute("click Canvas-UIMain/UIGG(Clone)/guanggo_fuhuo");
            host.Execute("wait 0.1");
            Assert.False(Shown("Canvas-UIMain/UIGG(Clone)"));
            Assert.Equal(3, PlayerHP._playerHP.myNowMeHP);
            Assert.False(PlayerHP._playerHP.GetComponent<CircleCollider2D>().enabled);   // invincible again
            Assert.Equal(0, NormalGameLevel._NormalGameLevel.maximumResurrectionCount);
            DieOnce(host);
            Assert.False(Shown("Canvas-UIMain/UIGG(Clone)/guanggo_fuhuo"));
            host.Execute("click Canvas-UIMain/UIGG(Clone)/again_gameMid");
            host.Execute("wait 0.5");
            Assert.False(Shown("Canvas-UIMain/UIGG(Clone)"));
            // A retry restores the one revive and full HP and stays on level 1.
            Assert.Equal(1, NormalGameLevel._NormalGameLevel.maximumResurrectionCount);
            Assert.Equal(3, PlayerHP._playerHP.myNowMeHP);
            Assert.Equal(1, PlayerPrefs.GetInt("普通过关"));
            host.Execute("wait 4");
            Assert.Equal(3, Monsters.Length);                            // the level again from wave 1
        }

        [Fact]
        public void PauseStopsTimeThenResumesCancelsOrQuitsWithoutReward()
        {
            var host = Play();
            host.Execute("wait 4");
            host.Execute("click Canvas-UIJoy(Clone)/pauseButton");
            // Pausing sets the time scale to 0, so the player holds still while time is waited.
            Assert.Equal(0, Time.timeScale);
            Vector2 at = eventhings.playerPos;
            host.Execute("wait 1");
            Assert.Equal(at, eventhings.playerPos);
            host.Execute("click Canvas-UIMain/Pause_Panel(Clone)/frame/resume");
            Assert.Equal(1, Time.timeScale);
            Assert.True(Shown(Joy));
            host.Execute("click Canvas-UIJoy(Clone)/pauseButton");
            host.Execute("click Canvas-UIMain/Pause_Panel(Clone)/frame/end");
            // Declining the end confirmation resumes play.
            host.Execute("click Canvas-UIMain/Pause_Panel(Clone)/queren/no");
            Assert.Equal(1, Time.timeScale);
            Assert.True(Shown(Joy));
            host.Execute("click Canvas-UIJoy(Clone)/pauseButton");
            host.Execute("click Canvas-UIMain/Pause_Panel(Clone)/frame/end");
            // Confirming returns to the start screen with the field cleared, the level unchanged
            // and no gold paid.
            host.Execute("click Canvas-UIMain/Pause_Panel(Clone)/queren/yes");
            host.Execute("wait 1");
            Assert.Contains("startButton", Game.Screen());
            Assert.Empty(Monsters);
            Assert.Equal(1, PlayerPrefs.GetInt("普通过关"));
            Assert.Equal(0, PlayerPrefs.GetInt("新金币"));
        }

        /// <summary>The times at which the heroes fire gun-1 shots while the player runs laps for that many sides.</summary>
        static List<float> ShotsDuringLaps(Commands host, int sides)
        {
            // Instance ids make each bullet count once, at the first frame it is seen.
            var seen = new HashSet<int>();
            var times = new List<float>();
            void Look()
            {
                foreach (var b in eventhings.allbulletS_GameObject.GetComponentsInChildren<Playerbullet01>())
                    if (seen.Add(b.GetInstanceID())) times.Add(Time.time);
            }
            // Look runs every frame while the laps play and is unhooked afterwards, so it stops
            // watching.
            Engine.Frame += Look;
            // done never holds, so every side is run.
            Laps(host, () => false, sides);
            Engine.Frame -= Look;
            return times;
        }

        /// <summary>
        /// The smallest gap between consecutive shot times: 1.0, 1.5 and 2.2 give 0.5. It needs at
        /// least two times.
        /// </summary>
        static float ShortestGap(List<float> t) => t.Zip(t.Skip(1), (a, b) => b - a).Min();

        [Fact]
        public void AttackSpeedButtonMakesTheHeroesFireFasterForItsTime()
        {
            const string Button = "Canvas-UIJoy(Clone)/attackSpeed";
            var host = Play(("普通过关", 2));
            // table is the firing interval of gun 1 at grade 1.
            float table = txt_controller.GetBBAttack(1, 1).attSpeed, from = Time.time;
            // Eight sides plus the opening 1 s take about 17 s, the span the boosted shots are
            // counted over.
            var plain = ShotsDuringLaps(host, 8);

            host = Play(("普通过关", 2));
            host.Execute("click " + Button);
            host.Execute("click " + Button);                                  // no second boost while it runs
            var boosted = ShotsDuringLaps(host, 21);                          // the level is won in it
            var first = boosted.Where(t => t < from + 17).ToList();
            var after = boosted.Where(t => t > from + 40.1f).ToList();     // the boost lasts 2000 frames
            Assert.True(first.Count > plain.Count, $"{first.Count} shots with the boost, {plain.Count} without");
            // With the boost the shortest gap falls below the table interval, but by no more than
            // the playershootSkill01 fraction of it.
            Assert.InRange(ShortestGap(first), table - everSkillS.playershootSkill01 * table, table - 0.01f);
            Assert.True(ShortestGap(plain) >= table);
            // Once the boost has run out the interval returns to at least the table's.
            Assert.True(after.Count > 1 && ShortestGap(after) >= table);
        }

        [Fact]
        public void OnADeviceWithDecimalCommasTheHeroesFireAtTheTablesRate()
        {
            var culture = CultureInfo.CurrentCulture;
            // This culture writes decimals with a comma, so reading the weapon table must not
            // depend on the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var shots = ShotsDuringLaps(Play(), 8);
                Assert.True(shots.Count > 1);
                Assert.InRange(ShortestGap(shots), 0.5f, 0.6f);             // gun 1, grade 1: 0.5 s in the weapon table
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void AttackSpeedButtonCoolsDownAfterItsBoost()
        {
            var host = Play();
            host.Execute("click Canvas-UIJoy(Clone)/attackSpeed");
            // The boost's 2000 frames take about 40 s; the button then cools down, as its fill
            // shows.
            host.Execute("wait 40.1");                                         // 2000 frames
            var fill = Engine.FindPath("Canvas-UIJoy(Clone)/attackSpeed").GetComponent<UnityEngine.UI.Image>();
            Assert.True(fill.fillAmount < 1);
            // About 4 s more and the fill is full again.
            host.Execute("wait 4.1");
            Assert.Equal(1, fill.fillAmount);
        }

        [Fact]
        public void TheCameraZoomsOutFollowsAndStaysInsideTheBackground()
        {
            var host = Play();
            host.Execute("wait 3");
            Assert.Equal(10, Camera.main.orthographicSize);
            Steer(host, 0, 1);
            host.Execute("wait 1");
            // The camera follows the player to within 0.2 units.
            Assert.True(Math.Abs(eventhings.playerPos.y - Camera.main.transform.position.y) < 0.2f);
            host.Execute("wait 5");                                            // the player drives on past the top
            Assert.True(eventhings.playerPos.y > 10);
            Assert.True(Math.Abs(Camera.main.transform.position.y - (16 - 10)) < 0.01f);   // bg0 reaches y 16, the view 10 up
        }

        // The rules the jobs rest on.

        [Fact]
        public void TheNextWaveComesOnItsTimerOrEarlyWhenTheFieldIsClear()
        {
            var host = Play();
            host.Execute("wait 3");
            Steer(host, 0, -1);                                           // away from wave 1, out of the heroes' reach
            host.Execute("wait 12");
            Assert.DoesNotContain(Monsters, m => m.id == 2);              // Lv1: wave 2 (with kind 2) 12 s after wave 1
            host.Execute("wait 1.2");
            Assert.Contains(Monsters, m => m.id == 2);

            host = Play();
            host.Execute("wait 4.2");
            // Clearing wave 1 at once brings wave 2 well before its 12 s timer.
            foreach (var m in Monsters) m.ImGOtoDead();
            host.Execute("wait 3");                                       // removal 0.5 s, checks 0.1 + 0.8 s, warning 1 s
            Assert.Contains(Monsters, m => m.id == 2);
        }

        [Fact]
        public void TheBlackHoleHurtsABossThatStaysInItEveryHalfSecond()
        {
            var host = Play();
            host.Execute("wait 3");
            // A boss out of the heroes' reach, and a black hole of the power-up on it.
            var boss = UnityEngine.Object.Instantiate(NormalGameLevel._NormalGameLevel.MonS[7], new Vector2(0, -12), Quaternion.identity, eventhings.AllmonsterS_GameObject.transform).GetComponent<MonHP>();
            boss.id = 8;
            host.Execute("wait 0.2");
            // A black hole from the power-up's prefab, placed at the boss's position under the
            // bullet root.
            UnityEngine.Object.Instantiate(buffController._buffController.heiGatefab, boss.transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
            host.Execute("wait 3.5");
            // In 3.5 s the half-second ticks allow seven hits; at least four of weapon 15's
            // grade-1 attack are required.
            Assert.True(boss.MaxmyHP - boss.myHP >= 4 * txt_controller.GetBBAttack(15, 1).attPoint, $"{boss.myHP} of {boss.MaxmyHP}");
        }

        [Theory]
        [InlineData(1, 1, 10)]
        [InlineData(2, 2, 14)]
        public void AHitTakesTheWeaponTablesAttackForTheHerosGrade(int gun, int grade, int att)
        {
            var host = Play(("BUG_DATA_LIST", $"[{{\"id\":{gun},\"grade\":{grade}}}]"));
            MonHP hit = null;
            // Waits in 0.1 s steps, for up to 10 s, until any monster has lost HP.
            for (int i = 0; i < 100 && hit == null; i++)
            {
                host.Execute("wait 0.1");
                hit = Monsters.FirstOrDefault(m => m.myHP < m.MaxmyHP);
            }
            Assert.NotNull(hit);
            // Every hit takes the same table attack, so the loss is a multiple of it: 10 per hit
            // for gun 1 at grade 1, 14 for gun 2 at grade 2.
            Assert.Equal(0, (hit.MaxmyHP - hit.myHP) % att);
        }

        [Theory]
        [InlineData(1, 50, 0, "宝箱", "50%", null)]
        [InlineData(3, 70, 0, "毒液虫", "100%", "RewardBug(Clone)")]
        [InlineData(5, 90, 10, "宝箱", "100%", "RewardMore(Clone)")]
        [InlineData(7, 110, 0, "火焰虫", "33%", null)]
        public void TheSettlementPaysTheLevelAndRunsTheBarToTheNextPrize(int level, int gold, int diamonds, string gift, string bar, string prize)
        {
            // Starts at the given level and passes it at once through PassLevel, without playing
            // it.
            var host = Play(("普通过关", level));
            host.Execute("wait 0.1");
            UiMainNormal._uiMain.PassLevel();
            host.Execute("wait 0.1");
            // The saved level goes up by one, and the gold rises 10 per level: 50 for level 1, 110
            // for level 7; level 5 also pays 10 diamonds.
            Assert.Equal(level + 1, PlayerPrefs.GetInt("普通过关"));
            Assert.Equal(gold, PlayerPrefs.GetInt("新金币"));
            Assert.Equal(diamonds, PlayerPrefs.GetInt("新钻石"));
            // After the panel's reveal it lists the gift name and the progress bar's percent as
            // text.
            host.Execute("wait 2.9");
            string panel = Commands.Screen(Engine.FindPath("Canvas-UIMain/Settlement-image(Clone)"));
            Assert.Contains($"\"{gift}\"", panel);
            Assert.Contains($"\"{bar}\"", panel);
            // Each prize popup shows only in its own case.
            foreach (var p in new[] { "RewardBug(Clone)", "RewardMore(Clone)" })
                Assert.Equal(p == prize, Shown("Canvas-UIMain/" + p));
            // The bug prize joins the queue as id 3 at grade 1.
            if (prize == "RewardBug(Clone)") Assert.Contains("{\"id\":3,\"grade\":1}", PlayerPrefs.GetString("BUG_DATA_LIST"));
        }
    }
}
