// GameScene's package window (NewUIPackage on the core's `UI Root/Package`: the tab bar, the tool tab with the
// hotbar and the grid, the crafting tab), the HUD's package button and durability bars, the oven window
// (NewUIConverter) and the chest window (NewUIChest). Item icons are named "item{id}" (no art came with the
// project). The prefabs the windows instantiate wait under the inactive `Prefabs`.
using UnityEngine;

namespace Host.Scenes
{
    public partial class GameScene
    {
        /// <summary>
        /// Backing field for Prefabs, made on first use.
        /// </summary>
        GameObject prefabs;

        /// <summary>
        /// Made once and left inactive, so anything parented under it is inactive in the hierarchy
        /// and does not run. Instantiated copies take each template's own active flag, which Child
        /// leaves on by default.
        /// </summary>
        GameObject Prefabs
        {
            get
            {
                if (prefabs == null)
                {
                    prefabs = new GameObject("Prefabs");
                    prefabs.SetActive(false);
                }
                return prefabs;
            }
        }

        [GameScenePart]
        void BuildPackage()
        {
            // Throws if no object named Managers carrying a UIItemIconFactory exists. The
            // factory's own array is written in place from index 1, so index 0 keeps its name; for
            // example, index 3 becomes "item3".
            var icons = GameObject.Find("Managers").GetComponent<UIItemIconFactory>().spriteNames;
            for (int i = 1; i < icons.Length; i++) icons[i] = "item" + i;

            // uiPackage and its uiTabMount come from BuildUI, which must already have run.
            var package = controller.uiPackage;
            var go = package.gameObject;
            package.uiPanelPackage = go.AddComponent<UIPanel>();
            package.background = go.AddComponent<UISprite>();
            package.backgroundSpriteNames = new[] { "package", "package_tool", "package_crafting", "package_mount" };
            package.buttonMask = Child(go, "ButtonMask", false);
            package.Bts = new GameObject[0];
            // Tap makes a child with a sprite and a button whose click calls the given method.
            Tap(go, "Close", package.HideUIPackage);

            // Tab 1 the tool tab (Show), 2 crafting (ShowCrafting), 3 mount (ShowMount); the project names no tab 0.
            var tool = BuildToolTab(package);
            package.uiTabCrafting = BuildCraftingTab(go);
            // The tab bar's objects are the tab buttons.
            var bar = Child(go, "Tabs");
            var holder = bar.AddComponent<NewUITabHolder>();
            package.uiTabHolder = holder;
            // tabs and tabButtons are parallel: entry i of each belongs to the same tab, so both
            // keep the null at index 0 to stay aligned.
            holder.tabs = new NewUITabBase[] { null, tool, package.uiTabCrafting, package.uiTabMount };
            holder.tabButtons = new[] { null, TabButton(bar, "Tool"), TabButton(bar, "Crafting"), TabButton(bar, "Mount") };
            package.uiTabMount.gameObject.SetActive(false);
        }

        /// <summary>
        /// The HUD's package button, and a durability bar and selection mark on each hotbar slot. Hiding the HUD hides the drop
        /// gauge over the hotbar, and a hotbar slot chosen in the package shows the bare hand or not: the play
        /// part makes both (this part is named to run after it); without it, they are made here.
        /// </summary>
        [GameScenePart]
        void BuildPlayingPackageButton()
        {
            // The HUD's buttons and six itemEntrys come from BuildPlaying.
            var hud = controller.uiPlaying;
            // The Package button goes under the HUD's Buttons, beside Shoot and Gain, and opens
            // the package window.
            hud.btPackage = Tap(hud.buttons, "Package", hud.ShowUIPackage);
            hud.imgPackage = hud.btPackage.GetComponent<UISprite>();
            foreach (var entry in hud.itemEntrys)
            {
                // BuildPlaying gives these slots only an icon and a count, so the hidden
                // durability bar and selection mark are added here.
                entry.durabilityBar = DurabilityBar(entry.gameObject);
                entry.ojSelected = Child(entry.gameObject, "Selected", false);
            }
            // Only filled when still null, so one made earlier is kept.
            if (hud.dropPercentageMask == null) hud.dropPercentageMask = Sprite(hud.shortPackage, "DropPercentage");
            // The hand object hangs from the camera object when no earlier part has set it.
            if (player.handHolder_hh.ojHand == null) player.handHolder_hh.ojHand = Child(cameraObject, "Hand");
        }

        NewUITabTool BuildToolTab(NewUIPackage package)
        {
            // The tab starts hidden, and the controller reaches it as newUITabItems.
            var go = Child(package.gameObject, "Tool", false);
            var tool = go.AddComponent<NewUITabTool>();
            controller.newUITabItems = tool;
            tool.uiPackage = package;
            tool.uiPanel = go.AddComponent<UIPanel>();
            tool.buttonMask = Child(go, "ButtonMask", false);
            tool.firstItemPos = Child(go, "FirstPos").transform;
            // The grid steps 80 along both x and y, where the crafting and oven lists step only
            // along y.
            tool.itemPosOffset = new Vector2(80f, -80f);
            var items = Child(go, "Items");
            tool.itemScrollView = items.AddComponent<UIScrollView>();
            tool.scrollViewPanel = items.AddComponent<UIPanel>();
            // The grid's item template lives under the inactive Prefabs, and its icon gets a
            // select event.
            tool.prefabItem = ItemEntry(Prefabs, "Item", true).gameObject;
            tool.prefabItem.GetComponent<NewUIItemPackageEntry>().imgBt.gameObject.AddComponent<UIPackageItemSelectEvent>();
            var shortItems = Child(go, "Short");
            // Six hotbar slots, matching the HUD's six entries.
            tool.shortPackageItems = new NewUIItemPackageEntry[6];
            for (int i = 0; i < 6; i++)
            {
                tool.shortPackageItems[i] = ItemEntry(shortItems, "Item" + i, true);
                // Each hotbar slot's select event is pointed back at this tab.
                tool.shortPackageItems[i].imgBt.gameObject.AddComponent<UIPackageItemSelectEvent>().uiTabtool = tool;
            }
            // The Expand button sits inside the scrolling Items area and calls ExpandInventory.
            tool.ojAddItemPackage = Tap(items, "Expand", tool.ExpandInventory).gameObject;
            tool.itemDescription = Label(go, "Description");
            // The three attribute arrays are parallel: row i's Title, Back and Fore sprites sit at
            // index i in each.
            tool.itemAttributeTitleArray = new UISprite[3];
            tool.itemAttributeArrayBack = new UISprite[3];
            tool.itemAttributeArrayFore = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                var attribute = Child(go, "Attribute" + i);
                tool.itemAttributeTitleArray[i] = Sprite(attribute, "Title");
                tool.itemAttributeArrayBack[i] = Sprite(attribute, "Back");
                tool.itemAttributeArrayFore[i] = Sprite(attribute, "Fore");
            }
            tool.attributeNames = new[] { "attack", "defense", "speed", "durability" };
            return tool;
        }

        NewUITabCrafting BuildCraftingTab(GameObject package)
        {
            // The crafting tab starts hidden, like the tool tab.
            var go = Child(package, "Crafting", false);
            var crafting = go.AddComponent<NewUITabCrafting>();
            crafting.uiPanel = go.AddComponent<UIPanel>();
            crafting.ojCraftList = Child(go, "List");
            crafting.firstItemPos = Child(go, "FirstPos").transform;
            crafting.itemPosOffset = new Vector2(0f, -80f);
            // Each call makes a separate CraftEntry template, so the crafting tab and the oven do
            // not share one.
            crafting.prefabCraftEntry = CraftEntryPrefab();
            // The result and material slots are not tappable, so they get no UIEventListener.
            crafting.resultEntry = ItemEntry(go, "Result", false);
            crafting.materialEntrys = new NewUIItemPackageEntry[3];
            for (int i = 0; i < 3; i++) crafting.materialEntrys[i] = ItemEntry(go, "Material" + i, false);
            // The Craft button's sprite is kept so the tab can change its look.
            crafting.imgCrafting = Tap(go, "Craft", crafting.Craft).GetComponent<UISprite>();
            crafting.imgCraftingTitle = Sprite(go, "Title");
            return crafting;
        }

        [GameScenePart]
        void BuildConverterWindow()
        {
            // The oven window starts hidden under UI Root and is registered as
            // controller.uiConverter.
            var go = Child(uiRoot, "Converter", false);
            var converter = go.AddComponent<NewUIConverter>();
            controller.uiConverter = converter;
            converter.ojCraftList = Child(go, "List");
            converter.firstItemPos = Child(go, "FirstPos").transform;
            converter.itemPosOffset = new Vector2(0f, -80f);
            converter.prefabCraftEntry = CraftEntryPrefab();
            Tap(go, "Add", converter.AddMaterial);
            var queue = Child(go, "Queue");
            // The queue slot count is taken from ItemTimedConverter.QUEUE_SIZE, so the window
            // always shows as many slots as the converter's queue holds.
            converter.uiQueueEntrys = new NewUIItemPackageEntry[ItemTimedConverter.QUEUE_SIZE];
            for (int i = 0; i < converter.uiQueueEntrys.Length; i++) converter.uiQueueEntrys[i] = ItemEntry(queue, "Item" + i, true);
            converter.imgFuelButton = Tap(go, "Fuel", converter.ShowDialogFuel).GetComponent<UISprite>();
            converter.txtFuel = Label(converter.imgFuelButton.gameObject, "Left");
            // The fuel dialog starts hidden and has four tappable fuel slots and a Close button of
            // its own.
            converter.ojDialogFuelList = Child(go, "FuelDialog", false);
            converter.fuelEntrys = new NewUIItemPackageEntry[4];
            for (int i = 0; i < converter.fuelEntrys.Length; i++) converter.fuelEntrys[i] = ItemEntry(converter.ojDialogFuelList, "Fuel" + i, true);
            Tap(converter.ojDialogFuelList, "Close", converter.HideDialogFuel);
            Tap(go, "Close", converter.Close);
        }

        [GameScenePart]
        void BuildChestWindow()
        {
            var go = Child(uiRoot, "Chest", false);
            var chest = go.AddComponent<NewUIChest>();
            controller.uiChest = chest;
            chest.buttonMask = Child(go, "ButtonMask", false);
            // The chest side gets CHEST_CAPACITY slots.
            chest.uiChestPackage = ChestSide(go, "ChestItems", chest, ChestPackageController.CHEST_CAPACITY);
            // The player side leaves out the hotbar: with a capacity of 30 and 6 hotbar slots, it
            // would get 24.
            chest.uiChestPlayerPackage = ChestSide(go, "PackageItems", chest, ItemPackage.MAX_CAPACITY - ItemPackage.SHORT_PACKAGE_COUNT);
            Tap(go, "Close", chest.Close);
        }

        static NewUIChestPackage ChestSide(GameObject parent, string name, NewUIChest chest, int count)
        {
            // Slots are named Item0 to Item{count-1}; a count of 0 gives an empty array.
            var go = Child(parent, name);
            var side = go.AddComponent<NewUIChestPackage>();
            side.uiChest = chest;
            side.itemEntrys = new NewUIItemPackageEntry[count];
            for (int i = 0; i < count; i++) side.itemEntrys[i] = ItemEntry(go, "Item" + i, true);
            return side;
        }

        /// <summary>
        /// An item slot: its icon `Icon` (tapped through UIEventListener where the window listens), count `Num`,
        /// durability bar and selection mark.
        /// </summary>
        static NewUIItemPackageEntry ItemEntry(GameObject parent, string name, bool tappable)
        {
            var go = Child(parent, name);
            var entry = go.AddComponent<NewUIItemPackageEntry>();
            entry.imgBt = Sprite(go, "Icon");
            // Only tappable slots get a listener on their icon.
            if (tappable) entry.imgBt.gameObject.AddComponent<UIEventListener>();
            entry.txtNum = Label(go, "Num");
            entry.durabilityBar = DurabilityBar(go);
            // The durability bar and the selection mark both start hidden.
            entry.ojSelected = Child(go, "Selected", false);
            return entry;
        }

        static UIDurabilityBar DurabilityBar(GameObject parent)
        {
            // The bar starts hidden, and its Fore sprite is the part that shows the level.
            var go = Child(parent, "Durability", false);
            var bar = go.AddComponent<UIDurabilityBar>();
            bar.imgFore = Sprite(go, "Fore");
            return bar;
        }

        /// <summary>A recipe of a crafting or oven list, tapped through UIEventListener.</summary>
        GameObject CraftEntryPrefab()
        {
            // Each template is made under the inactive Prefabs, with the listener on the entry's
            // root rather than on its icon.
            var go = Child(Prefabs, "CraftEntry");
            go.AddComponent<UIEventListener>();
            var entry = go.AddComponent<NewUIItemCraftEntry>();
            entry.imgBt = Sprite(go, "Icon");
            entry.txtNum = Label(go, "Num");
            // The lock mark starts hidden.
            entry.ojLock = Child(go, "Lock", false);
            return go;
        }

        static GameObject TabButton(GameObject bar, string name)
        {
            // A tab button has a sprite and a listener but no UIButton.
            var go = Child(bar, name);
            go.AddComponent<UISprite>();
            go.AddComponent<UIEventListener>();
            return go;
        }
    }
}
