// The island level's items: the catalogue (BIItemCollection from Resources/Items.json) and the item prefabs it names,
// the player's containers (backpack, quickbar, tool slot, quest items, recipes, rewards) and CPlayerInventory, the
// inventory screens (grids with filters, drag and drop, item info, splitter, use/drop/destroy, chest and take all),
// the HUD quickbar, pick, eat and inventory buttons, the chest buttons that world taps reach, trees on the grass
// cells, and a camp (a monument the world places) with items lying about, a bush, a tree, a rock, a chest and a
// camera zone.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Hosting;
using UnityEngine.UI;

namespace Host.Scenes
{
    public partial class Island
    {
        // Item ids of Resources/Items.json.
        const int Wood = 10, Stone = 11, Berries = 12, Water = 13, Bandage = 14, Axe = 20, Torch = 21, AxeRecipe = 30, Note = 40;

        static partial void AddItems(Parts p)
        {
            var gm = p.manager;
            ItemPrefabs();

            // The catalogue and the player's containers wake right after the manager, before what uses them.
            var collection = gm.objectsCollection = Child(p.gameManagerObject, "OBJECTS_COLLECTION").AddComponent<BIItemCollection>();
            collection.loadFromJsonFile = true;
            collection.gameDataFileName = "Items";

            var containers = Child(p.gameManagerObject, "Inventory");
            var quest = Container(containers, "Quest", 10);
            var backpack = Container(containers, "Backpack", 20, (Berries, 3), (Water, 2), (Bandage, 1), (Wood, 5), (Wood, 12), (Stone, 4), (AxeRecipe, 1));
            var quickbar = Container(containers, "Quickbar", 5, (Axe, 1), (Torch, 1));
            var tool = Container(containers, "Tool", 1);
            var recipes = Container(containers, "Recipes", 10);
            var reward = Container(containers, "Reward", 4);
            // What the chest screen shows until a chest is opened: nothing.
            var storage = Container(containers, "Storage", 6);
            backpack.questItemsContainer = quickbar.questItemsContainer = quest;

            var inventory = gm.playerInventory = p.player.AddComponent<CPlayerInventory>();
            inventory.collection = collection;
            inventory.inventoryBackpack = backpack;
            inventory.inventoryQuickbar = quickbar;
            inventory.inventoryQuickbarTool = tool;
            inventory.inventoryQuest = quest;
            inventory.inventoryRecepies = recipes;
            inventory.inventoryReward = reward;
            inventory.RHand = Child(p.playerInteraction.graphicModel, "RHand");

            // Placement, building and the map are their own parts; the inventory shows and hides their panels.
            inventory.uiPlacement = Panel(p.hud, "Placement");
            inventory.uiBuilding = Child(inventory.uiPlacement, "Building");
            inventory.uiPlacing = Child(inventory.uiPlacement, "Placing");
            inventory.uiMap = Panel(p.hud, "Map");
            inventory.uiQuests = Panel(p.hud, "Quests");
            inventory.uiQuestRewards = Panel(p.hud, "QuestRewards");
            inventory.buildingMarkerObject = new GameObject("BuildMarker");
            var marker = inventory.buildingMarkerObject.AddComponent<CDraggableBuildMarker>();
            marker.contentTransform = Child(inventory.buildingMarkerObject, "Content").transform;
            inventory.uiJoystick = Child(p.hud, "Joystick");
            inventory.uiJoystick2 = Child(p.hud, "JoystickView");

            Screens(p, inventory, storage);
            Hud(p, inventory);
            ChestButtons(p);
            World(p, collection);
        }

        /// <summary>The item prefabs the catalogue names: a pickup for each item, and what the player holds.</summary>
        static void ItemPrefabs()
        {
            foreach (var (id, name) in new[] { (Wood, "Wood"), (Stone, "Stone"), (Berries, "Berries"), (Water, "Water"), (Bandage, "Bandage"),
                (Axe, "Axe"), (Torch, "Torch"), (AxeRecipe, "Recipe"), (Note, "Note"), (15, "Fish"), (41, "ChristmasTree") })
                Resources.Register("Items/" + name, Engine.MakeAsset(Pickup(name, id)));
            Resources.Register("Items/AxeInHands", Prefab("AxeInHands"));
            var torch = Prefab("TorchInHands");
            // Burns one durability a second while held.
            torch.AddComponent<CItemTorch>().tickrate = 1f;
            Resources.Register("Items/TorchInHands", torch);
        }

        /// <summary>An item lying in the world: taken by a tap, the pick button or the PickItems button.</summary>
        static GameObject Pickup(string name, int id)
        {
            var go = new GameObject(name);
            go.tag = "PickableItem";
            go.layer = LayerMask.NameToLayer("PickableItems");
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.25f, 0);
            box.size = new Vector3(0.5f, 0.5f, 0.5f);
            var pickable = go.AddComponent<CPickableItem>();
            pickable.itemId = id;
            pickable.graphicObject = Child(go, "Model");
            return go;
        }

        static BITemContainer Container(GameObject parent, string name, int slots, params (int id, int count)[] content)
        {
            var container = Child(parent, name).AddComponent<BITemContainer>();
            container.nameContainer = name;
            container.DefaultContentIDs = new BIITemShort[slots];
            for (int i = 0; i < slots; i++)
                container.DefaultContentIDs[i] = i < content.Length ? new BIITemShort { id = content[i].id, count = content[i].count } : new BIITemShort();
            container.eventContentUpdated = new UnityEngine.Events.UnityEvent();
            return container;
        }

        /// <summary>
        /// A grid of cells showing a container. A cell is tapped to select it, dragged onto another cell to move, merge or
        /// swap items; the drag cell carries the item meanwhile.
        /// </summary>
        static BIUIItemContainer Grid(GameObject parent, string name, BITemContainer container, BIUICell cell, BIUIDrag drag, GameObject player)
        {
            var grid = Child(parent, name).AddComponent<BIUIItemContainer>();
            grid.itemContainer = container;
            grid.cellPrefab = cell;
            grid.viewportContent = Child(grid.gameObject, "Cells").transform;
            grid.dragCell = drag;
            grid.SelectionReportObjects = new[] { player };
            grid.itemTypeFilter = EBIItemType.Any;
            if (container != null) container.uiContainer = grid;
            return grid;
        }

        static BIUICell CellPrefab()
        {
            var go = Prefab("Cell");
            var cell = go.AddComponent<BIUICell>();
            cell.selectionImage = Child(go, "Selection").AddComponent<Image>();
            cell.contentsImage = Child(go, "Contents").AddComponent<Image>();
            cell.counterText = Label(go, "Count").GetComponent<Text>();
            cell.normalColor = Color.white;
            cell.highlightColor = Color.green;
            cell.selectionOnSprite = new Sprite { name = "SelectionOn" };
            cell.selectionOffSprite = new Sprite { name = "SelectionOff" };
            var trigger = go.AddComponent<EventTrigger>();
            foreach (var (id, method) in new[] { (EventTriggerType.PointerClick, "Select"), (EventTriggerType.BeginDrag, "BeginDrag"),
                (EventTriggerType.Drop, "Drop"), (EventTriggerType.EndDrag, "EndDrag") })
                trigger.triggers.Add(new EventTrigger.Entry { eventID = id, target = cell, method = method });
            return cell;
        }

        /// <summary>The inventory screens: backpack (or quest items) with filters and actions, the open chest, the splitter.</summary>
        static void Screens(Parts p, CPlayerInventory inventory, BITemContainer storage)
        {
            var cell = CellPrefab();
            var drag = Child(p.canvas, "Drag").AddComponent<BIUIDrag>();
            drag.dragImage = Child(drag.gameObject, "Image").AddComponent<Image>();
            drag.dragImage.gameObject.AddComponent<RectTransform>();

            var screens = inventory.uiInventoryCraft = Panel(p.canvas, "Inventory");
            inventory.uiInventoryUIObject = Child(screens, "Frame");
            inventory.uiCraft = Panel(screens, "Craft");

            // Backpack: its grid, filters, the quest-items tab and what can be done with the selection; the item info is in the
            // frame, shown beside a chest too.
            var backpackScreen = inventory.uiInventory = Panel(screens, "Backpack");
            var info = Child(inventory.uiInventoryUIObject, "Info").AddComponent<BISimpleSelectionInfo>();
            info.itemType = ESelectionInfoType.item;
            info.typeText = Label(info.gameObject, "Type").GetComponent<Text>();
            info.infoText = Label(info.gameObject, "Text").GetComponent<Text>();
            // The backpack's grid is in the frame that the backpack and chest screens both show, so items go between it and
            // a chest's grid.
            var backpack = inventory.biUIInventoryBackpack = inventory.uiBackpack = Grid(inventory.uiInventoryUIObject, "Backpack", inventory.inventoryBackpack, cell, drag, p.player);
            backpack.SelectionInfoObject = info.gameObject;
            var filters = Child(backpackScreen, "Filters");
            Button(filters, "All", backpack.SetFilterAny);
            Button(filters, "Food", backpack.SetFilterFood);
            Button(filters, "Resources", backpack.SetFilterResource);
            Button(filters, "Weapons", backpack.SetFilterWeapons);
            Button(backpackScreen, "BackpackItems", inventory.ShowBackpackItems);
            Button(backpackScreen, "QuestItems", inventory.ShowQuestItems);
            var use = Button(backpackScreen, "Use");
            var useRect = use.AddComponent<RectTransform>();
            use.GetComponent<Button>().onClick.AddListener(() => inventory.UseItemInBackpack(useRect));
            Button(backpackScreen, "Drop", inventory.DropItemFromBackpack);
            Button(backpackScreen, "Destroy", inventory.DestroyItemFromBackpack);
            inventory.splitterUIButton = Button(backpackScreen, "Split", inventory.ShowSplitter);
            Button(screens, "Close", inventory.OpenInventoryCraft);

            // The open chest: its grid (given the chest's container when it opens) and take all.
            var chestScreen = inventory.uiInventoryContainer = Panel(screens, "Chest");
            var chest = inventory.biUIInventoryContainer = Grid(chestScreen, "Grid", storage, cell, drag, p.player);
            chest.SelectionInfoObject = info.gameObject;
            Button(chestScreen, "TakeAll", inventory.TakeAllFromContainer);
            backpack.containersForDeselection = new[] { chest };
            chest.containersForDeselection = new[] { backpack };

            // Splits the selected stack: the slider starts at half, Accept puts that many in a slot of their own.
            var splitter = inventory.splitter = Panel(screens, "Splitter").AddComponent<BUISplitter>();
            splitter.itemNameText = Label(splitter.gameObject, "Name").GetComponent<Text>();
            splitter.valueAvailableText = Label(splitter.gameObject, "Available").GetComponent<Text>();
            splitter.valueDropText = Label(splitter.gameObject, "Split").GetComponent<Text>();
            splitter.slider = Child(splitter.gameObject, "Slider").AddComponent<Slider>();
            splitter.slider.onValueChanged.AddListener(_ => splitter.SliderValueChanged());
            Button(splitter.gameObject, "Accept", splitter.Accept);
            Button(splitter.gameObject, "Cancel", inventory.HideSplitter);
        }

        /// <summary>The HUD: the quickbar (the selected item is in the player's hands), inventory, pick and eat buttons.</summary>
        static void Hud(Parts p, CPlayerInventory inventory)
        {
            var hud = p.hud;
            var quickbar = inventory.uiQuickbar = Grid(hud, "Quickbar", inventory.inventoryQuickbar, inventory.biUIInventoryBackpack.cellPrefab,
                inventory.biUIInventoryBackpack.dragCell, p.player);
            Grid(hud, "Tool", inventory.inventoryQuickbarTool, quickbar.cellPrefab, quickbar.dragCell, p.player);
            inventory.biUIInventoryBackpack.containersForDeselection = inventory.biUIInventoryBackpack.containersForDeselection.Append(quickbar).ToArray();
            quickbar.containersForDeselection = new[] { inventory.biUIInventoryBackpack };

            Button(hud, "OpenInventory", inventory.OpenInventoryCraft);
            // Shown while something to pick up, click or open is within reach.
            inventory.uiPickButton = Button(hud, "Pick", p.playerInteraction.PlayerCollectItems);
            inventory.uiPickButton.SetActive(false);
            var eat = p.manager.uiButtonEat = Button(hud, "Eat");
            var eatRect = eat.AddComponent<RectTransform>();
            eat.GetComponent<Button>().onClick.AddListener(() => inventory.UseItemInQuickslot(eatRect));
            eat.SetActive(false);
            inventory.uiWalkButton = hud.transform.Find("Walk")?.gameObject ?? Child(hud, "Walk");
            inventory.buttonContainerObject = Panel(hud, "ContainerButton");
            inventory.buttonContainerText = Label(inventory.buttonContainerObject, "Text").GetComponent<Text>();
        }

        /// <summary>The buttons shown over a chest in reach: open it, or pick its lock. A tap on them reaches the player.</summary>
        static void ChestButtons(Parts p)
        {
            var gm = p.manager;
            gm.openLockReporterButton = ClickReporter("OpenChestButton", "openChest");
            gm.pickLockReporterButton = ClickReporter("PickLockButton", "picklockChest");
        }

        static CClickReporter ClickReporter(string name, string report)
        {
            var go = new GameObject(name);
            go.layer = LayerMask.NameToLayer("Clickable");
            go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
            var reporter = go.AddComponent<CClickReporter>();
            reporter.name = report;
            go.SetActive(false);
            return reporter;
        }

        /// <summary>Trees on grass cells, and the camp that the world places as a monument.</summary>
        static void World(Parts p, BIItemCollection collection)
        {
            var tree = Gatherable(Prefab("Tree"), collection, Wood, 3, 10f);
            tree.cellSpawnType = 0.5f;
            tree.spawnChance = 100;
            p.mapObjectsPlacer.gatherableObjects.Add(tree);

            var camp = Prefab("Camp");
            var campBase = camp.AddComponent<CWorldObjectBase>();
            campBase.surfaceBlockX = 4;
            campBase.surfaceBlockY = 4;
            campBase.surfaceBlock = true;
            At(Pickup("Wood", Wood), camp, 2, 2);
            At(Pickup("Wood", Wood), camp, 2.5f, 1.5f);
            At(Pickup("Note", Note), camp, 1.5f, 2.5f);
            // On the island to the south, the Christmas tree that quest 5 asks for.
            if (p.separateIsland) At(Pickup("ChristmasTree", 41), camp, 3, 3);
            // Part of the monument: taken, they are only hidden, so the monument's save keeps that and each object's own place.
            foreach (var item in camp.GetComponentsInChildren<CPickableItem>(true)) item.isWorldItem = true;

            // One tap gathers the bush: two berries fall beside it.
            var bush = At(new GameObject("Bush"), camp, 5, 2);
            bush.layer = LayerMask.NameToLayer("Clickable");
            bush.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            var gatherBush = bush.AddComponent<CGatherableObjectSimple>();
            gatherBush.parameters.health = 1;
            gatherBush.objectForSpawn = Resources.Load<GameObject>("Items/Berries");
            gatherBush.spawnCount = 2;
            gatherBush.graphicNormal = Child(bush, "Berries");
            gatherBush.graphicGathered = Child(bush, "Leaves");
            gatherBush.objectForShake = bush;

            // A tree gives wood for every 10 damage, 3 times, then regrows after 3 s; a rock gives its loot only when broken.
            At(Gatherable(new GameObject("Tree"), collection, Wood, 3, 10f).gameObject, camp, 6, 6).GetComponent<CGatherableObject>().regrowTimer = 3f;
            var rock = Gatherable(At(new GameObject("Rock"), camp, 2, 6), collection, Stone, 1, 20f);
            rock.spawnResourceOnlyAfterFullDeath = true;
            rock.canRegrow = false;
            rock.lootTable.Add(new CGatherableObjectLoot { id = Stone, count = 2, chance = 100 });

            // A chest with some supplies, noticed when the player's watch zone reaches it.
            var chestObject = At(new GameObject("Chest"), camp, 7.5f, 4);
            chestObject.layer = LayerMask.NameToLayer("InteractiveContainers");
            var reach = chestObject.AddComponent<BoxCollider>();
            reach.isTrigger = true;
            reach.center = new Vector3(0, 0.5f, 0);
            reach.size = new Vector3(2, 1, 2);
            var chest = chestObject.AddComponent<CChestContainer>();
            var content = chestObject.AddComponent<BITemContainer>();
            content.nameContainer = "Case";
            content.eventContentUpdated = new UnityEngine.Events.UnityEvent();
            var stored = new[] { new BIITemShort { id = Stone, count = 4 }, new BIITemShort { id = Water, count = 1 }, new BIITemShort { id = Wood, count = 3 } };
            content.DefaultContentIDs = Enumerable.Range(0, 6).Select(i => i < stored.Length ? new BIITemShort { id = stored[i].id, count = stored[i].count } : new BIITemShort()).ToArray();
            // What the chest keeps of its contents between enables: reloaded when it wakes.
            chest.parameters.ItemsContentById = content.DefaultContentIDs.Select(s => new BIITemShort { id = s.id, count = s.count }).ToArray();
            chest.shiftButtonsPos = new Vector3(0, 2, 0);

            // The camera rises over the camp's far side.
            var zone = At(new GameObject("HighView"), camp, 4, 7.5f);
            var zoneBox = zone.AddComponent<BoxCollider>();
            zoneBox.isTrigger = true;
            zoneBox.size = new Vector3(8, 2, 1);
            zone.AddComponent<CPlayerCameraLevelZone>();

            var monument = new CWorldGameObject { prefab = camp, monumentsMaxCount = 1 };
            p.world.monuments = (p.world.monuments ?? new CWorldGameObject[0]).Append(monument).ToArray();
        }

        static CGatherableObject Gatherable(GameObject go, BIItemCollection collection, int resourceId, float health, float chunkHealth)
        {
            go.layer = LayerMask.NameToLayer("Gatherable");
            go.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            var gatherable = go.AddComponent<CGatherableObject>();
            gatherable.itemsCollection = collection;
            gatherable.resourceId = resourceId;
            gatherable.parameters.health = health;
            gatherable.resourceChunkHealth = chunkHealth;
            gatherable.objectForShake = Child(go, "Model");
            gatherable.objectFullState = Child(gatherable.objectForShake, "Full");
            gatherable.objectHarvestedState = Child(gatherable.objectForShake, "Harvested");
            return gatherable;
        }

        static GameObject At(GameObject go, GameObject parent, float x, float z)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, 0, z);
            return go;
        }
    }
}
