// GameScene's UI root: GameSceneController with the loading progress and the HUD (NewUIPlaying), and the
// panels World reaches at start (package with its mount tab, portal window).
using UnityEngine;

namespace Host.Scenes
{
    public partial class GameScene
    {
        /// <summary>
        /// Must run before the GameScenePart methods, since they read controller.uiPlaying,
        /// uiPackage and uiPortal, which are set here.
        /// </summary>
        void BuildUI()
        {
            uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIRoot>();
            controller = uiRoot.AddComponent<GameSceneController>();
            controller.adDisplayManager = uiRoot.AddComponent<AdDisplayManager>();

            // The loading progress is visible from the start.
            var progress = Child(uiRoot, "Progress");
            controller.progress = progress;
            controller.progressBar = Child(progress, "Bar").AddComponent<UISlider>();
            controller.txtProgress = Label(progress, "Percent");

            BuildPlaying();

            // The package window starts hidden, but its Mount child is active, so it shows as soon
            // as the window opens.
            var package = Child(uiRoot, "Package", false);
            controller.uiPackage = package.AddComponent<NewUIPackage>();
            controller.uiPackage.uiTabMount = Child(package, "Mount").AddComponent<NewUITabMount>();

            // The portal window starts hidden, and its name field is the child Name.
            var portal = Child(uiRoot, "Portal", false);
            controller.uiPortal = portal.AddComponent<UIPortal>();
            controller.uiPortal.inputField = Child(portal, "Name").AddComponent<UIInput>();

            // The message object stays active.
            controller.uiMessage = Child(uiRoot, "Message").AddComponent<UIMessage>();
        }

        /// <summary>The HUD, hidden until the world has loaded.</summary>
        void BuildPlaying()
        {
            var go = Child(uiRoot, "Playing");
            // With the root hidden, every child below is inactive in the hierarchy until the HUD
            // is shown.
            go.SetActive(false);
            var hud = go.AddComponent<NewUIPlaying>();
            controller.uiPlaying = hud;
            hud.uiPanel = go.AddComponent<UIPanel>();
            hud.btLock = Child(go, "Lock");
            hud.handObj = Child(go, "Hand");
            hud.mesObj = Child(go, "FlyMessage");
            hud.objPlayerStatus = Child(go, "PlayerStatus");
            hud.shortPackage = Child(go, "ShortPackage");
            // Six hotbar entries, Item0 to Item5, each with its icon on the entry object and a Num
            // label.
            hud.itemEntrys = new NewUIItemPackageEntry[6];
            for (int i = 0; i < 6; i++)
            {
                var entry = Child(hud.shortPackage, "Item" + i).AddComponent<NewUIItemPackageEntry>();
                entry.imgBt = entry.gameObject.AddComponent<UISprite>();
                entry.txtNum = Label(entry.gameObject, "Num");
                hud.itemEntrys[i] = entry;
            }
            hud.testView = Child(go, "TestView");
            hud.buttons = Child(go, "Buttons");
            hud.buttonMask = Child(go, "ButtonMask");
            // A bare object; BuildPause gives it its sprite and button.
            hud.btPause = Child(go, "Pause");
            hud.joyStick = Child(go, "JoyStick").AddComponent<JoyStick>();
            // Button adds a sprite and a UIButton but no click handler.
            hud.btShoot = Button(hud.buttons, "Shoot");
            hud.btGain = Button(hud.buttons, "Gain");
            hud.btShootMask = Sprite(hud.btShoot.gameObject, "Mask");
            hud.btGainMask = Sprite(hud.btGain.gameObject, "Mask");
            // Shoot and Gain each get four Magic sprites, Magic0 to Magic3.
            hud.imgShootMagic = new UISprite[4];
            hud.imgGainMagic = new UISprite[4];
            for (int i = 0; i < 4; i++)
            {
                hud.imgShootMagic[i] = Sprite(hud.btShoot.gameObject, "Magic" + i);
                hud.imgGainMagic[i] = Sprite(hud.btGain.gameObject, "Magic" + i);
            }
            // A single mount button.
            hud.btMountGroup = new[] { Button(hud.buttons, "Mount") };
            hud.money = Child(go, "Money");
            hud.txtCoin = Label(hud.money, "Coin");
            hud.txtGem = Label(hud.money, "Gem");
            hud.bossHealthBack = Sprite(go, "BossHealthBack");
            hud.bossHealthFore = Sprite(go, "BossHealthFore");
            // The village name field, with its Label child.
            hud.uiInput = Child(go, "VillageName").AddComponent<UIInput>();
            hud.uiInput.label = Label(hud.uiInput.gameObject, "Label");
        }

        /// <summary>The player's bars: health in three parts, defense, food, magic, experience, oxygen.</summary>
        static NewUIPlayerStatus BuildPlayerStatus(GameObject go)
        {
            var status = go.AddComponent<NewUIPlayerStatus>();
            status.healthLevel = Sprite(go, "Health");
            status.HealthValue = Label(go, "HealthValue");
            // Health0 to Health2 are the three health parts.
            status.armors = new[] { Sprite(go, "Health0"), Sprite(go, "Health1"), Sprite(go, "Health2") };
            status.defenseLevel = Sprite(go, "Defense");
            status.foodLevel = Sprite(go, "Food");
            status.magicValue = Sprite(go, "Magic");
            status.expLevel = Sprite(go, "Exp");
            status.expValue = Label(go, "Level");
            status.expSlider = Child(go, "ExpBar").AddComponent<UISlider>();
            status.oxygenBack = Sprite(go, "OxygenBack");
            status.oxygenLevel = Sprite(go, "Oxygen");
            return status;
        }

        /// <summary>
        /// The child keeps its local transform under the parent, and the active flag is set after
        /// parenting. Under an inactive parent, an active child still stays inactive in the
        /// hierarchy.
        /// </summary>
        static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Label and Sprite each add one named child carrying that component.
        /// </summary>
        static UILabel Label(GameObject parent, string name) => Child(parent, name).AddComponent<UILabel>();

        static UISprite Sprite(GameObject parent, string name) => Child(parent, name).AddComponent<UISprite>();

        /// <summary>
        /// A sprite and a UIButton with no handler, for buttons whose clicks are wired elsewhere.
        /// </summary>
        static UIButton Button(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<UISprite>();
            return go.AddComponent<UIButton>();
        }
    }
}
