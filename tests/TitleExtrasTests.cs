// The title extras: daily sign-in (J22), idle gold (J23), gift codes (J24), the update check (J25), settings (J9 from the title).
using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class TitleExtrasTests
    {
        /// <summary>
        /// Path prefix of the daily sign-in panel, which the tests join with child names such as
        /// take1, take3 or frame/dayN/grey.
        /// </summary>
        const string Sign = "Canvas-UIMain/dailySign(Clone)/";
        const string Logo = "Canvas-UIMain/logo-Image(Clone)/";

        // Game.Start with the game server's clock at the given local time (the title asks it in its first frames).
        static Commands StartOn(DateTime now, params (string key, object value)[] prefs)
        {
            // Restart comes first so that the clock set next, and the prefs written after it,
            // belong to the new run.
            Game.Restart();
            GameServer.Clock = () => new DateTimeOffset(now);
            foreach (var (key, value) in prefs)
                if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
            // The prefs are written before Player.Start, which is why keepPrefs is passed here.
            Player.Start("FightNormal", new HostOptions(), keepPrefs: true);
            // TextWriter.Null throws away whatever the returned Commands prints.
            return new Commands(TextWriter.Null);
        }


        [Fact]
        public void J22_SignInTakesTodaysRewardThreeTimesByAd()
        {
            var c = Game.Start(prefs: ("普通过关", 15));
            AdService.UnverifiedNextShow = true;                  // skipped: no reward, the day stays open
            // The first take3 click is the skipped ad, so both gold and the day1 tick stay unset.
            c.Execute("click " + Sign + "take3");
            c.Execute("wait 0.5");
            Assert.Equal(0, PlayerPrefs.GetInt("新金币"));
            Assert.False(Shown(Sign + "frame/day1/right"));
            // The second take3 click shows a verified ad, so the reward is paid and a result
            // dialog opens.
            c.Execute("click " + Sign + "take3");
            c.Execute("wait 0.5");
            Assert.Equal(300, PlayerPrefs.GetInt("新金币"));
            Assert.Equal("300", Text("Canvas-UIMain/SignedReward(Clone)/frame/content/num"));
            // One entry per weekday: only the first day is marked taken.
            Assert.Equal("[1,0,0,0,0,0,0]", PlayerPrefs.GetString("DAILY_SIGN_TAKE_STATES"));
            Assert.True(Shown(Sign + "frame/day1/right"));
            // Clicking the result dialog closes it; the 1.5 second wait gives it time to leave the
            // scene.
            c.Execute("click Canvas-UIMain/SignedReward(Clone)");
            c.Execute("wait 1.5");
            Assert.Null(Engine.FindPath("Canvas-UIMain/SignedReward(Clone)"));
        }

        // Week began on Monday 2026-03-02; on Wednesday the day is 3: days 1 and 2 are made up first, later days are grey,
        // and once days 1-3 are taken the used-up tip replaces the take buttons.
        [Fact]
        public void SignInMakesUpMissedDaysUpToToday()
        {
            var monday = new DateTime(2026, 3, 2, 12, 0, 0);
            // The clock is two days after the stored week start, and the stamp is stored as a
            // string of Unix seconds.
            var c = StartOn(monday.AddDays(2), ("普通过关", 15), ("DAILY_SIGN_FIRST_DAY_OF_WEEK", 0),
                ("DAILY_SIGN_FLUSH_TIME_STAMP", new DateTimeOffset(monday).ToUnixTimeSeconds().ToString()));
            Assert.True(Shown(Sign + "frame/day1/focus"));
            Assert.True(Shown(Sign + "frame/day4/grey"));
            Assert.False(Shown(Sign + "frame/day3/grey"));
            // Each take1 click takes the oldest open day, so three clicks cover days 1, 2 and 3.
            for (int i = 0; i < 3; i++) c.Execute("click " + Sign + "take1");
            Assert.Equal("[1,1,1,0,0,0,0]", PlayerPrefs.GetString("DAILY_SIGN_TAKE_STATES"));
            // These amounts are the sum of the three days' rewards.
            Assert.Equal(300, PlayerPrefs.GetInt("新金币"));
            Assert.Equal(10, PlayerPrefs.GetInt("新钻石"));
            Assert.True(Shown(Sign + "useUpTips"));
            Assert.False(Shown(Sign + "take1"));
        }

        [Fact]
        public void J23_IdleGoldPaysWholeIntervals()
        {
            // The idle start stamp is put 250 seconds before now, written as a string.
            string start = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 250).ToString();
            // The server and local keys get the same stamp.
            var c = Game.Start(prefs: new (string, object)[] { ("HANG_UP_TIME_OF_SERVER", start), ("HANG_UP_TIME_OF_LOCAL", start) });
            // The label shows the pending gold before any take; after the take, the gold pref
            // holds 40 and the label drops to X0.
            Assert.Equal("X40", Text(Logo + "hangUp/frame/goldNum"));
            c.Execute("click " + Logo + "hangUp/frame/take");
            c.Execute("wait 0.1");
            Assert.Equal(40, PlayerPrefs.GetInt("新金币"));
            Assert.Equal("X0", Text(Logo + "hangUp/frame/goldNum"));
        }

        [Fact]
        public void IdleGoldEarlyTapAndNoServerAtFirstStart()
        {
            var c = Game.Start();
            // On a fresh start no full interval has passed yet, so a tap on the frame only shows
            // the time left.
            c.Execute("click " + Logo + "hangUp/frame");
            // Either 59 or 60 seconds is accepted, because a little time can pass between the
            // start and the tap.
            Assert.Matches("^还剩(59|60)秒即可领取金币$", Banner);
            // An offline start has no server time, and the idle frame stays hidden.
            Game.Start("FightNormal", new HostOptions { Offline = true });
            Assert.False(Shown(Logo + "hangUp/frame"));
        }

        [Fact]
        public void J24_GiftCodeGivesOnce()
        {
            var c = Game.Start();
            c.Execute("click " + Logo + "qqButton");
            c.Execute("type " + Logo + "Ui_qq(Clone)/frame/input cc666");
            c.Execute("click " + Logo + "Ui_qq(Clone)/frame/ok");
            Assert.Equal(10000, PlayerPrefs.GetInt("新金币"));
            Assert.Equal("恭喜您获得奖励", Banner);
            c.Execute("wait 2");
            // The same code is entered a second time after the 2 second wait; the gold does not
            // change and the banner differs.
            c.Execute("click " + Logo + "Ui_qq(Clone)/frame/ok");
            Assert.Equal(10000, PlayerPrefs.GetInt("新金币"));
            Assert.Equal("您已经领取过了", Banner);
        }

        [Theory]
        [InlineData("yuandankuaile624", 0, 1000)]
        [InlineData("yuhuagong624", 3000, 0)]
        [InlineData("cc725", 10000, 0)]
        [InlineData("CC725", 0, 0)]
        public void GiftCodes(string code, int gold, int gems)
        {
            var c = Game.Start();
            c.Execute("click " + Logo + "qqButton");
            c.Execute("type " + Logo + "Ui_qq(Clone)/frame/input " + code);
            c.Execute("click " + Logo + "Ui_qq(Clone)/frame/ok");
            Assert.Equal(gold, PlayerPrefs.GetInt("新金币"));
            Assert.Equal(gems, PlayerPrefs.GetInt("新钻石"));
            // A redeemed code is stored as a pref under its own text with the value 1; a code that
            // gives nothing stores nothing.
            Assert.Equal(gold + gems > 0 ? 1 : 0, PlayerPrefs.GetInt(code));
            // No banner appears when the code gives nothing.
            Assert.Equal(gold + gems > 0 ? "恭喜您获得奖励" : null, Banner);
        }

        static HostOptions VersionList(string lines)
        {
            // Each call writes the list to a new temp file, and the host reads it through
            // HostOptions.VersionList.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, lines);
            return new HostOptions { VersionList = file };
        }

        [Fact]
        public void J25_ChangedVersionGivesTheGiftOnce()
        {
            // The stored version 1.0 differs from the running 1.1, which brings up the 500-gem
            // panel.
            var c = Game.Start("FightNormal", new HostOptions { Version = "1.1" }, ("版本号", "1.0"));
            c.Execute("click Canvas_4Button/Ui_500z(Clone)/frame/take");
            Assert.Equal(500, PlayerPrefs.GetInt("新钻石"));
            Assert.Null(Engine.FindPath("Canvas_4Button/Ui_500z(Clone)"));
            // The stored version is updated after the take, so the gift is not offered again at
            // the next start.
            Assert.Equal("1.1", PlayerPrefs.GetString("版本号"));
        }

        // The list's line for this version: 1 optional (with "no"), 2 forced (no "no", on the bar canvas), 0 or none: nothing.
        [Theory]
        [InlineData("1.0,1\n1.1,0\n", "Canvas-UIMain", true)]
        [InlineData("1.0,2\n1.1,0\n", "Canvas_4Button", false)]
        [InlineData("1.0,0\n", null, false)]
        [InlineData("0.9,2\n", null, false)]
        public void UpdatePrompt(string list, string parent, bool canDecline)
        {
            Game.Start("FightNormal", VersionList(list));
            // When parent is null, the main canvas is searched, so the test can check that no
            // panel appears at all.
            var panel = Engine.FindPath((parent ?? "Canvas-UIMain") + "/Ui_Upate_Panel(Clone)");
            Assert.Equal(parent != null, panel != null);
            if (panel == null) return;
            Assert.Equal("最新版本号:<color=yellow>1.1</color>", Text(parent + "/Ui_Upate_Panel(Clone)/frame/new"));
            Assert.Equal(canDecline, Shown(parent + "/Ui_Upate_Panel(Clone)/frame/no"));
        }

        [Fact]
        public void J9_TitleSettingsAreSavedAndApplied()
        {
            // Level 2 is needed because the bottom bar with b5 only appears from level 2 on.
            var c = Game.Start(prefs: ("普通过关", 2));
            // The one-second wait lets the bottom bar appear before b5 is clicked.
            c.Execute("wait 1");
            c.Execute("click Canvas_4Button/5button(Clone)/b5");
            const string P = "Canvas-UIMain/Pause_Panel(Clone)/frame/";
            // The end button is hidden when the pause panel is opened from the title.
            Assert.False(Shown(P + "end"));
            c.Execute("click " + P + "musicBack");
            c.Execute("click " + P + "joy/joyMove1");
            c.Execute("click " + P + "zhongli");
            // The music key is 0 after musicBack, and both the joystick and gravity keys are 1.
            Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("音乐"), PlayerPrefs.GetInt("遥感"), PlayerPrefs.GetInt("重力")));
            Assert.False(Shown("Audio_Controller/backMp3"));
            Assert.True(eventhings.playercq.GetComponent<move>().zhongli);
            // Joystick pref 1 shows up as joyMoveControl 0 on the runtime side.
            Assert.Equal(0, eventhings.joyMoveControl);
            // The gravity button's sprite switches to the on image.
            Assert.Equal("buttonOn01", Engine.FindPath(P + "zhongli").GetComponent<Image>().sprite.name);
            c.Execute("click " + P + "joy/joyMove2");   // a joystick switch turns gravity off
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("遥感"), PlayerPrefs.GetInt("重力")));
            Assert.False(eventhings.playercq.GetComponent<move>().zhongli);
            c.Execute("click " + P + "close");
            c.Execute("wait 0.2");
            // The close button removes the pause panel after a short wait.
            Assert.Null(Engine.FindPath("Canvas-UIMain/Pause_Panel(Clone)"));
        }

        // StartSettingGet re-applies the saved gravity and joystick mode at the next start, Audio_Controller the music.
        [Fact]
        public void SettingsAppliedAtStart()
        {
            Game.Start(prefs: new (string, object)[] { ("重力", 1), ("遥感", 1), ("音乐", 0) });
            Assert.True(eventhings.playercq.GetComponent<move>().zhongli);
            // Saved joystick value 1 again gives joyMoveControl 0, matching the title settings
            // test.
            Assert.Equal(0, eventhings.joyMoveControl);
            Assert.False(Shown("Audio_Controller/backMp3"));
        }
    }
}
