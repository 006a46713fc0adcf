/*
 * Drives the island main menu through the host. Each test writes save files into a temporary data
 * root, starts the IslandMenu scene on it, clicks buttons by their hierarchy paths, and then reads
 * back labels, active flags, PlayerPrefs and the active scene. The first test checks that slot
 * labels and markers follow the files in the persistent folder, that a used slot asks before it is
 * overwritten, and that applied settings reach PlayerPrefs and the audio volume. The second
 * follows Sandbox, Load Game and New Game to the scenes they open, including the hand-off from the
 * loading scene to Island. The save files are written empty, so only their names and write times
 * matter to what is checked.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // I1: the island main menu, as the host builds IslandMenu.
    public class IslandMenuTests
    {
        [Fact]
        public void SlotLabelsShowSavesAndSettingsAreSaved()
        {
            // The folder name is fixed, so whatever an earlier run left behind is removed at the
            // start rather than at the end.
            var data = Path.Combine(Path.GetTempPath(), "island-menu-test");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(Path.Combine(data, "persistent"));
            // The leading 2 in the name is what puts a save in slot 2; slots 1 and 3 get no file
            // and must show the empty label.
            var save = Path.Combine(data, "persistent", "2-quick_Player.zip");
            File.WriteAllText(save, "");
            // Slot 2's label is this write time to the minute, in year-month-day hour:minute form,
            // as the Slot2 assertion below expects.
            File.SetLastWriteTime(save, new System.DateTime(2026, 1, 2, 3, 4, 0));

            var host = new GameHost();
            host.Start("IslandMenu", data);
            Assert.True(host.Click("MAINMENU/Menu/NewGame"));
            // ToDictionary throws if two labels share a path, so this line also requires every
            // label path on the screen to be unique.
            var texts = host.Texts().ToDictionary(t => t.path, t => t.text);
            Assert.Equal("无记录", texts["MAINMENU/ChooseHistory/Slot1/Name"]);
            Assert.Equal("2026-01-02 03:04", texts["MAINMENU/ChooseHistory/Slot2/Name"]);
            Assert.Equal("无记录", texts["MAINMENU/ChooseHistory/Slot3/Name"]);
            // The Face object shows only on the slot that holds a save.
            Assert.True(GameHost.Find("MAINMENU/ChooseHistory/Slot2/Face", true).activeSelf);
            Assert.False(GameHost.Find("MAINMENU/ChooseHistory/Slot1/Face", true).activeSelf);

            // Slot 2 holds a save: choosing it asks before overwriting.
            host.Click("MAINMENU/ChooseHistory/Slot2");
            Assert.True(GameHost.Find("MAINMENU/AreYouSure", true).activeSelf);
            host.Click("MAINMENU/AreYouSure/No");

            host.Click("MAINMENU/Menu/Settings");
            host.Click("MAINMENU/Settings/EdgeDetection");
            // The slide command sets the Volume slider to 40; whatever the command prints goes to
            // a discarded writer.
            host.Execute("slide MAINMENU/Settings/Volume 40", TextWriter.Null);
            // Apply stores both settings and returns to the menu. The 40 on the slider becomes 0.4
            // on AudioListener.volume, which is the stored value over 100.
            host.Click("MAINMENU/Settings/Apply");
            Assert.Equal(1, PlayerPrefs.GetInt("EdgeDetection", 0));
            Assert.Equal(40, PlayerPrefs.GetInt("Volume", 0));
            Assert.Equal(0.4f, AudioListener.volume);
            Assert.True(GameHost.Find("MAINMENU/Menu", true).activeSelf);
            Assert.False(GameHost.Find("MAINMENU/Settings", true).activeSelf);
        }

        [Fact]
        public void NewGameLoadAndSandboxReachTheirScenes()
        {
            // The random name gives each run its own folder. It is deleted only on the last line,
            // so a run that fails leaves it behind.
            var data = Path.Combine(Path.GetTempPath(), "island-menu-" + Path.GetRandomFileName());
            var saves = Path.Combine(data, "persistent");
            Directory.CreateDirectory(saves);
            // Slot 2 gets both a Player file and a World file.
            File.WriteAllText(Path.Combine(saves, "2-quick_Player.zip"), "");
            File.WriteAllText(Path.Combine(saves, "2-quick_World.zip"), "");

            var host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/Sandbox");
            // One frame after the click lets the scene change take effect.
            host.Frames(1);
            Assert.Equal("main", Engine.ActiveScene);
            // Starting again returns to the menu on the same data root, with the slot 2 files
            // still in place.
            host.Start("IslandMenu", data);

            // An empty slot loads nothing.
            host.Click("MAINMENU/Menu/LoadGame");
            host.Click("MAINMENU/LoadHistory/Slot1");
            host.Frames(1);
            Assert.Equal("IslandMenu", Engine.ActiveScene);
            host.Click("MAINMENU/LoadHistory/Back");

            // Slot 2 holds a save: overwriting it deletes it, and its label reads empty again.
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot2");
            host.Click("MAINMENU/AreYouSure/Yes");
            // Only the Player file is checked here; nothing is asserted about the World file.
            Assert.False(File.Exists(Path.Combine(saves, "2-quick_Player.zip")));
            Assert.Contains(("MAINMENU/ChooseHistory/Slot2/Name", "无记录"), host.Texts());
            // Man1 is chosen before Start; once the island has loaded it comes back as character
            // index 1.
            host.Click("MAINMENU/ChooseMan/Man1");
            host.Click("MAINMENU/ChooseMan/Start");
            host.Frames(1);
            Assert.Equal("IslandLoading", Engine.ActiveScene);
            // Allows up to 100 more frames for the loading scene to hand over to Island, and stops
            // as soon as the scene changes.
            for (int i = 0; i < 100 && Engine.ActiveScene == "IslandLoading"; i++) host.Frames(1);
            Assert.Equal("Island", Engine.ActiveScene);
            Assert.Equal(1, WyChangemeshrender.instance.GetCharIdx());
            // A new game asks for an autosave and does not ask to load a save.
            Assert.True(CMainMenu.Instance.isAutoSaveNeeded);
            Assert.False(CMainMenu.Instance.isLoadSaveNeeded);
            Directory.Delete(data, true);
        }
    }
}
