// The merge screen (title b3) and the collection (title b2): J12-J21, and the rules they rest on.
using System.Linq;
using CoffeeBean;
using Host;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class MergeTests
    {
        /// <summary>
        /// Every path below starts from L, the root of the merge screen; FindPath looks each one up
        /// afresh, so a lookup made after an object is gone gives null.
        /// </summary>
        const string L = "bugLucky/";
        /// <summary>
        /// The queue's Bug objects sit under this container. J15 and J16 show that
        /// bug_yellow(Clone) is bug 1 and bug_blue(Clone) is bug 2.
        /// </summary>
        const string Bugs = L + "snack/bugs";

        /// <summary>
        /// Builds a BUG_DATA_LIST save value: one grade-1 BugData per id, in the order given.
        /// Queue(1, 1, 1, 2) is three grade-1 bugs of id 1 followed by one of id 2.
        /// </summary>
        static string Queue(params int[] ids) => JsonMapper.ToJson(ids.Select(i => new BugData(i, 1)).ToArray());

        // Starts the title with the saves, then opens the merge screen (b3) or the collection (b2).
        static Commands Open(string button, params (string, object)[] prefs)
        {
            // Game.Start restarts statics and empties PlayerPrefs, then writes the saves before
            // the scene starts, so the scene reads them at startup.
            var c = Game.Start(prefs: prefs);
            // A second passes on the title before the bar's button is clicked; b3 opens the merge
            // screen and b2 the collection.
            c.Execute("wait 1");
            c.Execute("click Canvas_4Button/5button(Clone)/" + button);
            c.Execute("wait 0.5");
            return c;
        }

        /// <summary>
        /// A call that passes only tuples binds here and not to Open(string, ...), because a tuple
        /// does not convert to string.
        /// </summary>
        static Commands Open(params (string, object)[] prefs) => Open("b3", prefs);
        static GameObject Find(string path) => Engine.FindPath(path);
        /// <summary>
        /// Gold reads the saved value and not the bar's text, so it checks what was stored.
        /// </summary>
        static int Gold => PlayerPrefs.GetInt("新金币");
        /// <summary>
        /// Ids gives the saved queue's ids in order and drops the grades.
        /// </summary>
        static int[] Ids => JsonMapper.ToObject<BugData[]>(PlayerPrefs.GetString("BUG_DATA_LIST")).Select(b => b.id).ToArray();
        /// <summary>
        /// Cards are the drawn cards as saved; J14 shows that a bought card's slot becomes null.
        /// </summary>
        static BugCardData[] Cards => JsonMapper.ToObject<BugCardData[]>(PlayerPrefs.GetString("BUG_CARD_DATA_LIST"));
        static Vector3 At(string path) => Find(path).transform.position;
        static Bug[] QueueBugs => Find(Bugs).GetComponentsInChildren<Bug>();

        /// <summary>
        /// The path is quoted so it passes as one argument; only x and y of each point are sent,
        /// and z is dropped.
        /// </summary>
        static void Drag(Commands c, string path, Vector3 from, Vector3 to) =>
            c.Execute($"drag \"{path}\" {from.x} {from.y} {to.x} {to.y}");

        /// <summary>
        /// One draw followed by 1.5 seconds of waiting; J13 shows that a second start click made
        /// before the wait is refused.
        /// </summary>
        static void Draw(Commands c)
        {
            c.Execute("click " + L + "lucky/start");
            c.Execute("wait 1.5");
        }

        [Fact]
        public void J12_OpenShowsQueueCountMergesBagAndBars()
        {
            // Level 2, 250 gold, 7 diamonds, a queue of four and one bag entry (bug 2, grade 1,
            // one of it).
            Open(("普通过关", 2), ("新金币", 250), ("新钻石", 7), ("BUG_DATA_LIST", Queue(1, 1, 1, 2)),
                ("BAG_DATA_LIST", "[{\"bugData\":{\"id\":2,\"grade\":1},\"num\":1}]"));
            Assert.Equal(4, QueueBugs.Length);
            Assert.Equal(4, Find(Bugs + "/emptyBugLayer").transform.childCount);
            // Four queued bugs shown over a capacity of 8, which is what the screen shows when no
            // BUG_CAPACITY save exists.
            Assert.Equal("4/8", Text(L + "preview/progress"));
            // The three grade-1 bugs of id 1 make one possible merge, so the badge reads 1.
            Assert.Equal("1", Text(L + "hechengTips/hecheng/badge/num"));
            Assert.True(Shown(L + "bag/tips"));
            Assert.Equal("250", Text(L + "goldBar/num"));
            Assert.Equal("7", Text(L + "gemBar/num"));
        }

        [Fact]
        public void J13_DrawThreeGradeOneCardsOfUnlockedBugs()
        {
            // 150 gold covers one draw of 100 and leaves 50.
            var c = Open(("普通过关", 2), ("新金币", 150));
            c.Execute("click " + L + "lucky/start");
            // A second click at once, before the wait, gets the too-fast banner and takes no gold.
            c.Execute("click " + L + "lucky/start");
            Assert.Equal("点得太快了", Banner);
            c.Execute("wait 1.5");
            Assert.Equal(50, Gold);
            // At level 2 only bugs 1 and 2 can be drawn, and every drawn card is grade 1.
            Assert.All(Cards, card => Assert.True(card.grade == 1 && card.id <= 2));
            // The price depends on the id here: 100 for bug 1 and 150 for bug 2.
            Assert.Equal(Cards[0].id == 1 ? "100" : "150", Text(L + "lucky/card1/frame/price/num"));
            Draw(c);
            // 50 gold left is below the draw cost of 100, so the next draw is refused.
            Assert.Equal("金币不足", Banner);
        }

        [Fact]
        public void J14_FocusPreviewsThenSecondTapBuysIntoHead()
        {
            // With no saved queue the game starts with a single bug 1, so the queue holds one bug
            // before anything is bought.
            var c = Open(("普通过关", 2), ("新金币", 1000));
            Draw(c);
            // A first tap on a card only focuses it and shows the preview image; it buys nothing.
            c.Execute("click " + L + "lucky/card1");
            Assert.True(Shown(L + "lucky/card1/focus"));
            Assert.NotNull(Find("Canvas_4Button/Battle_RawImage(Clone)"));
            // A tap on the grey background ends the focus and removes the preview.
            c.Execute("click " + L + "lucky/greyBg");
            Assert.False(Shown(L + "lucky/greyBg"));
            Assert.Null(Find("Canvas_4Button/Battle_RawImage(Clone)"));
            // The expected price is read before buying, because Cards[0] becomes null once the
            // card is bought.
            int id = Cards[0].id, price = id == 1 ? 100 : 150;
            c.Execute("click " + L + "lucky/card1");
            // Focus and then a second tap buys: 1000 − 100 for the draw − the price, and the
            // bought bug goes before the starting bug, giving [id, 1] and 2/8.
            c.Execute("click " + L + "lucky/card1");
            c.Execute("wait 1");
            Assert.Equal(900 - price, Gold);
            Assert.Equal(new[] { id, 1 }, Ids);
            Assert.Null(Cards[0]);
            Assert.Equal("2/8", Text(L + "preview/progress"));
        }

        // Short of gold the card stays; with a full queue the buy-slot tip opens and no price is taken.
        [Theory]
        [InlineData(150, 1, 50, "金币不足")]
        [InlineData(1000, 8, 900, null)]
        public void BuyCardRefusals(int gold, int queued, int goldAfter, string banner)
        {
            // Case 1: 150 − 100 leaves 50, which is below any card price. Case 2: eight queued
            // bugs fill the default capacity of 8, and 900 is left after the draw.
            var c = Open(("普通过关", 2), ("新金币", gold), ("BUG_DATA_LIST", Queue(Enumerable.Repeat(1, queued).ToArray())));
            Draw(c);
            c.Execute("click " + L + "lucky/card1");
            c.Execute("click " + L + "lucky/card1");
            c.Execute("wait 1");
            Assert.Equal(goldAfter, Gold);
            // In both refusals the queue length and the card stay unchanged.
            Assert.Equal(queued, Ids.Length);
            Assert.NotNull(Cards[0]);
            // A null banner marks the full-queue case, where the buy-slot tip shows instead of a
            // banner.
            if (banner != null) Assert.Equal(banner, Banner);
            else Assert.True(Shown(L + "buyCapacityTips"));
        }

        // Above level 3 the first draw forces a video card of the top colour (bug 3 at level 4); it is got by an ad.
        [Fact]
        public void J14_VideoCardIsGotByWatchingAnAd()
        {
            // 100 gold pays for the draw and leaves 0; the video card costs no gold.
            var c = Open(("普通过关", 4), ("新金币", 100));
            Draw(c);
            // The forced video card can land in any slot, so it is found by its flag and card
            // slot+1 is clicked.
            int slot = System.Array.FindIndex(Cards, card => card.videoFlag);
            Assert.Equal(3, Cards[slot].id);
            int shows = AdService.Shows;
            c.Execute($"click {L}lucky/card{slot + 1}");
            c.Execute($"click {L}lucky/card{slot + 1}");
            c.Execute("wait 1");
            // Buying the card shows exactly one ad; the bought bug 3 goes before the starting bug
            // 1.
            Assert.Equal(shows + 1, AdService.Shows);
            Assert.Equal(new[] { 3, 1 }, Ids);
            Assert.Equal(0, Gold);
        }

        [Fact]
        public void J15_DragMovesABugAndTheBackgroundScrolls()
        {
            var c = Open(("普通过关", 4), ("BUG_DATA_LIST", Queue(1, 2, 3)));
            Vector3 from = At(Bugs + "/bug_yellow(Clone)"), bugs = At(Bugs);
            // A drop 400 to the right of the bug's start lies outside the queue's column, so the
            // order stays [1, 2, 3].
            Drag(c, Bugs + "/bug_yellow(Clone)/skeleton", from, from + new Vector3(400, -150));
            c.Execute("wait 0.5");
            Assert.Equal(new[] { 1, 2, 3 }, Ids);
            // A drop 120 below the container's top lands in slot 1 (FindBugIndexSlots maps −110 to
            // 1), so bug 1 moves behind bug 2.
            Drag(c, Bugs + "/bug_yellow(Clone)/skeleton", from, bugs + new Vector3(0, -120));
            c.Execute("wait 0.5");
            Assert.Equal(new[] { 2, 1, 3 }, Ids);
            // Dragging the background 100 up moves the queue container up by the same 100; the y
            // check allows one decimal place of difference.
            c.Execute($"drag {L}snack 540 900 540 1000");
            Assert.Equal(bugs.y + 100, At(Bugs).y, 1);
        }

        [Fact]
        public void J16_SellABugInTheBinOrCancel()
        {
            var c = Open(("普通过关", 2), ("BUG_DATA_LIST", Queue(1, 2)));
            string blue = Bugs + "/bug_blue(Clone)", yellow = Bugs + "/bug_yellow(Clone)";
            Vector3 bin = At(L + "dustbin");
            Drag(c, blue + "/skeleton", At(blue), bin);
            // The bin tip offers 150 gold for bug 2 at grade 1.
            Assert.Equal("x150", Text(L + "dustbinTip/frame/goldNum"));
            // Clicking the tip's background cancels the sale, and both bugs stay.
            c.Execute("click " + L + "dustbinTip/bg");
            c.Execute("wait 0.5");
            Assert.Equal(2, QueueBugs.Length);
            Drag(c, blue + "/skeleton", At(blue), bin);
            // Confirming adds 150 to the starting 0 gold and leaves the queue as [1].
            c.Execute("click " + L + "dustbinTip/frame/sure");
            c.Execute("wait 1");
            Assert.Equal(150, Gold);
            Assert.Equal(new[] { 1 }, Ids);
            Assert.Equal("1/8", Text(L + "preview/progress"));
            Drag(c, yellow + "/skeleton", At(yellow), bin);
            // With one bug left the sale is refused by a banner; no tip opens and the queue is
            // kept.
            Assert.Equal("数量太少，不能回收", Banner);
            Assert.Null(Find(L + "dustbinTip"));
            Assert.Equal(new[] { 1 }, Ids);
        }

        [Fact]
        public void J17_BuyAQueueSlotWithDiamonds()
        {
            // 130 diamonds and a capacity of 10; the next slot costs 80, leaving 50 and a capacity
            // of 11, shown as 1/11 with the one starting bug.
            var c = Open(("普通过关", 2), ("新钻石", 130), ("BUG_CAPACITY", 10));
            c.Execute("click " + L + "preview/add");
            Assert.Equal("80", Text(L + "buyCapacity/frame/buy/cost"));
            c.Execute("click " + L + "buyCapacity/frame/buy");
            Assert.Equal(50, PlayerPrefs.GetInt("新钻石"));
            Assert.Equal(11, PlayerPrefs.GetInt("BUG_CAPACITY"));
            Assert.Equal("1/11", Text(L + "preview/progress"));
            c.Execute("click " + L + "preview/add");
            // 50 diamonds do not cover the next slot: a banner shows, the capacity stays 11 and
            // the dialog closes.
            c.Execute("click " + L + "buyCapacity/frame/buy");
            Assert.Equal("钻石不足", Banner);
            Assert.Equal(11, PlayerPrefs.GetInt("BUG_CAPACITY"));
            Assert.False(Shown(L + "buyCapacity"));
        }

        [Fact]
        public void BuySlotAtTheMaximumIsRefused()
        {
            // At a capacity of 12 the add button gives a banner and does not open the buy dialog.
            var c = Open(("普通过关", 2), ("BUG_CAPACITY", 12));
            c.Execute("click " + L + "preview/add");
            Assert.Equal("队列容量已达到上限", Banner);
            Assert.False(Shown(L + "buyCapacity"));
        }

        [Theory]
        [InlineData("gold", 200, 50, true)]
        [InlineData("video", 0, 0, true)]
        [InlineData("gold", 100, 100, false)]
        public void J18_MergeThreeIntoTheNextGrade(string button, int gold, int goldAfter, bool merged)
        {
            // The three grade-1 bugs of id 1 merge into one grade-2 bug 1 at the first one's
            // place, index 1. Gold: 200 − 150 = 50, the video path costs nothing, and 100 is
            // short, so the merge is refused.
            var c = Open(("普通过关", 2), ("新金币", gold), ("BUG_DATA_LIST", Queue(2, 1, 1, 1)));
            c.Execute("click " + L + "hechengTips/frame/content/hechengTipsItem(Clone)");
            Assert.Equal("150", Text(L + "hechengDetail(Clone)/frame/gold/num"));
            c.Execute($"click {L}hechengDetail(Clone)/frame/{button}");
            // Paid with gold, the two vanishing bugs' effect ends before the first bug has shrunk: the merge still completes.
            foreach (var fx in Find(Bugs).GetComponentsInChildren<BugSynthesisController>())
                if (button == "gold" && fx.skeleton.AnimationState.GetCurrent(0).Animation.Name == "b_birth") fx.skeleton.AnimationState.Update(1f);
            c.Execute("wait 2");
            Assert.Equal(goldAfter, Gold);
            if (!merged) { Assert.Equal("金币不足", Banner); Assert.Equal(4, Ids.Length); return; }
            Assert.Equal("[{\"id\":2,\"grade\":1},{\"id\":1,\"grade\":2}]", PlayerPrefs.GetString("BUG_DATA_LIST"));
            // No three-of-a-kind remains, so the merge badge is hidden.
            Assert.False(Shown(L + "hechengTips/hecheng/badge"));
        }

        // A bug reward (reward_lv type 1) that arrives with a full queue goes to the bag; from there it goes into
        // the queue once a slot is free.
        [Fact]
        public void J19_BagBugGoesIntoTheQueueWhenThereIsRoom()
        {
            // Eight queued bugs fill the default capacity of 8, so any bug reward can only go to
            // the bag; 30 diamonds are enough for the slot bought below.
            var c = Game.Start(prefs: new (string, object)[] { ("普通过关", 2), ("新钻石", 30), ("BUG_DATA_LIST", Queue(1, 1, 1, 1, 3, 3, 3, 3)) });
            // Two rewards of type 1 with goods 2 arrive while the queue is full and become bag
            // entries: bug 2, two of them.
            for (int i = 0; i < 2; i++) SnakeInfoManager.Instance.TakenReward(new RewardLvData { type = 1, goods = 2 });
            c.Execute("wait 1");
            c.Execute("click Canvas_4Button/5button(Clone)/b3");
            c.Execute("wait 0.5");
            string item = L + "bag/bg/layout/bagItem(Clone)";
            Assert.Equal("x2", Text(item + "/num"));
            // 130 below the container's top falls in slot 1, so the bag bug is expected at index
            // 1.
            Vector3 slot = At(Bugs) + new Vector3(0, -130);
            Drag(c, item + "/bug_blue(Clone)/skeleton", At(item), slot);
            c.Execute("wait 0.5");
            // The queue is still full, so the drop opens the buy-slot tip and the bag count stays
            // at 2.
            Assert.True(Shown(L + "buyCapacityTips"));
            Assert.Equal("x2", Text(item + "/num"));
            c.Execute("click " + L + "buyCapacityTips/frame/buy");
            c.Execute("click " + L + "buyCapacity/frame/buy");
            // After the refused drop the bag bug is found under this doubled clone name.
            Drag(c, item + "/bug_blue(Clone)(Clone)/skeleton", At(item), slot);
            Assert.Equal(new[] { 1, 2, 1, 1, 1, 3, 3, 3, 3 }, Ids);
            // One bag bug has moved into the queue, so one is left in the bag.
            Assert.Equal("[{\"bugData\":{\"id\":2,\"grade\":1},\"num\":1}]", PlayerPrefs.GetString("BAG_DATA_LIST"));
            Assert.Equal("x1", Text(item + "/num"));
        }

        [Fact]
        public void J20_CollectionLocksAndPreviews()
        {
            // At level 4 the first three of the five cards are open; cards 4 and 5 are locked, and
            // card 4 also shows its unlock object.
            var c = Open("b2", ("普通过关", 4));
            var items = Find("bugMap/content").GetComponentsInChildren<BugCardItemController>();
            Assert.Equal(5, items.Length);
            Assert.Equal(new[] { false, false, false, true, true }, items.Select(i => i.lockObj.activeSelf));
            Assert.True(items[3].unlockObj.activeSelf);
            c.Execute("click 220 1160");                               // the grid's rows of three: card 4, then card 5
            // A click on a locked card only shows a banner with the level that unlocks it.
            Assert.Equal("第7关解锁", Banner);
            c.Execute("click 540 1160");
            Assert.Equal("第10关解锁", Banner);
            // An open card shows a detail with a preview image; clicking the detail closes both.
            c.Execute("click 540 1560");                               // card 2
            Assert.NotNull(Find("Canvas_4Button/Battle_RawImage(Clone)"));
            c.Execute("click bugMap/bugDetail(Clone)");
            Assert.Null(Find("bugMap/bugDetail(Clone)"));
            Assert.Null(Find("Canvas_4Button/Battle_RawImage(Clone)"));
        }

        [Fact]
        public void J21_BackRebuildsTheHeroChainFromTheQueue()
        {
            var c = Open(("普通过关", 2), ("BUG_DATA_LIST", Queue(1, 2, 1)));
            // The click goes to a screen point because the back button is drawn over the screen.
            c.Execute("click 540 100");                                // the bar's back button, drawn over the screen
            c.Execute("wait 0.5");
            Assert.Null(Find("bugLucky"));
            var heroes = eventhings.AllHeroS_GameObject.GetComponentsInChildren<Hero_controller>();
            // Leaving the screen rebuilds the hero chain with one hero per queued bug, in queue
            // order: [1, 2, 1].
            Assert.Equal(new[] { 1, 2, 1 }, heroes.Select(h => h.heroID));
        }

        [Theory]
        [InlineData(100, 1, 100, 100)]
        [InlineData(100, 2, 150, 450)]
        [InlineData(100, 3, 450, 1350)]
        public void CardPriceAndSalePriceByGrade(int gold, int grade, int price, int sale)
        {
            // Only a restart is needed and no scene, because both prices are computed from the
            // arguments.
            Game.Restart();
            Assert.Equal(price, BugCardData.GetPrice(gold, grade));
            // Every row uses gold 100, so the sale price is always read for id 1. Grade 1 sells at
            // its price of 100, grade 2 sells at 3 × 150 = 450, and grade 3 at 3 × 450 = 1350.
            Assert.Equal(sale, SnakeInfoManager.Instance.GetDustbinPrice(gold == 100 ? 1 : 2, grade));
        }

        // Only bugs unlocked at the current level are drawn (and at least one of them each time).
        [Theory]
        [InlineData(2, 2)]
        [InlineData(4, 3)]
        public void DrawPoolFollowsUnlockLevel(int level, int maxId)
        {
            // 500 gold pays for exactly five draws at 100 each.
            var c = Open(("普通过关", level), ("新金币", 500));
            for (int i = 0; i < 5; i++)
            {
                Draw(c);
                // Every drawn id lies between 1 and the highest bug unlocked at that level.
                Assert.All(Cards, card => Assert.InRange(card.id, 1, maxId));
            }
        }

        // Three of (id, grade) become one of grade+1 at the first one's place; fewer than three fail with no change.
        [Theory]
        [InlineData("[{\"id\":1,\"grade\":2},{\"id\":2,\"grade\":1},{\"id\":1,\"grade\":2},{\"id\":1,\"grade\":2}]", 2,
            "[{\"id\":1,\"grade\":3},{\"id\":2,\"grade\":1}]")]
        [InlineData("[{\"id\":1,\"grade\":1},{\"id\":1,\"grade\":1},{\"id\":1,\"grade\":2}]", 1, null)]
        public void MergeNeedsThreeOfOneGrade(string queue, int grade, string after)
        {
            var c = Open(("普通过关", 2), ("BUG_DATA_LIST", queue));
            // The merge message is sent directly, skipping the detail dialog and its gold. Row 1:
            // three grade-2 bug 1s at indices 0, 2 and 3 become one grade-3 bug at index 0, and
            // bug 2 stays.
            CMsgDispatcher.DispatchMessage(null, ECustomMessageType.BUGSYNTHESIS, new BugData(1, grade));
            c.Execute("wait 2");
            Assert.Equal(after ?? queue, PlayerPrefs.GetString("BUG_DATA_LIST"));
            // Row 2 has only two of grade 1, so the queue is unchanged and the failure banner
            // names id 1.
            if (after == null) Assert.Equal("合成失败,id=1", Banner);
        }

        // FindBugIndex: the slot a bug dropped at (x, y) of the screen lands in; -1 outside the queue's column.
        [Theory]
        [InlineData(150, 0, -1)]
        [InlineData(0, 40, 0)]
        [InlineData(0, -60, 0)]
        [InlineData(-100, -110, 1)]
        [InlineData(0, -260, 2)]
        [InlineData(0, -560, 3)]
        public void FindBugIndexSlots(float x, float belowTop, int index)
        {
            Open(("普通过关", 2), ("BUG_DATA_LIST", Queue(1, 2, 3)));
            var bug = QueueBugs[0];
            // The bug is moved under the screen's root, so its position is set apart from the
            // queue container's layout.
            bug.transform.SetParent(Find("bugLucky").transform);
            // The drop point is an offset from the container's own position: x across the column
            // and a negative y going down it.
            bug.transform.position = At(Bugs) + new Vector3(x, belowTop);
            // The rows show the bands: −60 gives 0, −110 at x −100 gives 1, −260 gives 2, −560
            // gives 3, and x 150 lies outside the column, giving −1.
            Assert.Equal(index, Find(Bugs).GetComponent<BugsController>().FindBugIndex(bug));
        }
    }
}
