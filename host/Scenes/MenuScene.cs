// The block world's title scene, MenuScene: S_MainMenuController with its sub-menus, the world list and the
// new-world panel, their labels and buttons wired to the handlers.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes
{
    public class MenuScene : ISceneBuilder
    {
        public string Name => "MenuScene";

        public void Build()
        {
            // Everything hangs under this root, which holds the controller, the UIRoot and two
            // separate AudioSources: one becomes bgAudio, the other the ButtonSoundController's
            // buttonAudio.
            var root = new GameObject("UI Root");
            var menu = root.AddComponent<S_MainMenuController>();
            menu.menuRoot = root.AddComponent<UIRoot>();
            menu.bgAudio = root.AddComponent<AudioSource>();
            root.AddComponent<ButtonSoundController>().buttonAudio = root.AddComponent<AudioSource>();

            // Money stays in a local because its AddGold and AddGem buttons and the confirmation's
            // objMoney are attached to it later in Build.
            var money = Child(root, "Money");
            menu.textGold = Label(money, "Gold");
            menu.textGem = Label(money, "Gem");

            // Title layer.
            var main = Child(root, "MenuMain");
            main.AddComponent<UIPanel>();
            menu.menuMain = main.AddComponent<S_MenuMain>();
            // Play and Options are each stored twice, on the controller and on S_MenuMain, as the
            // same UIButton.
            menu.btPlay = menu.menuMain.btPlay = Button(main, "Play", menu.SelectWorld);
            menu.btOption = menu.menuMain.btOption = Button(main, "Options", menu.EnterMenuSettings);
            menu.btTutorial = Button(main, "Tutorial", menu.EnterCourseSelect);
            // Button returns the UIButton, so .gameObject is needed to hang the badge sprite under
            // the button itself.
            menu.menuMain.imgAccomplishmentPrompt = Sprite(Button(main, "Achievement", menu.EnterAccomplishment).gameObject, "Prompt");
            menu.menuMain.imgDailyRewardTip = Sprite(Button(main, "DailyReward", menu.EnterDailyReward).gameObject, "Tip");
            menu.menuMain.imgMoreGamesTip = Sprite(Button(main, "MoreGames", menu.TapMoreGames).gameObject, "Tip");
            // LimitSales is built with no callback because the panel it opens does not exist yet;
            // its click is added once sales is created.
            menu.menuMain.LimitImager = Button(main, "LimitSales", null).GetComponent<UISprite>();
            menu.menuMain.CourseImager = Sprite(main, "Course");
            menu.menuMain.finger = Sprite(main, "Finger");
            menu.menuMain.maskCollider = Child(main, "MaskCollider");
            menu.PlayFinger = Child(main, "PlayFinger");

            // These builders must run before the lines below, since menuSettings, made by
            // BuildSettings, is searched for its Credit button when the credit panel is wired.
            BuildWorldList(root, menu);
            BuildSettings(root, menu);
            BuildAchievements(root, menu);
            BuildCourses(root, menu);
            BuildProduceWorld(root, menu);

            // DailyReward starts active, unlike Rate, Credit and the other dialogs, which Child
            // creates with active false.
            menu.menuDailyReward = Child(root, "DailyReward").AddComponent<MenuDailyReward>();
            Button(menu.menuDailyReward.gameObject, "Back", menu.HideDailyReward);
            menu.menuRate = Child(root, "Rate", false).AddComponent<MenuRate>();
            Button(main, "RateUs", menu.menuRate.Show);
            Button(menu.menuRate.gameObject, "Close", menu.menuRate.Hide);
            menu.menuCredit = Child(root, "Credit", false).AddComponent<UICredit>();
            // Find looks up the Credit child that BuildSettings made, so that button ends up with
            // two delegates, s.OpenCredit and menuCredit.Show; renaming the child makes Find
            // return null.
            menu.menuSettings.transform.Find("Credit").GetComponent<UIButton>().onClick.Add(new EventDelegate(menu.menuCredit.Show));
            Button(menu.menuCredit.gameObject, "Close", menu.menuCredit.Hide);
            // The limited sale the title layer's badge opens.
            var sales = Child(root, "LimitSalesPanel", false).AddComponent<NewUIBase>();
            // GetComponent fetches the UIButton from the object LimitImager's sprite lives on, the
            // LimitSales button made earlier.
            menu.menuMain.LimitImager.GetComponent<UIButton>().onClick.Add(new EventDelegate(sales.Show));
            Button(sales.gameObject, "Close", sales.Hide);
            // StaticLoading stays active and gets no component here; VideoBonus starts inactive
            // with a UIVideoComfirmation.
            menu.menuStaticLoading = Child(root, "StaticLoading");
            menu.menuVideoBouns = Child(root, "VideoBonus", false);
            menu.menuVideoBouns.AddComponent<UIVideoComfirmation>();

            // Quit dialog, opened from the title layer.
            var quit = Child(root, "Quit", false);
            menu.menuExit = quit.AddComponent<UIQuit>();
            menu.menuExit.titleContainer = Child(quit, "Title").AddComponent<UIWidget>();
            menu.menuExit.btContainer = Child(quit, "Buttons").AddComponent<UIWidget>();
            Button(menu.menuExit.btContainer.gameObject, "Yes", menu.menuExit.HandleQuitEvent);
            Button(menu.menuExit.btContainer.gameObject, "No", menu.menuExit.Hide);
            Button(main, "Quit", menu.menuExit.Show);

            // Coin and gem purchase: the "+" by the money opens the confirmation's purchase window.
            var confirm = Child(root, "BuyConfirmation", false);
            menu.menuBuyComfirmation = confirm.AddComponent<UIPurchaseConfirmationInMain>();
            menu.menuBuyComfirmation.txtPrice = Label(confirm, "Price");
            menu.menuBuyComfirmation.imgMoneyType = Sprite(confirm, "MoneyType");
            menu.menuBuyComfirmation.objMoney = money;
            Button(money, "AddGold", menu.menuBuyComfirmation.ShowInAppPurchaseCoin);
            Button(money, "AddGem", menu.menuBuyComfirmation.ShowInAppPurchaseGem);
            var buy = Child(root, "InAppPurchase", false);
            menu.menuInAppBuy = buy.AddComponent<UIInAppPurchase>();
            // Two packs, Pack0 and Pack1: each button's callback captures its own index, so
            // tapping Pack1 calls Buy(1), and the array holds the labels under the buttons.
            menu.menuInAppBuy.txtPacks = new[] { Pack(buy, 0, menu.menuInAppBuy), Pack(buy, 1, menu.menuInAppBuy) };
            Button(buy, "Close", menu.menuInAppBuy.Hide);

            // First-run intro hints.
            var intro = Child(root, "Intro");
            menu.menuIntro = intro.AddComponent<S_MenuIntro>();
            // Two information positions, one 250 units above the origin and one at it.
            menu.menuIntro.infomationPosition = new[] { new Vector3(0, 250, 0), Vector3.zero };
            menu.menuIntro.rightDrit = Sprite(intro, "RightArrow");
            menu.menuIntro.rightDrit.gameObject.AddComponent<TweenPosition>();
            var message = Child(intro, "Message", false);
            menu.menuIntro.infomationEntry = message.AddComponent<S_UIMessage>();
            menu.menuIntro.infomationEntry.txtMessage = Label(message, "Text");
        }

        static void BuildWorldList(GameObject root, S_MainMenuController menu)
        {
            // The world list panel: the scroll view, two anchor transforms and listOffset 120 go
            // to MenuSelect, its buttons call into both MenuSelect and the controller, and its
            // entry prefab is built last.
            var go = Child(root, "MenuSelect");
            go.AddComponent<UIPanel>();
            var select = menu.menuSelect = go.AddComponent<MenuSelect>();
            select.listWord_ts = Child(go, "List").AddComponent<UIScrollView>();
            select.firstPosition = Child(go, "FirstPos").transform;
            select.secondPosition = Child(go, "SecondPos").transform;
            select.listOffset = 120;
            select.editImager = Sprite(go, "EditMark");
            select.btEdit = Button(go, "Edit", select.ChangeMode);
            select.btSelect = Button(go, "Select", select.NewSelectWorld);
            select.btClose = Button(go, "Close", menu.WorldSelectHide);
            select.btShowAd = Button(go, "ShowAd", menu.ShowVideoAd);
            select.btDailyBouns = Button(go, "DailyBonus", menu.EnterDailyReward);
            select.achievement = Button(go, "Achievement", menu.EnterAccomplishment);
            // New is not stored; its click only calls ToCreateNewWorldPn.
            Button(go, "New", select.ToCreateNewWorldPn);
            // Nulltext and NewFinger take GameObjects, so the label's object is stored; NewFinger
            // starts inactive.
            select.Nulltext = Label(go, "NoWorld").gameObject;
            select.NewFinger = Child(go, "NewFinger", false);

            var big = Child(go, "BigSelect").AddComponent<CytarenClass_BigSelect>();
            big.txtName = Label(big.gameObject, "Name");
            big.txtMode = Label(big.gameObject, "Mode");
            big.txtDifficulty = Label(big.gameObject, "Difficulty");

            // WorldEntry is made with no parent and given to Engine.MakeAsset as worldPre; its
            // Delete child starts inactive, and it holds two mode names and four difficulty names.
            var entry = new GameObject("WorldEntry");
            var world = entry.AddComponent<UISelectWorldEntry>();
            entry.AddComponent<UIEventListener>();
            world.nameLabel = Label(entry, "Name");
            world.btDelete = Child(entry, "Delete", false);
            world.modeNames = new[] { "Creative", "Survival" };
            world.difficultyNames = new[] { "Peace", "Easy", "Normal", "Hard" };
            select.worldPre = Engine.MakeAsset(entry);
        }

        static void BuildSettings(GameObject root, S_MainMenuController menu)
        {
            var go = Child(root, "Settings");
            // Each setting below is a Toggle: a button wired to its S_MenuSettings handler, whose
            // own sprite and new Label child are deconstructed into that setting's image and label
            // fields.
            var s = menu.menuSettings = go.AddComponent<S_MenuSettings>();
            s.onSprite_SpriteName = "on";
            s.offSprite_SpriteName = "off";
            s.sensitivitySprite_SpriteNames = new[] { "sensitivity_low", "sensitivity_medium", "sensitivity_high" };
            s.tweenScale_ts = go.AddComponent<TweenScale>();
            (s.autoJumpImager, s.autoJumpLabel) = Toggle(go, "AutoJump", s.SwitchAutoJump);
            (s.musicImager, s.musicLabel) = Toggle(go, "Music", s.SwitchMusic);
            (s.soundImager, s.soundLabel) = Toggle(go, "Sound", s.SwitchSound);
            (s.reverseYAsxisImager, s.reverseYAxisLabel) = Toggle(go, "ReverseY", s.ReverseYAxis);
            (s.sensitivityImager, s.sensitivityLabel) = Toggle(go, "Sensitivity", s.ChangeSensitivity);
            (s.indicatorImager, s.indicatorLabel) = Toggle(go, "Indicator", s.ChangeIndicator);
            (s.notificationImager, s.notificationLabel) = Toggle(go, "Notification", s.ChangeNotification);
            // This child must keep the name Credit, because Build finds it by that name to add the
            // credit panel's Show.
            Button(go, "Credit", s.OpenCredit);
            Button(go, "Back", menu.HideMenuSettings);
        }

        static void BuildAchievements(GameObject root, S_MainMenuController menu)
        {
            // The achievement list follows the world list's layout: a scroll view, two anchor
            // transforms, a -100 offset and an entry prefab built with no parent.
            var go = Child(root, "Accomplish");
            var a = menu.menuAccomplish = go.AddComponent<S_MenuAccomplish>();
            a.menuScrollView = Child(go, "List").AddComponent<UIScrollView>();
            a.firstListPostion = Child(go, "FirstPos").transform;
            a.listSecondPos = Child(go, "SecondPos").transform;
            a.accomplishListOffset = -100;
            a.TweenScale_ts = go.AddComponent<TweenScale>();
            Button(go, "Back", menu.HIdeAccomplish);

            var row = new GameObject("AchievementEntry");
            row.AddComponent<UIEventListener>();
            var e = row.AddComponent<UIAchievementEntry>();
            e.grayStarSpriteName = "star_gray";
            e.normalStarSpriteName = "star";
            e.coinSpriteName = "jinbi";
            e.gemSpriteName = "zuanshi";
            e.completedBtSpriteName = "bt_completed";
            e.normalBtSpriteName = "bt_normal";
            // The row's own UISprite is the button image, and its three stars equal the three
            // goals AchievementFileReader gives each Achievement.
            e.imgBt = row.AddComponent<UISprite>();
            e.imgStarArray = new[] { Sprite(row, "Star0"), Sprite(row, "Star1"), Sprite(row, "Star2") };
            e.txtName = Label(row, "Name");
            e.description = Label(row, "Description");
            e.progressSlider = Child(row, "Progress").AddComponent<UISlider>();
            e.txtProgress = Label(row, "ProgressText");
            e.imgMoneyType = Sprite(row, "MoneyType");
            e.moneyAmount = Label(row, "Amount");
            e.imgFinished = Sprite(row, "Finished");
            a.accomplishEnteryPrefab = Engine.MakeAsset(row);
        }

        static void BuildCourses(GameObject root, S_MainMenuController menu)
        {
            var go = Child(root, "CourseSelect");
            var c = menu.menuTutorialSelect = go.AddComponent<S_MenuCrouseSelect>();
            // Six entries are made directly under the scroll view, not from a prefab; the loop
            // bound 6 must stay equal to CourseNames.Length, since entry i takes CourseNames[i].
            c.crouseListView = Child(go, "List").AddComponent<UIScrollView>();
            c.menuCrouseEntrys = new List<UISelectTutorialEntry>();
            for (int i = 0; i < 6; i++)
            {
                var entry = Child(c.crouseListView.gameObject, "Course" + i);
                entry.AddComponent<UIEventListener>();
                var t = entry.AddComponent<UISelectTutorialEntry>();
                // Each entry keeps a reference back to the selector that lists it.
                t.uiTutorialSelect = c;
                t.nameLabel = Label(entry, "Name");
                t.nameLabel.text = CourseNames[i];
                c.menuCrouseEntrys.Add(t);
            }
            Button(go, "Back", menu.HideCourseSelect);
        }

        static void BuildProduceWorld(GameObject root, S_MainMenuController menu)
        {
            var go = Child(root, "CreateNewWorld", false);
            // The controller keeps only the UIPanel of this inactive panel, as pnCreateNewWorld;
            // S_ProduceWorld itself is reached only through the panel's GameObject.
            menu.pnCreateNewWorld = go.AddComponent<UIPanel>();
            var p = go.AddComponent<S_ProduceWorld>();
            var input = Child(go, "Name").AddComponent<UIInput>();
            input.label = Label(input.gameObject, "Label");
            p.inputFiled = input;
            p.btSurvivalModel = Button(go, "Survival", p.SelectSurvivalModel);
            p.btCreativeModel = Button(go, "Creative", p.SelectCreativeModel);
            var difficulty = p.objGameDifficulty = Child(go, "Difficulty");
            p.difficuiltyText = Label(difficulty, "Text");
            p.difficuiltyName = new[] { "PEACE", "EASY", "USUAL", "HARD" };
            // arrows stores the GameObjects of the Left and Right buttons, not the UIButtons.
            p.arrows = new[] { Button(difficulty, "Left", p.LeftArrow).gameObject, Button(difficulty, "Right", p.RightArrow).gameObject };
            // Four level objects, one for each name in difficuiltyName, each with empty children
            // one and two.
            p.levelDifficulty = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                p.levelDifficulty[i] = Child(difficulty, "Level" + i);
                Child(p.levelDifficulty[i], "one");
                Child(p.levelDifficulty[i], "two");
            }
            p.PlayButton = Button(go, "Play", p.CreateNewWorld).gameObject;
            Button(go, "Back", p.ToUiSelectPn);
            p.Shuomingtext = Label(go, "Explanation").gameObject;
            p.Watchnumtext = Label(go, "WatchCount").gameObject;
            p.LockImg = Sprite(go, "Lock").gameObject;
        }

        static readonly string[] CourseNames = { "Basics", "Building", "Combat", "Plants and food", "Portals", "Mounts" };

        static GameObject Child(GameObject parent, string name, bool active = true)
        {
            // Children are active unless active is false; an object deactivated here before its
            // components are added does not run their Awake until it is activated.
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        static UILabel Label(GameObject parent, string name) => Child(parent, name).AddComponent<UILabel>();

        static UISprite Sprite(GameObject parent, string name) => Child(parent, name).AddComponent<UISprite>();

        static UIButton Button(GameObject parent, string name, EventDelegate.Callback onClick)
        {
            var go = Child(parent, name);
            // The UISprite and UIButton share one child object, which Toggle relies on when it
            // reads the sprite back; a null onClick leaves the button with no delegate, as
            // LimitSales needs.
            go.AddComponent<UISprite>();
            var button = go.AddComponent<UIButton>();
            if (onClick != null) button.onClick.Add(new EventDelegate(onClick));
            return button;
        }

        /// <summary>
        /// index is a parameter, so each call's lambda captures its own value.
        /// </summary>
        static UILabel Pack(GameObject parent, int index, UIInAppPurchase shop) =>
            Label(Button(parent, "Pack" + index, () => shop.Buy(index)).gameObject, "Label");

        static (UISprite, UILabel) Toggle(GameObject parent, string name, EventDelegate.Callback onClick)
        {
            // Returns the button's own UISprite plus a new Label child; Button has already wired
            // the handler.
            var button = Button(parent, name, onClick);
            return (button.GetComponent<UISprite>(), Label(button.gameObject, "Label"));
        }
    }
}
