/*
 * Checks the two string tables the menus read. The first test fills LocalizationText twice, then
 * checks lookups by exact key, the two-argument lookup, and that every name and description in the
 * island's item catalogue is a key of its dictionary. The second starts MenuScene the way
 * MenuSceneTests does, then checks a formatted Global_Strings entry and two labels the new-world
 * panel fills from LocalizationText.
 */
using System.IO;
using Host;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // The string table, looked up as CMainMenu.Awake and the menus use it.
    public class TextTests
    {
        [Fact]
        public void InitTextFillsTheTableOnceAndLookupsFallBack()
        {
            LocalizationText.InitText();
            // The second call must not fail or change any of the lookups below.
            LocalizationText.InitText();
            Assert.Equal("开始", LocalizationText.GetLocalizeTextByKey("PLAY"));
            Assert.Equal("主菜单", LocalizationText.GetLocalizeTextByKey("MAIN  MENU"));
            // Keys must match exactly: the key with two spaces is found, while the same words with
            // one space give null.
            Assert.Null(LocalizationText.GetLocalizeTextByKey("MAIN MENU"));
            Assert.Equal("", LocalizationText.GetLocalizeTextByKey(""));
            // With a second argument, the lookup of Play returns Play; this key differs from PLAY
            // only in case.
            Assert.Equal("Play", LocalizationText.GetLocalizeTextByKey("Play", "Play"));
            // Every name and description the island's item catalogue shows is a key of the table.
            using var catalogue = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "Items.json")));
            // Only fields that are present are checked. The key is the assertion's message, so a
            // failure names the missing key, and GetString throws if a field is not a string.
            foreach (var kind in catalogue.RootElement.EnumerateObject())
                foreach (var item in kind.Value.EnumerateArray())
                    foreach (var field in new[] { "name", "localizedDescription" })
                        if (item.TryGetProperty(field, out var key)) Assert.True(LocalizationText.dictionary1.ContainsKey(key.GetString()), key.GetString());
        }

        // MenuScene reads Global_Strings for the intro and fills LocalizationText for the new-world panel.
        [Fact]
        public void MenuSceneShowsBothTables()
        {
            var data = MenuSceneTests.NewDataRoot();
            var host = MenuSceneTests.Restart(data);
            // The entry holds a format placeholder, and string.Format fills it with 5.
            Assert.Equal("Collect 5 stones", string.Format(GlobalStringManager.dict["tutorial_collect_stone"], 5));
            MenuSceneTests.PassIntro(host);
            Assert.True(host.Click("UI Root/MenuSelect/New"));
            // One step to the right on difficulty, after which both the difficulty label and the
            // watch-count label are read.
            Assert.True(host.Click("UI Root/CreateNewWorld/Difficulty/Right"));
            var texts = host.Texts();
            Assert.Contains(("UI Root/CreateNewWorld/Difficulty/Text", "简单"), texts);
            Assert.Contains(("UI Root/CreateNewWorld/WatchCount", "观看视频 :3次解锁功能"), texts);
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }
    }
}
