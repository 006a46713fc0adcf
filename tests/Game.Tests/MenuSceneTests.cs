using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // B1: the block world's main menu shows the saved gold and gems; a setting is saved and shown.
    public class MenuSceneTests
    {
        [Fact]
        public void MenuShowsSavedMoneyAndSavesASetting()
        {
            var data = Path.Combine(Path.GetTempPath(), "menuscene-" + Path.GetRandomFileName());
            var host = new GameHost();
            host.Start("MenuScene", data);
            GlobalData.coins = 250;
            GlobalData.gems = 7;
            GlobalDataFile.SaveData();
            GlobalData.coins = GlobalData.gems = 0;

            host.Execute("scene MenuScene", TextWriter.Null);
            host.Frames(2);
            var texts = host.Texts();
            Assert.Contains(("UI Root/Money/Gold", "250"), texts);
            Assert.Contains(("UI Root/Money/Gem", "7"), texts);
            Assert.True(GameHost.Find("UI Root/MenuSelect", false) != null);

            Assert.True(host.Click("UI Root/MenuMain/Options"));
            Assert.True(host.Click("UI Root/Settings/Music"));
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
            Assert.Contains(("UI Root/Settings/Music/Label", "OFF"), host.Texts());
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }
    }
}
