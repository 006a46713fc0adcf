using Xunit;

namespace Game.Tests
{
    // B25: the string table, looked up as CMainMenu.Awake and the menus use it.
    public class TextTests
    {
        [Fact]
        public void InitTextFillsTheTableOnceAndLookupsFallBack()
        {
            LocalizationText.InitText();
            LocalizationText.InitText();
            Assert.Equal("开始", LocalizationText.GetLocalizeTextByKey("PLAY"));
            Assert.Equal("主菜单", LocalizationText.GetLocalizeTextByKey("MAIN  MENU"));
            Assert.Null(LocalizationText.GetLocalizeTextByKey("MAIN MENU"));
            Assert.Equal("", LocalizationText.GetLocalizeTextByKey(""));
            Assert.Equal("Play", LocalizationText.GetLocalizeTextByKey("Play", "Play"));
        }
    }
}
