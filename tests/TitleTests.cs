// J1: the start to the title screen, through the host's scene code.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        [Fact]
        public void FreshStartWritesDefaultsAndShowsTheTitle()
        {
            // A fresh start with no saved prefs, so the title writes its defaults.
            var host = Game.Start();
            host.Execute("wait 1.5");
            // The defaults are level 1, one play counted and 5 for the stamina key.
            Assert.Equal(1, PlayerPrefs.GetInt("普通过关"));
            Assert.Equal(1, PlayerPrefs.GetInt("游戏次数"));
            Assert.Equal(5, PlayerPrefs.GetInt("体力"));
            Assert.True(PlayerPrefs.HasKey("新金币") && PlayerPrefs.HasKey("新钻石"));
            string screen = Game.Screen();
            Assert.Contains("LevelImage(Clone)", screen);
            Assert.Contains("\"开始游戏\"", screen);
            Assert.Contains("hangUp", screen);
            Assert.Contains("Gold&Diamonds(Clone)", screen);
            Assert.DoesNotContain("5button", screen);                  // level 1 has no bottom bar
            // Exactly one Hero_controller is under AllHeroS on the title.
            Assert.Single(GameObject.Find("AllHeroS").GetComponentsInChildren<Hero_controller>());
        }

        [Fact]
        public void FromLevelTwoTheBottomBarShowsAndClosedTabsSaySo()
        {
            var host = Game.Start("FightNormal", null, ("普通过关", 2));
            // At half a second the bar is not shown yet; after a further second it is.
            host.Execute("wait 0.5");
            Assert.DoesNotContain("5button", Game.Screen());
            host.Execute("wait 1");
            Assert.Contains("5button(Clone)", Game.Screen());
            host.Execute("click Canvas_4Button/5button(Clone)/b1");
            // The closed-tab notice may appear in the log or on screen, and either one passes.
            Assert.True(Game.Logged("暂时未开放") || Game.Screen().Contains("暂时未开放"));
        }

        [Fact]
        public void SecondStartKeepsTheSaves()
        {
            // Both starts share one prefs file, so saves written by the first start are read back
            // by the second.
            string file = Path.GetTempFileName();
            try
            {
                Game.Restart();
                Player.Start("FightNormal", new HostOptions { PrefsFile = file });
                PlayerPrefs.SetInt("新金币", 250);
                // Quit ends the first run before the restart and the second start.
                Player.Quit();
                Game.Restart();
                Player.Start("FightNormal", new HostOptions { PrefsFile = file });
                Assert.Equal(250, PlayerPrefs.GetInt("新金币"));
                // The play counter goes up to 2 on the second start, while the gold saved by the
                // first run is kept.
                Assert.Equal(2, PlayerPrefs.GetInt("游戏次数"));
            }
            finally { File.Delete(file); }
        }
    }
}
