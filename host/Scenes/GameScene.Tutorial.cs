// GameScene's tutorial part: TutorialManager on `Tutorial` with the pointers its steps show (finger, circle,
// arrows, masks, indicate light) under `UI Root/Tutorial`, the skip button on the HUD and the quit menu
// (`Continue`, `Next`, `Title`) that the end of a course opens; the portal window's Enter title. The player's spawn
// in a course is set here too.
using UnityEngine;

namespace Host.Scenes
{
    public partial class GameScene
    {
        // Where a course starts: the courses' hard-coded places lie round it.
        internal static readonly Vector3 TutorialSpawnPosition = new Vector3(70.5f, 34f, 70.5f);

        [GameScenePart]
        void BuildTutorial()
        {
            var go = new GameObject("Tutorial");
            go.SetActive(false);
            var tutorial = go.AddComponent<TutorialManager>();
            go.AddComponent<TutorialSpawnSetter>();
            tutorial.inputHandler = GameObject.Find("InputHandler").GetComponent<InputHandler>();

            var panel = Child(uiRoot, "Tutorial");
            tutorial.trTutorialPanel = panel.transform;
            tutorial.tutorialAnimation = panel.AddComponent<Animation>();
            tutorial.arrowUp = Child(panel, "ArrowUp", false).AddComponent<UISprite>();
            tutorial.arrowRight = Child(panel, "ArrowRight", false).AddComponent<UISprite>();
            tutorial.objBlackMask = Child(panel, "BlackMask", false);
            tutorial.objCutoutMask = Child(panel, "CutoutMask", false);
            tutorial.trCutoutMask = tutorial.objCutoutMask.transform;
            tutorial.imgFinger = Child(panel, "Finger", false);
            tutorial.imgCircle = Child(panel, "Circle", false);
            tutorial.imgArrow = Child(panel, "Arrow", false);
            tutorial.objPressWave = Child(panel, "PressWave", false);
            tutorial.objIndicateArrow = Child(panel, "IndicateArrow", false);
            tutorial.trIndicateArrow = tutorial.objIndicateArrow.transform;
            tutorial.indicateLight = new GameObject("IndicateLight");
            tutorial.indicateLight.SetActive(false);
            tutorial.forbidPlanePrefab = new GameObject("ForbidPlane");
            tutorial.forbidPlanePrefab.SetActive(false);
            tutorial.forbidPlaneList = new System.Collections.Generic.List<GameObject>();

            // The skip button leaves the course for the title, as the quit menu's Title does.
            var skip = Tap(controller.uiPlaying.gameObject, "Skip", () => { tutorial.RecordTutorialQuit(); controller.BackToTitle(); });
            skip.gameObject.AddComponent<TweenScale>().enabled = false;
            skip.gameObject.SetActive(false);
            tutorial.btSkip = skip.gameObject;

            var quit = Child(uiRoot, "TutorialQuit", false);
            tutorial.quitMenu = quit;
            Tap(quit, "Continue", tutorial.Continue);
            Tap(quit, "Next", tutorial.EnterNext);
            Tap(quit, "Title", () => { tutorial.RecordTutorialQuit(); controller.BackToTitle(); });
            // The portal window's Enter button and its title, which the portal course raises over its mask.
            var enter = controller.uiPortal.transform.Find("Enter").gameObject;
            controller.uiPortal.imgPortalEnter = enter.GetComponent<UISprite>();
            controller.uiPortal.imgPortalEnterTitle = Sprite(enter, "Title");
            go.SetActive(true);
        }
    }

    /// <summary>Puts the player of a course at the course's start before the world starts.</summary>
    public class TutorialSpawnSetter : MonoBehaviour
    {
        void Start()
        {
            World.instance.cytarenVib_TutorialPlayerSpawnPosition = GameScene.TutorialSpawnPosition;
        }
    }
}
