// Rules the merge screen, rewards, sign-in and idle gold rest on, through the game's own classes and shipped tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoffeeBean;
using LitJson;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks the saved rules behind the bug queue, the bag, dustbin prices, rewards, the message
    /// dispatcher, the sign-in week and idle gold, and reads a CSV file written to a temporary
    /// folder. Each test calls Game.Restart before it touches state. Most checks read back what
    /// PlayerPrefs holds through the SavedQueue and SavedBag helpers, so they show that data was
    /// saved and not only kept in memory. Tests that depend on time replace GameServer.Clock and
    /// then call Engine.Run, because the sign-in and idle-gold managers answer through callbacks
    /// once the server time has arrived.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// A property rather than a field, so each use reads SnakeInfoManager.Instance afresh,
        /// including after Game.Restart.
        /// </summary>
        static SnakeInfoManager Snake => SnakeInfoManager.Instance;
        /// <summary>
        /// Renders bugs as space-separated id:grade pairs in list order, so bugs (2,1) then (1,1)
        /// give "2:1 1:1".
        /// </summary>
        static string Bugs(IEnumerable<BugData> list) => string.Join(" ", list.Select(b => b.id + ":" + b.grade));
        /// <summary>
        /// Parses the BUG_DATA_LIST pref rather than asking the manager, so a match shows the queue
        /// was written to the save.
        /// </summary>
        static string SavedQueue() => Bugs(JsonMapper.ToObject<List<BugData>>(PlayerPrefs.GetString("BUG_DATA_LIST")));
        /// <summary>
        /// The same for BAG_DATA_LIST, with each stack's count after an x, so three of bug 3 at
        /// grade 1 read "3:1x3".
        /// </summary>
        static string SavedBag() => string.Join(" ", JsonMapper.ToObject<List<BagItemData>>(PlayerPrefs.GetString("BAG_DATA_LIST"))
            .Select(b => b.bugData.id + ":" + b.bugData.grade + "x" + b.num));

        [Fact]
        public void QueueAddRemoveKeepsGradeCountsAndSaves()
        {
            Game.Restart();
            Assert.Equal(1, Snake.GetBugCount(1, 1));
            Assert.Equal("1:1", SavedQueue());                 // a new save holds one grade-1 bug
            // The third argument is the insert position: 0 puts 2:1 ahead of the starting 1:1,
            // PushBugData appends, and the later position 1 places the next 2:1 between the first
            // two, giving the order checked below.
            Snake.AddBugData(2, 1, 0, true);
            Snake.PushBugData(2, 1);
            Snake.AddBugData(2, 1, 1, true);
            Snake.PushBugData(2, 2, true);
            Assert.Equal("2:1 2:1 1:1 2:1 2:2", SavedQueue());
            Assert.Equal(3, Snake.GetBugCount(2, 1));
            // The last argument limits how many indexes come back: 2 gives the first two 2:1
            // entries, while 3 skips the 1:1 at index 2 and adds the 2:1 at index 3.
            Assert.Equal(new[] { 0, 1 }, Snake.GetBugSynthesisIndexs(2, 1, 2));
            Assert.Equal(new[] { 0, 1, 3 }, Snake.GetBugSynthesisIndexs(2, 1, 3));
            // Removes by queue index, here the second 2:1, so one fewer of that kind is counted
            // and the rest move up.
            Snake.RemoveBugData(1, true);
            Assert.Equal(2, Snake.GetBugCount(2, 1));
            Assert.Equal("2:1 1:1 2:1 2:2", SavedQueue());
        }

        [Fact]
        public void SavedQueueBeyondTableIsTrimmedBeforeCounting()
        {
            Game.Restart();
            // Fourteen grade-2 bugs, twelve of id 3 followed by two of id 4, so trimming from the
            // end removes exactly the id-4 ones.
            var saved = Enumerable.Range(0, 14).Select(i => new BugData(i < 12 ? 3 : 4, 2)).ToList();
            // Written straight into the save after the restart, so the manager meets the oversized
            // list only when it loads it.
            PlayerPrefs.SetString("BUG_DATA_LIST", JsonMapper.ToJson(saved));
            Assert.Equal(12, Snake.GetBugDatas().Length);       // queue_price has 12 rows
            Assert.Equal(12, Snake.GetBugCount(3, 2));
            Assert.Equal(0, Snake.GetBugCount(4, 2));
        }

        [Theory]
        [InlineData(-1, 0, 8)]       // a new save: 8 slots
        [InlineData(30, 0, 12)]      // a saved capacity is clamped to the table
        [InlineData(-1, 10, 10)]
        [InlineData(-1, 20, 12)]     // a bought capacity is clamped too
        public void CapacityClampedToQueuePriceTable(int saved, int set, int expected)
        {
            Game.Restart();
            // A negative saved value leaves the pref unset, so the manager falls back to its
            // new-save default.
            if (saved >= 0) PlayerPrefs.SetInt("BUG_CAPACITY", saved);
            if (set > 0) Snake.BugCapacity = set;
            Assert.Equal(expected, Snake.BugCapacity);
            // The setter stores the clamped value, not the requested one: a request of 20 saves
            // 12.
            if (set > 0) Assert.Equal(expected, PlayerPrefs.GetInt("BUG_CAPACITY"));
            while (Snake.GetBugDatas().Length < expected - 1) Snake.PushBugData(1, 1);
            // The loop stops one short of capacity, counting the bug a new save already holds, so
            // one free slot remains and the next push fills it.
            Assert.True(Snake.HasIdleCapacity());
            Snake.PushBugData(1, 1);
            Assert.False(Snake.HasIdleCapacity());
        }

        [Fact]
        public void BagStacksSameBugAndStaysSortedById()
        {
            Game.Restart();
            // Trace: 3:1x1; 1:2 goes first by id; two more 3:1 stack onto x3 and return that same
            // item; 2:1 slots in between; 1:1 shares id 1 with 1:2 and lands after it.
            Snake.AddBugToBag(3, 1, 1);
            Snake.AddBugToBag(1, 2, 1);
            BagItemData stacked = Snake.AddBugToBag(3, 1, 2);
            Snake.AddBugToBag(2, 1, 1);
            BagItemData one = Snake.AddBugToBag(1, 1, 1);
            Assert.Equal(3, stacked.num);
            Assert.Equal("1:2x1 1:1x1 2:1x1 3:1x3", SavedBag());   // equal ids go after the ones there
            // The caller lowers num itself; RemoveBagItemData then keeps or drops the item by the
            // count it finds, and the saved bag reflects both changes.
            stacked.num--;
            Snake.RemoveBagItemData(stacked);                       // still 2 left: kept
            one.num--;
            Snake.RemoveBagItemData(one);                           // none left: dropped
            Assert.Equal("1:2x1 2:1x1 3:1x2", SavedBag());
        }

        [Theory]
        [InlineData(1, 1, 100)]      // luck_draw gold 100
        [InlineData(2, 2, 675)]      // 150 * 4.5
        [InlineData(3, 3, 2700)]     // 200 * 13.5
        [InlineData(1, 4, 0)]
        public void DustbinPriceByGrade(int id, int grade, int price)
        {
            Game.Restart();
            Assert.Equal(price, Snake.GetDustbinPrice(id, grade));
        }

        [Fact]
        public void RewardsGoToGoldGemsQueueThenBag()
        {
            Game.Restart();
            // The reward rows for key 2001 come back in table order, with types 2, 3, 1 and 1.
            List<RewardLvData> rows = Snake.GetRewardLvDatas(2001);
            Assert.Equal(new[] { 2, 3, 1, 1 }, rows.Select(r => r.type));
            // Rows of type 2 and 3 credit the two saved currency counters, to 200 and 10 here.
            Snake.TakenReward(rows[0]);
            Snake.TakenReward(rows[1]);
            Assert.Equal(200, PlayerPrefs.GetInt("新金币"));
            Assert.Equal(10, PlayerPrefs.GetInt("新钻石"));
            // A type 1 row grants bug 2:1 and puts it at the front, ahead of the new save's 1:1.
            Snake.TakenReward(rows[3]);                              // a bug: head of the queue
            Assert.Equal("2:1 1:1", SavedQueue());
            // Bugs enter the queue until it reaches the new-save capacity of 8; the two already
            // held leave room for six, and the other two stack in the bag as one item.
            Snake.TakeRewardBug(4, 1, 8);                            // 6 free slots, 2 overflow
            Assert.Equal(8, Snake.GetBugDatas().Length);
            Assert.Equal(6, Snake.GetBugCount(4, 1));
            Assert.Equal("4:1x2", SavedBag());
            // With the queue full, the last type 1 row's bug 1:1 goes to the bag, sorted ahead of
            // id 4.
            Snake.TakenReward(rows[2]);
            Assert.Equal("1:1x1 4:1x2", SavedBag());
        }

        [Fact]
        public void ReadCsvKeepsQuotedCommasInOneField()
        {
            Game.Restart();
            // A fresh folder per run, so no file from another run can be read; it is deleted in
            // the finally block.
            string dir = Path.Combine(Path.GetTempPath(), "rulestests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Resources"));
            File.WriteAllText(Path.Combine(dir, "Resources", "q.csv"),
                "id,name,time,gold,maxtime\r\n1,\"Gold, \"\"big\"\", x\",60,10,7200\r\n2,plain,abc,5,9\r\n");
            // ReadCSV finds the named table, given without its extension, under the Resources
            // folder of Settings.DataPath.
            Settings.DataPath = dir;
            try
            {
                HangUpData[] rows = ExcelData.ReadCSV<HangUpData>("q");
                Assert.Equal(2, rows.Length);
                // The outer quotes are stripped and each doubled quote becomes one, while the
                // commas inside stay in the field.
                Assert.Equal("Gold, \"big\", x", rows[0].name);
                Assert.Equal((60, 10, 7200), (rows[0].time, rows[0].gold, rows[0].maxtime));
                Assert.Equal((0, 5, 9), (rows[1].time, rows[1].gold, rows[1].maxtime));  // a bad value keeps its default
            }
            finally { Directory.Delete(dir, true); }
        }

        class Receiver : IMsgReceiver
        {
            public readonly List<string> Got = new List<string>();
            /// <summary>
            /// The single-argument handler gets the message's arguments as one object, cast back to
            /// an array to print them.
            /// </summary>
            public void One(object arg) => Got.Add("one " + string.Join(",", (object[])arg));
            /// <summary>
            /// The params handler gets them spread out; a message with no arguments prints as "many
            /// " with nothing after.
            /// </summary>
            public void Many(params object[] args) => Got.Add("many " + string.Join(",", args));
        }

        [Fact]
        public void DispatcherDeliversToBothShapesAndNotAfterRemove()
        {
            Game.Restart();
            var a = new Receiver();
            var b = new Receiver();
            CMsgDispatcher.AddMessageHandler(a, ECustomMessageType.UPDATE_GOLD, a.One);
            CMsgDispatcher.AddMessageHandler(b, ECustomMessageType.UPDATE_GOLD, b.Many);
            CMsgDispatcher.AddMessageHandler(b, ECustomMessageType.UPDATA_BUG_CAPACITY, b.Many);
            // Setting GoldNum sends UPDATE_GOLD with the new amount and true, which each handler
            // shape receives once.
            Snake.GoldNum = 50;
            Assert.Equal(new[] { "one 50,True" }, a.Got);
            Assert.Equal(new[] { "many 50,True" }, b.Got);
            // Removal is by receiver and message type, so a stops hearing gold while b, registered
            // on its own, keeps both its types.
            CMsgDispatcher.RemoveMessageHandler(a, ECustomMessageType.UPDATE_GOLD);
            Snake.GoldNum = 70;
            // The capacity setter sends its message with no arguments, giving the trailing "many "
            // entry.
            Snake.BugCapacity = 9;
            Assert.Single(a.Got);
            Assert.Equal(new[] { "many 50,True", "many 70,True", "many " }, b.Got);
        }

        [Theory]
        [InlineData(1, 1, 100, 0)]
        [InlineData(2, 3, 0, 30)]
        [InlineData(4, 3, 0, 0)]     // 3 grade-1 bugs of id 2
        public void SignInClaimPaysDayTimesMultiplier(int day, int mul, int gold, int gems)
        {
            Game.Restart();
            // The day's reward is multiplied by mul: day 1 pays 100 gold at 1x, day 2 pays 30 gems
            // at 3x, and day 4 gives three bugs of id 2 at 3x.
            DailySignInfoManager.Instance.PayReward(day, mul);
            Assert.Equal(gold, MoneyController.AllGold);
            Assert.Equal(gems, MoneyController.AllDiamonds);
            Assert.Equal(day == 4 ? 3 : 0, Snake.GetBugCount(2, 1));
            Assert.True(DailySignInfoManager.Instance.GetDailySignItemDatas[day - 1].take_flag);
            int[] saved = JsonMapper.ToObject<int[]>(PlayerPrefs.GetString("DAILY_SIGN_TAKE_STATES"));
            // The take states are saved as a seven-item array with 1 only at the claimed day.
            Assert.Equal(Enumerable.Range(1, 7).Select(d => d == day ? 1 : 0), saved);
        }

        [Theory]
        [InlineData("2024-06-12", 6, false)]   // Wednesday; day 3 of a week starting Monday
        [InlineData("2024-06-12", 7, true)]    // seven days on: a new week
        [InlineData("2025-01-02", 2, true)]    // another year: a new week
        public void SignInWeekResetsAfterSevenDaysOrNewYear(string today, int daysAgo, bool reset)
        {
            Game.Restart();
            var now = DateTimeOffset.Parse(today + "T12:00:00Z");
            // The server time comes from this clock, so every stamp below is measured against a
            // fixed now.
            GameServer.Clock = () => now;
            PlayerPrefs.SetInt("DAILY_SIGN_FIRST_DAY_OF_WEEK", 0);
            // The last reset stamp is put daysAgo days back, in Unix seconds, with every day
            // already claimed.
            PlayerPrefs.SetString("DAILY_SIGN_FLUSH_TIME_STAMP", now.AddDays(-daysAgo).ToUnixTimeSeconds().ToString());
            PlayerPrefs.SetString("DAILY_SIGN_TAKE_STATES", "[1,1,1,1,1,1,1]");
            bool? taken = null;
            // The answer arrives through the callback only after the server time is fetched, which
            // Engine.Run lets happen.
            DailySignInfoManager.Instance.IsTakeFinish(t => taken = t);
            Engine.Run(0.1f);                                   // the server's time arrives
            // After a reset not every day is taken, so the callback gets false; without one the
            // full week still reads true.
            Assert.Equal(!reset, taken);
            Assert.Equal(reset ? "[0,0,0,0,0,0,0]" : "[1,1,1,1,1,1,1]", PlayerPrefs.GetString("DAILY_SIGN_TAKE_STATES"));
            // A reset moves the stamp to now, otherwise the old stamp stays: six days back is the
            // same week, seven is not, and two days back across a year boundary also resets.
            Assert.Equal((reset ? now : now.AddDays(-daysAgo)).ToUnixTimeSeconds().ToString(),
                PlayerPrefs.GetString("DAILY_SIGN_FLUSH_TIME_STAMP"));
        }

        // The first launch saves when its week began: relaunched eight days on, the claims are reset.
        [Fact]
        public void SignInWeekCountsFromTheFirstLaunch()
        {
            var now = DateTimeOffset.Parse("2024-06-12T12:00:00Z");
            // The two sign-in prefs are carried by hand from one launch to the next and set again
            // after the restart.
            string flush = null, taken = null;
            for (int launch = 0; launch < 2; launch++)
            {
                Game.Restart();
                GameServer.Clock = () => now.AddDays(8 * launch);
                if (flush != null) { PlayerPrefs.SetString("DAILY_SIGN_FLUSH_TIME_STAMP", flush); PlayerPrefs.SetString("DAILY_SIGN_TAKE_STATES", taken); }
                // Asks for the server time with a null callback; Engine.Run below lets the reply
                // arrive.
                ServerTimeManager.Instance.InitServerTime(null);
                Engine.Run(0.1f);                               // the server's time arrives
                bool? done = null;
                DailySignInfoManager.Instance.IsTakeFinish(t => done = t);
                // Both launches must find the week open: the first because nothing is claimed, the
                // second because the stamp saved at the first launch is eight days old.
                Assert.False(done);
                // Claiming day 1 writes the stamp and states that the next launch starts from.
                DailySignInfoManager.Instance.PayReward(1, 1);
                flush = PlayerPrefs.GetString("DAILY_SIGN_FLUSH_TIME_STAMP");
                taken = PlayerPrefs.GetString("DAILY_SIGN_TAKE_STATES");
            }
        }

        [Theory]
        [InlineData(59, 0)]          // Hang_up: 10 gold a 60 s, capped at 7200 s
        [InlineData(60, 10)]
        [InlineData(250, 40)]
        [InlineData(7200, 1200)]
        [InlineData(90000, 1200)]
        public void IdleGoldByWholeIntervalsUpToCap(int seconds, int gold)
        {
            Game.Restart();
            var now = DateTimeOffset.Parse("2024-06-12T12:00:00Z");
            GameServer.Clock = () => now;
            // Starting the idle timer stores the server time under HANG_UP_TIME_OF_SERVER as the
            // start.
            HangUpInfoManager.Instance.InitServerTime(null);
            Engine.Run(0.1f);
            Assert.True(HangUpInfoManager.Instance.IsShowHangUp());
            string start = PlayerPrefs.GetString("HANG_UP_TIME_OF_SERVER");
            // The clock lambda captured the variable now, so moving it moves the server time too.
            now = now.AddSeconds(seconds);
            int got = 0;
            // Gold is 10 per whole 60 s interval, up to 7200 s: 250 s gives 4 intervals and 40
            // gold; 90000 s is capped at 7200 s, 120 intervals, 1200 gold.
            HangUpInfoManager.Instance.TakeGold(g => got = g);
            Engine.Run(0.1f);
            Assert.Equal(gold, got);
            // A paying claim restarts the timer at now, dropping any partial interval such as the
            // 10 s left over from 250; a claim of nothing leaves the start stamp.
            Assert.Equal(gold > 0 ? now.ToUnixTimeSeconds().ToString() : start, PlayerPrefs.GetString("HANG_UP_TIME_OF_SERVER"));
            // At 59 s the tip counts the one second still missing to the first interval.
            if (gold == 0) Assert.Contains("还剩1秒即可领取金币", Game.Screen());
        }

        [Fact]
        public void IdleGoldClaimOfflineShowsNetworkTip()
        {
            Game.Restart();
            // The timer is started while online, so only the claim meets the outage.
            HangUpInfoManager.Instance.InitServerTime(null);
            Engine.Run(0.1f);
            GameServer.Offline = true;
            int got = 0;
            HangUpInfoManager.Instance.TakeGold(g => got = g);
            Engine.Run(0.1f);
            // A failed claim passes 0 to the callback and shows the network failure tip instead of
            // paying.
            Assert.Equal(0, got);
            Assert.Contains("领取失败，请检查网络后重试", Game.Screen());
        }
    }
}
