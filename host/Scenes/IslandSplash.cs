// The island game's splash scene, IslandSplash: the game's title and build version for a few seconds
// (CChangeRoomAfterTime), then the main menu, IslandMenu.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public class IslandSplash : ISceneBuilder
    {
        public string Name => "IslandSplash";

        public void Build()
        {
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            Island.Label(canvas, "Title").GetComponent<Text>().text = "DontStayPut";
            var version = Island.Label(canvas, "Version");
            version.AddComponent<CBuildVersionToText>().versionToText = version.GetComponent<Text>();
            var change = canvas.AddComponent<CChangeRoomAfterTime>();
            change.sceneName = "IslandMenu";
            change.timer = 4f;
        }
    }
}
