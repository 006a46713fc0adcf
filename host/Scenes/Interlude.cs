// The block world's interlude scene, `interlude`: between the menu and a world it reads GlobalData.interludeType
// and loads the scene it names. No script of the project does this, so a tiny component here does.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public class Interlude : ISceneBuilder
    {
        public string Name => "interlude";

        public void Build()
        {
            new GameObject("Interlude").AddComponent<InterludeLoader>();
        }
    }

    /// <summary>Loads the game scene for InterludeType.ToGame, the only interlude the game has.</summary>
    public class InterludeLoader : MonoBehaviour
    {
        void Start()
        {
            if (GlobalData.interludeType == GlobalData.InterludeType.ToGame)
                SceneManager.LoadScene(GameScene.SceneName);
        }
    }
}
