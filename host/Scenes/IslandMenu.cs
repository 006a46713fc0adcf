// The island game's main menu scene, IslandMenu: CMainMenu on MAINMENU with its panels, save slots and settings,
// each button wired to the handlers it calls in the game. New and loaded games go to Island through IslandLoading.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The menu scene is built in code with Unity UI, unlike GameScene's NGUI objects.
    /// </summary>
    public class IslandMenu : ISceneBuilder
    {
        public string Name => "IslandMenu";

        public void Build()
        {
            var root = new GameObject("MAINMENU");
            var menu = root.AddComponent<CMainMenu>();
            // New and loaded games both open Island, passing through IslandLoading.
            menu.gameSceneNew = "Island";
            menu.gameSceneLoad = "Island";
            menu.gameSceneLoading = "IslandLoading";

            menu.purchaser = root.AddComponent<Purchaser>();
            // The pets container starts with no default contents and a fresh, empty update event.
            menu.purchaser.petsContainer = Child(root, "Pets").AddComponent<BITemContainer>();
            menu.purchaser.petsContainer.DefaultContentIDs = new BIITemShort[0];
            menu.purchaser.petsContainer.eventContentUpdated = new UnityEvent();
            menu.BGMPerfable = Child(root, "BGM");

            // Main panel.
            var main = menu.menuplane = Child(root, "Menu");
            // The Settings panel starts hidden; it is made first so the Settings button's lambda
            // can show it.
            var settings = Panel(root, "Settings");
            Button(main, "NewGame", menu.LoadGamePlane);
            Button(main, "LoadGame", menu.ShowLoadHistoryPlane);
            // Handlers run in the order given: LoadSettings, then showing the panel.
            Button(main, "Settings", menu.LoadSettings, () => settings.SetActive(true));
            Button(main, "Sandbox", menu.Shahemoshi);
            Button(main, "Quit", menu.CloseApp);
            menu.rateBUtton = Button(main, "Rate", menu.RateApp);
            menu.vkButton = Button(main, "VK", menu.OpenVK);
            menu.warningLowDevice = Child(main, "WarningLowDevice");

            // Settings: volume 0-100, graphics 0-5, edge detection.
            menu.sliderVolume = Slider(settings, "Volume", 100);
            // The slider runs 0 to 5 in whole steps.
            menu.sliderGraphics = Slider(settings, "Graphics", 5);
            menu.toonFilter = Child(settings, "EdgeDetection").AddComponent<Toggle>();
            // Apply calls SettingsChanged, then hides the panel.
            Button(settings, "Apply", menu.SettingsChanged, () => settings.SetActive(false));

            // Slots for a new game, with delete buttons; slots to load.
            var choose = menu.ChooseHistoryPlane = Panel(root, "ChooseHistory");
            var load = menu.loadHistoryPlane = Panel(root, "LoadHistory");
            // Slots are numbered 1 to 3 and stored at index i - 1, so Slot2 fills index 1 and
            // calls ChooseHistory(2).
            menu.historyname = new GameObject[3];
            menu.historyname2 = new GameObject[3];
            menu.touxiang = new GameObject[3];
            for (int i = 1; i <= 3; i++)
            {
                // A copy per pass, so each slot's lambdas keep their own number.
                int slot = i;
                var newSlot = Button(choose, "Slot" + i, () => menu.ChooseHistory(slot));
                menu.historyname[i - 1] = Label(newSlot, "Name");
                menu.touxiang[i - 1] = Child(newSlot, "Face");
                Button(choose, "Delete" + i, () => menu.Turntodelte(slot));
                var loadSlot = Button(load, "Slot" + i, () => menu.ChooseHistory(slot));
                menu.historyname2[i - 1] = Label(loadSlot, "Name");
            }
            Button(choose, "Back", menu.ShowMenu);
            // Back on the load panel hides it, then calls ShowMenu.
            Button(load, "Back", () => load.SetActive(false), menu.ShowMenu);

            // Character choice for a new game, and the confirmations.
            menu.chooseMan = Panel(root, "ChooseMan");
            // The two Man buttons call ChooseChar with 0 or 1.
            var skins = menu.chooseMan.AddComponent<WyChangemeshrender>();
            for (int i = 0; i < 2; i++)
            {
                int man = i;
                Button(menu.chooseMan, "Man" + i, () => skins.ChooseChar(man));
            }
            // Start begins a new game by calling StartNew(false).
            Button(menu.chooseMan, "Start", () => menu.StartNew(false));
            menu.areUSureButton = Panel(root, "AreYouSure");
            Button(menu.areUSureButton, "Yes", menu.TrunToChangeManAndDeleteHistory);
            Button(menu.areUSureButton, "No", menu.ShowMenu);
            var delete = menu.Areyoudeletehistoryplane = Panel(root, "DeleteHistory");
            // Yes runs three handlers in order: DeleteHistory, the delegate historynametext held
            // when Build ran, then hiding the panel.
            Button(delete, "Yes", menu.DeleteHistory, menu.historynametext, () => delete.SetActive(false));
            Button(delete, "No", () => delete.SetActive(false));
        }

        /// <summary>
        /// New objects start active.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// A panel is a child that starts hidden.
        /// </summary>
        static GameObject Panel(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The Button gets no Image, and the listeners are added in the order given.
        /// </summary>
        static GameObject Button(GameObject parent, string name, params UnityAction[] handlers)
        {
            var go = Child(parent, name);
            var button = go.AddComponent<Button>();
            foreach (var h in handlers) button.onClick.AddListener(h);
            return go;
        }

        static GameObject Label(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<Text>();
            return go;
        }

        /// <summary>
        /// The minimum stays at the default 0, and whole numbers make, for example, the volume
        /// slider take only 0 to 100.
        /// </summary>
        static Slider Slider(GameObject parent, string name, float max)
        {
            var slider = Child(parent, name).AddComponent<Slider>();
            slider.wholeNumbers = true;
            slider.maxValue = max;
            return slider;
        }
    }
}
