// GameScene's tutorial part: TutorialManager on `Tutorial` with the pointers its steps show (finger, circle,
// arrows, masks, indicate light) under `UI Root/Tutorial`, the skip button on the HUD and the quit menu
// (`Continue`, `Next`, `Title`) that the end of a course opens; the portal window's Enter title. The player's spawn
// in a course is set here too, and a stand-in for the courses' maps.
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
            go.AddComponent<TutorialMapStandIn>();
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
            // The HUD's health and food bars, which the combat and food courses raise over their masks.
            var hud = controller.uiPlaying.gameObject;
            controller.uiPlaying.imgHealthContainer = Sprite(hud, "HealthContainer");
            controller.uiPlaying.imgHealthBack = Sprite(hud, "HealthBack");
            controller.uiPlaying.imgHealth = Sprite(hud, "HealthBar");
            controller.uiPlaying.imgFoodContainer = Sprite(hud, "FoodContainer");
            controller.uiPlaying.imgFoodBack = Sprite(hud, "FoodBack");
            controller.uiPlaying.imgFood = Sprite(hud, "FoodBar");
            // The package's mount tab button and its title, which the mount course raises over its mask.
            var mountTab = controller.uiPackage.transform.Find("Tabs/Mount").gameObject;
            controller.uiPackage.imgMount = mountTab.GetComponent<UISprite>();
            controller.uiPackage.imgMountTitle = Sprite(mountTab, "Title");
            // The portal window's Enter button and its title, which the portal course raises over its mask.
            var enter = controller.uiPortal.transform.Find("Enter").gameObject;
            controller.uiPortal.imgPortalEnter = enter.GetComponent<UISprite>();
            controller.uiPortal.imgPortalEnterTitle = Sprite(enter, "Title");
            // Its dungeon tab and title, which the portal course raises to be tapped.
            controller.uiPortal.imgTabDungeon = controller.uiPortal.dungeonBackground;
            controller.uiPortal.imgDungeonTitle = controller.uiPortal.dungeonTitle;
            // The portal list's own panel, redrawn when the dungeon tab drops back.
            controller.uiPortal.portalList.gameObject.AddComponent<UIPanel>();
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

    /// <summary>
    /// Stands in for the courses' maps and players, which did not come with the project: once a course's world has
    /// loaded, a flat stone ground (top at y 32) round the start, and what the course's fixed places name: the build
    /// course's holes, the plant course's tall grass on grass land and its player's wood hoe, oven and planks, the combat course's chest (planks and sticks) and crafting table, the portal course's old
    /// portal and the portal blocks, base and amethyst ore its player holds, the mount course's oranges.
    /// </summary>
    public class TutorialMapStandIn : MonoBehaviour
    {
        void Update()
        {
            var world = World.instance;
            if (!world.isTutorial)
            {
                enabled = false;
                return;
            }
            if (!world.isLoaded) return;
            enabled = false;
            var map = world.cytarenVib_Map;
            Ground(map, 54, 86, 54, 86);
            switch (GlobalData.worldID)
            {
                case 1:
                    for (int x = 69; x <= 71; x++) map.SetBlockType(x, 32, 78, BlockType.Air);
                    break;
                case 2:
                    map.SetBlockType(75, 33, 64, BlockType.Chest);
                    var chest = world.chestPackageController.GetChestPackage(new Vector3i(75, 33, 64));
                    chest[0] = new ItemPackageEntry((int)BlockType.WoodPlank, 4);
                    chest[1] = new ItemPackageEntry(Item.woodStick.id, 2);
                    map.SetBlockType(70, 33, 64, BlockType.CraftingTable);
                    break;
                case 3:
                    for (int x = 66; x <= 72; x++)
                        for (int z = 70; z <= 76; z++)
                            map.SetBlockType(x, 32, z, BlockType.GrassLand);
                    map.SetBlockType(69, 33, 74, BlockType.Grass);
                    world.itemPackage.AddItem(Item.woodHoe.id, 1);
                    world.itemPackage.AddItem(241, 1);
                    world.itemPackage.AddItem((int)BlockType.WoodPlank, 4);
                    GameSceneController.instance.uiPlaying.RefreshShortPackage();
                    break;
                case 4:
                    world.itemPackage.AddItem(250, 8);
                    world.itemPackage.AddItem(248, 1);
                    world.itemPackage.AddItem(Item.amethystOre.id, 2);
                    GameSceneController.instance.uiPlaying.RefreshShortPackage();
                    Ground(map, 53, 57, 47, 51);
                    for (int x = -1; x <= 1; x++)
                        for (int z = -1; z <= 1; z++)
                            map.SetBlockType(55 + x, 33, 49 + z, x == 0 && z == 0 ? BlockType.PortalBase : BlockType.Portal);
                    world.portalController.Register(new Vector3i(55, 33, 49));
                    world.portalController.TryCreate(new Vector3i(55, 33, 49));
                    break;
                case 5:
                    world.itemPackage.AddItem(Item.orange.id, 10);
                    GameSceneController.instance.uiPlaying.RefreshShortPackage();
                    break;
            }
            world.cytarenVib_Man.Transport(new Vector3(70.5f, 33f, 70.5f));
        }

        // Stone up to y 32, air from 33 to 40 (air walls stay).
        static void Ground(Map map, int x0, int x1, int z0, int z1)
        {
            for (int x = x0; x <= x1; x++)
                for (int z = z0; z <= z1; z++)
                    for (int y = 26; y <= 40; y++)
                        if (map.GetBlockType(x, y, z) != BlockType.AirWall)
                            map.SetBlockType(x, y, z, y <= 32 ? BlockType.Stone : BlockType.Air);
        }
    }
}
