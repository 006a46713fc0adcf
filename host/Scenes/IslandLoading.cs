// The island game's loading scene, IslandLoading: CMainMenu shows it while it waits to load the level (Island).
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public class IslandLoading : ISceneBuilder
    {
        public string Name => "IslandLoading";

        public void Build()
        {
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            var text = new GameObject("Loading");
            text.transform.SetParent(canvas.transform, false);
            text.AddComponent<Text>().text = "Loading";
        }
    }
}
