using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // I1: the island main menu, as the host builds IslandMenu.
    public class IslandMenuTests
    {
        [Fact]
        public void SlotLabelsShowSavesAndSettingsAreSaved()
        {
            var data = Path.Combine(Path.GetTempPath(), "island-menu-test");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(Path.Combine(data, "persistent"));
            var save = Path.Combine(data, "persistent", "2-quick_Player.zip");
            File.WriteAllText(save, "");
            File.SetLastWriteTime(save, new System.DateTime(2026, 1, 2, 3, 4, 0));

            var host = new GameHost();
            host.Start("IslandMenu", data);
            Assert.True(host.Click("MAINMENU/Menu/NewGame"));
            var texts = host.Texts().ToDictionary(t => t.path, t => t.text);
            Assert.Equal("无记录", texts["MAINMENU/ChooseHistory/Slot1/Name"]);
            Assert.Equal("2026-01-02 03:04", texts["MAINMENU/ChooseHistory/Slot2/Name"]);
            Assert.Equal("无记录", texts["MAINMENU/ChooseHistory/Slot3/Name"]);
            Assert.True(GameHost.Find("MAINMENU/ChooseHistory/Slot2/Face", true).activeSelf);
            Assert.False(GameHost.Find("MAINMENU/ChooseHistory/Slot1/Face", true).activeSelf);

            // Slot 2 holds a save: choosing it asks before overwriting.
            host.Click("MAINMENU/ChooseHistory/Slot2");
            Assert.True(GameHost.Find("MAINMENU/AreYouSure", true).activeSelf);
            host.Click("MAINMENU/AreYouSure/No");

            host.Click("MAINMENU/Menu/Settings");
            host.Click("MAINMENU/Settings/EdgeDetection");
            host.Click("MAINMENU/Settings/Apply");
            Assert.Equal(1, PlayerPrefs.GetInt("EdgeDetection", 0));
            Assert.Equal(100, PlayerPrefs.GetInt("Volume", 0));
            Assert.True(GameHost.Find("MAINMENU/Menu", true).activeSelf);
            Assert.False(GameHost.Find("MAINMENU/Settings", true).activeSelf);
        }
    }
}
