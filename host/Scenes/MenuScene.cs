// The block world's title scene, MenuScene: empty until the block world comes into the build.
namespace Host.Scenes
{
    public class MenuScene : ISceneBuilder
    {
        public string Name => "MenuScene";
        public void Build() { }
    }
}
