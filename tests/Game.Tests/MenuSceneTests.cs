/*
 * Drives the block world's main menu through the host and checks what survives a restart. Each
 * test makes its own data root. Restart stands for a new process: it clears the statics the game
 * keeps for a whole run, starts MenuScene on that root and steps one frame, so later checks see
 * only what was stored on disk or in PlayerPrefs. PassIntro gets past the first-run intro, which
 * stands in the way of the world list. Every test ends by requiring that no engine exception was
 * recorded, then deletes its data root.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // The block world's main menu as the host builds MenuScene.
    public class MenuSceneTests
    {
        /// <summary>
        /// A random name on every call, so no two tests share saves; the path is only built here,
        /// not created.
        /// </summary>
        internal static string NewDataRoot() => Path.Combine(Path.GetTempPath(), "menuscene-" + Path.GetRandomFileName());

        // A new process: what the game keeps in statics for the whole run starts over.
        internal static GameHost Restart(string data)
        {
            // hasInited is private and static, so it is reached through reflection. GetField
            // returns null if the field is renamed or removed, and SetValue on null then throws,
            // failing every test that restarts.
            typeof(WorldInfoManager).GetField("hasInited", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            // These two statics are reset as well, so the menu starts with no world name chosen
            // and the fake loading screen not yet hidden.
            S_ProduceWorld.worldName = null;
            Platform.isFakeLoadingHidden = false;
            var host = new GameHost();
            host.Start("MenuScene", data);
            // One frame lets the scene's start-up code run before anything is checked.
            host.Frames(1);
            return host;
        }

        /// <summary>
        /// activeSelf is the object's own flag, so a panel whose parent is hidden still counts as
        /// active here.
        /// </summary>
        static bool Active(string path) => GameHost.Find(path, true).activeSelf;

        // Leaves the first-run intro: its only step is opening the course list.
        internal static void PassIntro(GameHost host)
        {
            Assert.True(host.Click("UI Root/MenuMain/Tutorial"));
            // Two frames let the course list open before its Back button is clicked.
            host.Frames(2);
            Assert.True(host.Click("UI Root/CourseSelect/Back"));
        }

        [Fact]
        public void MenuShowsSavedMoneyAndSavesASetting()
        {
            var data = NewDataRoot();
            var host = Restart(data);
            // Saves 250 coins and 7 gems, then zeroes the statics. The labels below can show 250
            // and 7 only if the reloaded scene read them back from the saved file.
            GlobalData.coins = 250;
            GlobalData.gems = 7;
            GlobalDataFile.SaveData();
            GlobalData.coins = GlobalData.gems = 0;

            // The scene command reloads MenuScene without Restart, so the statics Restart clears
            // keep their values here.
            host.Execute("scene MenuScene", TextWriter.Null);
            host.Frames(2);
            var texts = host.Texts();
            Assert.Contains(("UI Root/Money/Gold", "250"), texts);
            Assert.Contains(("UI Root/Money/Gem", "7"), texts);
            // MenuSelect only has to exist; its active state is not checked.
            Assert.True(GameHost.Find("UI Root/MenuSelect", false) != null);

            Assert.True(host.Click("UI Root/MenuMain/Options"));
            Assert.True(host.Click("UI Root/Settings/Music"));
            // The default of 1 passed to GetInt makes a missing key fail this check; one click on
            // Music stores 0 and sets the label to OFF.
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
            Assert.Contains(("UI Root/Settings/Music/Label", "OFF"), host.Texts());
            // No recorded exception is allowed, even though every click above succeeded.
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }

        // The first run ends its loading on the title layer with the intro; panels open and close;
        // the purchase pays nothing; every setting is shown again after a restart.
        [Fact]
        public void FirstRunIntroPanelsAndSettingsAfterARestart()
        {
            var data = NewDataRoot();
            var host = Restart(data);
            // After the first-run loading, the static loading layer is hidden, the title layer is
            // shown and the world list is not shown yet.
            Assert.False(Active("UI Root/StaticLoading"));
            Assert.True(Active("UI Root/MenuMain"));
            Assert.False(Active("UI Root/MenuSelect"));
            Assert.Contains(("UI Root/Intro/Message/Text", "Tap Tutorial to learn the basics"), host.Texts());

            // Each pair is a button under UI Root and the panel it opens. Every panel must open
            // and then close through its own Close button.
            foreach (var (open, panel) in new[] { ("MenuMain/RateUs", "Rate"), ("MenuMain/LimitSales", "LimitSalesPanel"), ("Money/AddGold", "InAppPurchase") })
            {
                Assert.True(host.Click("UI Root/" + open));
                Assert.True(Active("UI Root/" + panel));
                if (panel == "InAppPurchase")
                {
                    // Both packs are clicked after their labels are checked; the coin check after
                    // the loop shows that neither click added coins.
                    Assert.Contains(("UI Root/InAppPurchase/Pack0/Label", "1000 - $0.99"), host.Texts());
                    Assert.True(host.Click("UI Root/InAppPurchase/Pack0"));
                    Assert.Contains(("UI Root/InAppPurchase/Pack1/Label", "5500 - $4.99"), host.Texts());
                    Assert.True(host.Click("UI Root/InAppPurchase/Pack1"));
                }
                Assert.True(host.Click("UI Root/" + panel + "/Close"));
                Assert.False(Active("UI Root/" + panel));
            }
            // Coins are still 0 after both packs were clicked.
            Assert.Equal(0, GlobalData.coins);
            // Once the intro is passed and a frame runs, the intro message hides and the world
            // list shows.
            PassIntro(host);
            host.Frames(1);
            Assert.False(Active("UI Root/Intro/Message"));
            Assert.True(Active("UI Root/MenuSelect"));

            // The next start replays the hints for Play and New until a world is made.
            host = Restart(data);
            // On the second start the hint moves on to New, because no world has been made yet.
            Assert.Contains(("UI Root/Intro/Message/Text", "Tap New to create a world"), host.Texts());
            // The order matters: the expected labels after the next restart are compared in this
            // same order.
            var toggles = new[] { "AutoJump", "Music", "Sound", "ReverseY", "Indicator", "Notification", "Sensitivity" };
            Assert.True(host.Click("UI Root/MenuMain/Options"));
            // Each setting is clicked exactly once.
            foreach (var t in toggles) Assert.True(host.Click("UI Root/Settings/" + t));
            Assert.True(host.Click("UI Root/Settings/Credit"));
            Assert.True(Active("UI Root/Credit"));
            Assert.True(host.Click("UI Root/Credit/Close"));
            // MapSize is written straight to PlayerPrefs, to check that the next start reads it
            // into GlobalData.mapSizeLevel.
            PlayerPrefs.SetInt("MapSize", 1);

            host = Restart(data);
            Assert.True(host.Click("UI Root/MenuMain/Options"));
            var texts = host.Texts().ToDictionary(t => t.path, t => t.text);
            // The labels are read after a restart, so they come from the stored settings rather
            // than from the clicks themselves. ReverseY is the one that reads ON, and Sensitivity
            // reads High.
            Assert.Equal(new[] { "OFF", "OFF", "OFF", "ON", "OFF", "OFF", "High" }, toggles.Select(t => texts["UI Root/Settings/" + t + "/Label"]));
            Assert.Equal(1, GlobalData.mapSizeLevel);

            // One more restart on the same data, to check that the daily reward panel opens and
            // closes.
            host = Restart(data);
            Assert.True(host.Click("UI Root/MenuMain/DailyReward"));
            Assert.True(Active("UI Root/DailyReward"));
            Assert.True(host.Click("UI Root/DailyReward/Back"));
            Assert.False(Active("UI Root/DailyReward"));
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }

        // Worlds made with a typed name, mode and difficulty, entered, renamed, deleted, and listed again
        // from the NBT file after a restart; creative stays locked; the course list.
        [Fact]
        public void WorldsAreMadeDeletedAndListedAfterARestart()
        {
            var data = NewDataRoot();
            var host = Restart(data);
            PassIntro(host);
            // The course list holds six entries, Course0 to Course5, named in this order.
            Assert.Equal(new[] { "Basics", "Building", "Combat", "Plants and food", "Portals", "Mounts" },
                Enumerable.Range(0, 6).Select(i => GameHost.Find("UI Root/CourseSelect/List/Course" + i + "/Name", true).GetComponent<UILabel>().text));
            foreach (var name in new[] { "Alpha", "Beta" })
            {
                Assert.True(host.Click("UI Root/MenuSelect/New"));
                // Type takes one string: the field's path followed by the text to enter into it.
                Assert.True(host.Type("UI Root/CreateNewWorld/Name " + name));
                // Every world is made with Creative clicked; only Beta also moves the difficulty
                // one step to the right.
                Assert.True(host.Click("UI Root/CreateNewWorld/Creative"));
                if (name == "Beta") Assert.True(host.Click("UI Root/CreateNewWorld/Difficulty/Right"));
                Assert.True(host.Click("UI Root/CreateNewWorld/Play"));
                host.Frames(1);
                // One frame after Play, the active scene is interlude.
                Assert.Equal("interlude", Engine.ActiveScene);
                if (name == "Beta")
                {
                    // In the world, the village name field renames it.
                    host.Frames(150);
                    // This runs 150 frames after the world was entered, so the renamed name is
                    // what the list must show after the restart.
                    Assert.True(host.Type("UI Root/Playing/VillageName Beta Town"));
                }
                // Restarting after each world makes the next pass start from the menu with only
                // the saved state.
                host = Restart(data);
            }
            // Restart does not clear these statics, so they still hold the values of Beta, the
            // last world entered: id 1, mode 1 and difficulty 1.
            Assert.Equal((1, 1, 1, false), (GlobalData.worldID, GlobalData.GameModel, GlobalData.GameDifficulty, GlobalData.isTutorial));
            // Names come in list order. Beta shows the name typed in the world, not the name it
            // was made with.
            Assert.Equal(new[] { "Alpha", "Beta Town" }, WorldNames(host));

            Assert.True(host.Click("UI Root/MenuSelect/Edit"));
            // In edit mode, a click on the first entry, Alpha, deletes it straight away.
            Assert.True(host.Click("UI Root/MenuSelect/List/WorldEntry(Clone)"));
            Assert.Equal(new[] { "Beta Town" }, WorldNames(host));

            host = Restart(data);
            // After a restart the list is built again from disk, and Alpha is still gone.
            Assert.Equal(new[] { "Beta Town" }, WorldNames(host));
            Assert.True(host.Click("UI Root/MenuSelect/List/WorldEntry(Clone)"));
            // Beta's single step of difficulty shows as Easy in the large select view.
            Assert.Contains(("UI Root/MenuSelect/BigSelect/Difficulty", "Easy"), host.Texts());
            // worldID is set to -1 first, so reading 1 after Select shows that Select set it from
            // the chosen entry.
            GlobalData.worldID = -1;
            Assert.True(host.Click("UI Root/MenuSelect/Select"));
            Assert.Equal(1, GlobalData.worldID);
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }

        /// <summary>
        /// Every entry clone shares one path, so all their Name labels match it, in list order.
        /// </summary>
        static string[] WorldNames(GameHost host) =>
            host.Texts().Where(t => t.path == "UI Root/MenuSelect/List/WorldEntry(Clone)/Name").Select(t => t.text).ToArray();

        // The counters raise the achievement list's progress; a complete row pays its bonus,
        // which is kept with the next level after a restart.
        [Fact]
        public void AchievementProgressAndBonus()
        {
            var data = NewDataRoot();
            var host = Restart(data);
            // Adds 12 to a kill counter and 10 to a craft counter; the first arguments are passed
            // as they stand.
            GlobalData.achievementManager.AddKillCount(3, 12);
            GlobalData.achievementManager.AddCraftItemCount(7, 10);
            Assert.True(host.Click("UI Root/MenuMain/Achievement"));
            var rows = host.Texts().Where(t => t.path.StartsWith("UI Root/Accomplish/List/")).Select(t => t.text).ToArray();
            // Empty labels are dropped. The 12 kills show as 10/10, so progress is capped at the
            // current level's target, and the last text of each row is its reward.
            Assert.Equal(new[] { "Hunter", "Defeat 10 creatures", "10/10", "100", "Craftsman", "Craft 10 items", "10/10", "5" },
                rows.Where(r => r != ""));
            // A click on a complete row pays it: the first row pays 100 coins, and the second,
            // picked by the #1 suffix on the shared clone name, pays 5 gems.
            Assert.True(host.Click("UI Root/Accomplish/List/AchievementEntry(Clone)"));
            Assert.Equal(100, GlobalData.coins);
            Assert.True(host.Click("UI Root/Accomplish/List/AchievementEntry(Clone)#1"));
            Assert.Equal(5, GlobalData.gems);
            // The gem label updates at once, without a restart.
            Assert.Contains(("UI Root/Money/Gem", "5"), host.Texts());

            host = Restart(data);
            // Coins that were paid out survive the restart.
            Assert.Contains(("UI Root/Money/Gold", "100"), host.Texts());
            Assert.True(host.Click("UI Root/MenuMain/Achievement"));
            // The first row has moved on to its next level, with a target of 50, and still counts
            // all 12 kills.
            Assert.Contains(("UI Root/Accomplish/List/AchievementEntry(Clone)/ProgressText", "12/50"), host.Texts());
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }
    }
}
