// The level editor (J31-J34), run from the host's EditScene on a copy of the data folder, its saves read back.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// xUnit runs each test on a fresh instance of this class, so every test gets its own
        /// uniquely named data folder under the temp directory, which Dispose removes again.
        /// </summary>
        readonly string data = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
        readonly Commands host;

        /// <summary>
        /// Copies the whole Resources tree from the output folder into the temp folder, keeping
        /// each file's relative path, and only then starts the host on that copy, so the saves that
        /// DataFile reads back come from the copy.
        /// </summary>
        public EditorTests()
        {
            string from = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(data, "Resources", Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            host = Game.Start("EditScene", new HostOptions { DataPath = data });
        }

        public void Dispose() => Directory.Delete(data, true);

        /// <summary>
        /// Hands the commands to the host one at a time in the given order; the tests rely on that
        /// order, for example typing a field before clicking the button that reads it.
        /// </summary>
        void Run(params string[] lines) { foreach (string line in lines) host.Execute(line); }
        string DataFile(string path) => Path.Combine(data, "Resources", "Datas", path);
        /// <summary>
        /// Reads the level file as it is on disk at the moment of the call, so each call sees the
        /// editor's latest save; for example, 21 reads Datas/Lv21.txt.
        /// </summary>
        ZalviniaLevelData Level(int n) => JsonMapper.ToObject<ZalviniaLevelData>(File.ReadAllText(DataFile("Lv" + n + ".txt")));
        // The monsters on the field, as "id@x,y".
        static string[] Monsters() => UnityEngine.Object.FindObjectsOfType<MonHP>()
            .Select(m => $"{m.id}@{P(m.transform.position.x)},{P(m.transform.position.y)}").OrderBy(s => s, StringComparer.Ordinal).ToArray();
        /// <summary>
        /// Rounds to two decimals and adds 0.0 so a rounded negative zero prints as 0, not -0:
        /// -0.001 rounds to -0, and -0 + 0.0 is +0. 0.25 prints as 0.25 and 3.0 as 3. Monsters
        /// sorts these strings ordinally, and '-' sorts before the digits, so 1@-3,6 comes before
        /// 1@0,0.
        /// </summary>
        static string P(float v) => (Math.Round(v, 2) + 0.0).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// The level is read before the wave because J31 shows that reading a wave with no level
        /// loaded only logs an error.
        /// </summary>
        void OpenWave(int level, int wave) => Run("type SysEditor/inputLevel " + level, "click SysEditor/readGuanka",
            "type SysEditor/inputBo " + wave, "click SysEditor/readBO");

        [Fact]
        public void J31_OpensOrCreatesALevelAndAWave()
        {
            // Reading a wave before any level, and then asking for level 22 when the data holds 21
            // (as maxLevel shows), are each expected only to log their error message.
            Run("click SysEditor/readBO", "type SysEditor/inputLevel 22", "click SysEditor/readGuanka");
            Assert.True(Game.Logged("未加载关卡"));
            Assert.True(Game.Logged("超出最大关卡数"));
            // Reading a wave number the level does not have yet, with a time typed, is expected to
            // write that wave into Lv21.txt at once, so its third lv_bo entry becomes 15.
            Run("type SysEditor/inputLevel 21", "click SysEditor/readGuanka", "click SysEditor/BackGround2",
                "type SysEditor/inputBo 3", "type SysEditor/inputTxtTime 15", "click SysEditor/readBO");
            Assert.Equal("最大关卡:21", Text("SysEditor/maxLevel"));
            Assert.Equal("总共波数:3", Text("SysEditor/maxBO"));
            Assert.NotNull(Engine.FindPath("===black===/bg2(Clone)"));
            Assert.Equal(new[] { 0.1f, 999, 15 }, Level(21).lv_bo);
        }

        [Fact]
        public void J32_PlacesUndoesDragsAndDeletesMonsters()
        {
            OpenWave(2, 1);
            // Screen points map to world units at 60 px each around (540,960), so 540 1200 is
            // (0,4). After Z, no monster at y 4 remains, so the I-group placed there is taken off
            // again while the centre monster 1@0,0 stays.
            Run("click 540 960", "click EditMonSpos/b3", "key I", "click 540 1200", "wait 0.3", "key Z");
            Assert.Equal(new[] { "1@-3,6", "1@0,0", "1@3,6", "2@0,7" }, Monsters());
            // The drag grabs the monster's image at 360 1320, world (-3,6), and drops it at 600
            // 1380, world (1,7): 240 px right is 4 units and 60 px more is 1.
            Run("drag NewMonster01(Clone)/EditMonCanvas(Clone)/Image 360 1320 600 1380");
            Assert.Equal(new[] { "1@0,0", "1@1,7", "1@3,6", "2@0,7" }, Monsters());
            // A ctrl-click at the centre removes just the monster there, so four become three.
            Run("click 540 960 ctrl");
            Assert.Equal(3, Monsters().Length);
            // A shift-click on the moved id-1 monster at (1,7) is expected to remove every
            // remaining id-1 monster at once, leaving only the id-2 one, and to show the warning
            // panel.
            Run("click 600 1380 shift");
            Assert.Equal(new[] { "2@0,7" }, Monsters());
            Assert.True(Engine.FindPath("SysEditor/warring").activeSelf);
        }

        [Fact]
        public void J33_SavesTheWaveDeletesTheLastAndTestsItInGame()
        {
            OpenWave(2, 1);
            // After b3 the placed monsters are saved as MonID 3. The I-group clicked at 540 1200
            // lies on world y 4, and the time typed before saveBo becomes wave 1's lv_bo[0].
            Run("click EditMonSpos/b3", "key I", "click 540 1200", "type SysEditor/inputTxtTime 7", "click SysEditor/saveBo");
            var level = Level(2);
            Assert.Equal(7f, level.lv_bo[0]);
            Assert.Equal(5, level.Mons.Count(m => m.bo_ID == 1 && m.MonID == 3 && m.y == 4));
            // delBo is expected to delete the level's last wave, wave 3, not the open wave 1: the
            // wave list drops to two entries and no monster keeps bo_ID 3.
            Run("click SysEditor/delBo");
            Assert.Equal(2, Level(2).lv_bo.Count);
            Assert.DoesNotContain(Level(2).Mons, m => m.bo_ID == 3);
            // The in-game run is expected to record level 2 as the one played and to bring the
            // five saved MonID-3 monsters onto the field within four seconds of the start button.
            Run("click SysEditor/testThisLevel", "wait 1", "click \"Canvas-UIMain/logo-Image(Clone)/startButton\"", "wait 4");
            Assert.Equal(2, PlayerPrefs.GetInt("普通过关"));
            Assert.Equal(5, Engine.FindPath("AllmonsterS").GetComponentsInChildren<MonHP>().Count(m => m.id == 3));
        }

        [Fact]
        public void J33_ALevelTestedInGameKeepsAWaveBornAfterTheFieldIsCleared()
        {
            // Level 1 with wave 2 born 2 s after its start.
            File.WriteAllText(DataFile("Lv1.txt"), Regex.Replace(File.ReadAllText(DataFile("Lv1.txt")),
                @"(""bo_ID"": 2, ""MonID"": \d, ""BirthTime"": )0\.0", "${1}2.0"));
            // The replacement above writes ${1} rather than $1 because the next character is the
            // digit 2, and $12 would name group 12. It changes only wave-2 entries whose MonID has
            // one digit and whose BirthTime is 0.0.
            Run("type SysEditor/inputLevel 1", "click SysEditor/readGuanka", "click SysEditor/testThisLevel", "wait 1",
                "click \"Canvas-UIMain/logo-Image(Clone)/startButton\"", "wait 3",
                "drag Canvas-UIJoy(Clone)/joyBack 540 400 540 250", "wait 12.3");   // away from wave 1; wave 2 started at 15 s
            // Every monster on the field is killed at once, so the field is empty before wave 2's
            // delayed members are born.
            foreach (var m in Engine.FindPath("AllmonsterS").GetComponentsInChildren<MonHP>()) m.ImGOtoDead();
            Run("wait 3");                                                          // born at 17 s, shown 1 s later
            // Two id-1 monsters and one id-2 monster are expected after the clear, so the wave
            // born after the field was emptied is still brought in.
            Assert.Equal(new[] { 1, 1, 2 }, Engine.FindPath("AllmonsterS").GetComponentsInChildren<MonHP>().Select(m => m.id).OrderBy(i => i));
        }

        [Fact]
        public void J34_SavesDeletesAndLoadsTemplatesAndCopiesAWave()
        {
            const string row = "SysEditor/jiedianList/jiedianShow(Clone)/";
            // Places an O-group of three at world (0,4), names the template and saves it.
            Run("key O", "type FormationEditor/count 3", "click 540 1200", "wait 0.5", "type SysEditor/jiedianName 三竖",
                "click SysEditor/SaveJiedianButton", "wait 0.1");
            Assert.Equal("三竖", Text(row + "name"));
            var saved = JsonMapper.ToObject<JiedianList[]>(File.ReadAllText(DataFile("jiedian/jiedianS.txt")));
            // The new template is expected first in the saved file, ahead of the two already
            // there, and its first state holds the three placed positions.
            Assert.Equal(new[] { "三竖", "一排", "两侧" }, saved.Select(t => t.name));
            Assert.Equal(3, saved[0].jiedianStateS[0].MonsPosS.Count);
            Run("wait 0.1", "click 1020 1410", "wait 0.1", "key Z", "click 900 1410");   // the second row's Del, then its Load
            // After the Del, 一排 is gone and the rows read 三竖 and 两侧; the field then holds only two
            // id-2 monsters, at (-4,3) and (4,3).
            Assert.Equal(new[] { "三竖", "两侧" }, Engine.FindPath("SysEditor/jiedianList").GetComponentsInChildren<JiedianShowGOB>().Select(r => r.myTxt.text));
            Assert.Equal(new[] { "2@-4,3", "2@4,3" }, Monsters());
            // Copying level 1's wave 2 into the open wave raises the count on the field from two
            // to five and shows the warning panel.
            Run("type SysEditor/zhuruLevel 1", "type SysEditor/zhuruBo 2", "click SysEditor/zhuru");
            Assert.Equal(5, Monsters().Length);
            Assert.True(Engine.FindPath("SysEditor/warring").activeSelf);
        }

        // Clicked at the screen's centre, world (0,0); the grid's heng field counts rows, shu columns; a zero circle step places nothing.
        [Theory]
        [InlineData("U", "", "1@0,0")]
        [InlineData("I", "count 3", "1@-0.5,0 1@0,0 1@0.5,0")]
        [InlineData("O", "interval 1", "1@0,-1 1@0,-2 1@0,0 1@0,1 1@0,2")]
        [InlineData("P", "heng 3|shu 2", "1@-0.25,-0.5 1@-0.25,0 1@-0.25,0.5 1@0.25,-0.5 1@0.25,0 1@0.25,0.5")]
        [InlineData("[", "jiaodu 90|banjin 2", "1@-2,0 1@0,-2 1@0,2 1@2,0")]
        [InlineData("[", "jiaodu 0", "")]
        public void FormationPositions(string key, string inputs, string expected)
        {
            // Each '|'-separated input is typed into its FormationEditor field before the
            // formation key is pressed; RemoveEmptyEntries makes the empty case type nothing.
            foreach (string input in inputs.Split('|', StringSplitOptions.RemoveEmptyEntries)) Run("type FormationEditor/" + input);
            Run("key " + key, "click 540 960");
            // An empty expected string splits to no entries, so the zero-step circle must leave
            // the field empty. For P with heng 3 and shu 2, three rows at y -0.5, 0 and 0.5 times
            // two columns at x ±0.25 give six monsters. A 90° step at radius 2 gives the four
            // points at 0°, 90°, 180° and 270°.
            Assert.Equal(expected.Split(' ', StringSplitOptions.RemoveEmptyEntries), Monsters());
        }

        [Fact]
        public void ASavedWaveLoadsBackWithItsTiming()
        {
            OpenWave(3, 2);
            // The pair placed at the centre sits 0.5 apart, at x ±0.25. After the save, wave 1 and
            // then wave 2 are read again, so the field shows what was loaded from disk, with wave
            // 2's time of 12.
            Run("key I", "type FormationEditor/count 2", "click 540 960", "wait 0.3", "click SysEditor/saveBo");
            Run("type SysEditor/inputBo 1", "click SysEditor/readBO", "type SysEditor/inputBo 2", "click SysEditor/readBO");
            Assert.Equal(new[] { "1@-0.25,0", "1@0.25,0", "2@-3,6", "2@3,6", "3@0,7" }, Monsters());
            Assert.Equal("12", Text("SysEditor/inputTime"));
            // A group gives its monsters its repeat count.
            Assert.Equal(new[] { 1, 1 }, Level(3).Mons.Where(m => m.bo_ID == 2 && m.y == 0).Select(m => m.repeatCount));
        }

        [Theory]
        [InlineData("10", "1", "Lv1>Lv10 Lv3>Lv12")]
        [InlineData("", "", "Lv1>Lv1 Lv3>Lv3")]
        public void RenumbersOldLevelFilesIntoNew(string add, string jian, string moves)
        {
            Directory.CreateDirectory(DataFile("old"));
            Directory.CreateDirectory(DataFile("new"));
            // Copies each source level into old/ under its own name. The add and jian values are
            // then applied to its number: 1 + 10 - 1 = 10 and 3 + 10 - 1 = 12, while empty fields
            // leave Lv1 and Lv3 as they are.
            foreach (string move in moves.Split(' ')) File.Copy(DataFile(move.Split('>')[0] + ".txt"), DataFile("old/" + move.Split('>')[0] + ".txt"));
            Run("type TxtNameChange/add " + add, "type TxtNameChange/jian " + jian, "click TxtNameChange/button", "wait 1");
            // Every file is expected to leave old/, and each file in new/ must carry its new
            // number in its lv field; Substring(2) drops the Lv prefix.
            Assert.Empty(Directory.GetFiles(DataFile("old")));
            foreach (string move in moves.Split(' '))
            {
                string to = move.Split('>')[1];
                var level = JsonMapper.ToObject<ZalviniaLevelData>(File.ReadAllText(DataFile("new/" + to + ".txt")));
                Assert.Equal(int.Parse(to.Substring(2)), level.lv);
            }
        }
    }
}
