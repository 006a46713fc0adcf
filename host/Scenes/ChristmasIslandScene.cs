// The separate island scene that CGameLevelBase.LoadIsland loads: the Island scene's parts with CGameLevelIsland as its
// level script (a new island without a world save; only the player is loaded and saved).
namespace Host.Scenes
{
    public class ChristmasIslandScene : ISceneBuilder
    {
        public string Name => "ChristmasIslandScene";

        public void Build() => Island.Build(true);
    }
}
