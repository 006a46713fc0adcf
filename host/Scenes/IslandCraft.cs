// The island level's crafting and building, chests and the lockpick game, fire and cooking: the
// buildings the catalogue names (workbench, spike wall) and their marker previews, the recipes the player knows, the
// placement marker with its rotate and place buttons, the placement panel and its Build button, the build camera's
// view, the lockpick game and its panel, and a hideout (a monument the world places) with a locked chest, a barricade,
// a campfire, a furnace and a cooking pot.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.UI;

namespace Host.Scenes
{
    public partial class Island
    {
        // Item ids of Resources/Items.json.
        const int Lockpick = 70, Meat = 71, Steak = 72, MushroomSoup = 73, Mushroom = 74, WorkbenchRecipe = 60, SpikeWallRecipe = 65, LockpickRecipe = 66;

        static partial void AddCraft(Parts p)
        {
            var inventory = p.manager.playerInventory;
            BuildingPrefabs(p);
            foreach (int recipe in new[] { WorkbenchRecipe, SpikeWallRecipe, LockpickRecipe })
            {
                var slot = inventory.inventoryRecepies.DefaultContentIDs.First(s => s.id == 0);
                slot.id = recipe;
                slot.count = 1;
            }
            // Taps on a building (repair) are not caught by the zones around the player, nor by the wall round the
            // island, whose mesh collider is as big as the island to the stand-in's physics.
            p.player.transform.Find("Watch").gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            p.mapObjectsPlacer.borderMeshObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            Craft(p, inventory);
            Placement(p, inventory);
            Locker(p, inventory);
            Hideout(p);
        }

        /// <summary>
        /// The buildings under the Resources paths the catalogue gives, each with the preview the marker shows; the world
        /// knows them as its kinds of buildings, so that placed ones come back with a saved world.
        /// </summary>
        static void BuildingPrefabs(Parts p)
        {
            // A workbench: tech level workbench for the player inside its zone; repaired with wood.
            var workbench = Building("Workbench", new Vector3(2, 1, 1), 100, Wood, 4).gameObject;
            var zone = Child(workbench, "Tech");
            zone.layer = LayerMask.NameToLayer("Ignore Raycast");
            var zoneSphere = zone.AddComponent<SphereCollider>();
            zoneSphere.isTrigger = true;
            zoneSphere.radius = 3f;
            zone.AddComponent<CTechTrigger>().techType = EBIItemTechType.workbench;
            Resources.Register("Buildings/Workbench", workbench);
            Resources.Register("Buildings/WorkbenchMarker", Preview("WorkbenchMarker"));

            // A spike wall: whatever hits it, other than the player, takes 15 back.
            var spikeWall = Building<CBuildableSpikeWall>("SpikeWall", new Vector3(2, 1, 0.5f), 60, Wood, 5);
            spikeWall.damageBack = 15;
            Resources.Register("Buildings/SpikeWall", spikeWall.gameObject);
            Resources.Register("Buildings/SpikeWallMarker", Preview("SpikeWallMarker"));

            p.world.buildingItems = p.world.buildingItems.Append(new CWorldGameObject { prefab = workbench })
                .Append(new CWorldGameObject { prefab = spikeWall.gameObject }).ToArray();
        }

        static CBuildableItem Building(string name, Vector3 size, float health, int repairId, int repairCount) =>
            Building<CBuildableItem>(name, size, health, repairId, repairCount);

        /// <summary>A building: solid on the buildings' layer, coloured by health in builder mode, repaired with its material.</summary>
        static T Building<T>(string name, Vector3 size, float health, int repairId, int repairCount) where T : CBuildableItem
        {
            var go = Prefab(name);
            go.tag = "BuildableItem";
            // The layer the marker is blocked by (11).
            go.layer = LayerMask.NameToLayer("Building");
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, size.y / 2, 0);
            box.size = size;
            var model = Child(go, "Model");
            model.AddComponent<MeshRenderer>().material.color = new Color(0.6f, 0.45f, 0.3f);
            var building = go.AddComponent<T>();
            building.health = health;
            building.grapicObject = model;
            building.objectForShake = model;
            building.health100 = Color.green;
            building.health50 = Color.yellow;
            building.health20 = Color.red;
            building.parameters.ItemsContentById = new[] { new BIITemShort { id = repairId, count = repairCount } };
            return building;
        }

        static GameObject Preview(string name)
        {
            var go = Prefab(name);
            Child(go, "Model").AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>
        /// Crafting, a tab of the inventory screen: the recipes known, those that can be made now lit, the selected one's
        /// ingredients, and the Craft button.
        /// </summary>
        static void Craft(Parts p, CPlayerInventory inventory)
        {
            var like = inventory.biUIInventoryBackpack;
            var grid = Child(inventory.uiCraft, "Grid").AddComponent<BIUIItemContainer>();
            grid.itemContainer = inventory.inventoryRecepies;
            grid.cellPrefab = like.cellPrefab;
            grid.viewportContent = Child(grid.gameObject, "Cells").transform;
            grid.dragCell = like.dragCell;
            grid.isDragAllowed = false;
            grid.CraftHighlighting = true;
            inventory.inventoryRecepies.uiContainer = grid;
            var info = Child(inventory.uiCraft, "Info").AddComponent<BISimpleSelectionInfo>();
            info.itemType = ESelectionInfoType.recipe;
            info.typeText = Label(info.gameObject, "Type").GetComponent<Text>();
            info.infoText = Label(info.gameObject, "Text").GetComponent<Text>();
            grid.SelectionInfoObject = info.gameObject;
            var craft = Button(inventory.uiCraft, "Craft");
            var craftRect = craft.AddComponent<RectTransform>();
            craft.GetComponent<Button>().onClick.AddListener(() => inventory.CraftItem(craftRect));
            Button(inventory.uiInventoryCraft, "CraftTab", inventory.OpenCraft);
        }

        /// <summary>
        /// Building: the Build button opens the placement panel (buildings in the backpack, or recipes to build) and the
        /// marker in front of the player, seen from the build camera; the marker is dragged, turned and placed.
        /// </summary>
        static void Placement(Parts p, CPlayerInventory inventory)
        {
            var gm = p.manager;
            // The build camera starts where the player's camera is and looks down on the player and the marker.
            var buildCamera = gm.playerCameraBuild.gameObject;
            buildCamera.tag = "MainCamera";
            buildCamera.transform.rotation = Quaternion.Euler(56, 0, 0);

            var markerObject = inventory.buildingMarkerObject;
            var marker = markerObject.GetComponent<CDraggableBuildMarker>();
            markerObject.layer = LayerMask.NameToLayer("BuildMarker");
            var area = markerObject.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.center = new Vector3(0, 0.25f, 0);
            area.size = new Vector3(1.8f, 0.5f, 1.8f);
            marker.layer = LayerMask.GetMask("BuildMarker");
            marker.grid = Child(markerObject, "Grid");
            marker.gridRenderer = marker.grid.AddComponent<MeshRenderer>();
            marker.isSnapToGrid = true;
            marker.gridSize = 1f;
            marker.normalColor = new Color(0.3f, 1f, 0.3f);
            marker.blockedColor = new Color(1f, 0.3f, 0.3f);
            MarkerButton(markerObject, "Left", "left", new Vector3(-2, 0.25f, 0));
            MarkerButton(markerObject, "Right", "right", new Vector3(2, 0.25f, 0));
            MarkerButton(markerObject, "Check", "check", new Vector3(0, 0.25f, -2));

            // The placement panel: buildings in the backpack, or the building recipes, with the selected one's info.
            var like = inventory.biUIInventoryBackpack;
            inventory.uiBuildingInventoryBackpackUI = PlacementGrid(inventory.uiBuilding, inventory.inventoryBackpack, like, p.player);
            var recipes = inventory.uiPlacementRecepies = PlacementGrid(inventory.uiPlacing, inventory.inventoryRecepies, like, p.player);
            var info = Child(inventory.uiPlacing, "Info").AddComponent<BISimpleSelectionInfo>();
            info.itemType = ESelectionInfoType.item;
            info.typeText = Label(info.gameObject, "Type").GetComponent<Text>();
            info.infoText = Label(info.gameObject, "Text").GetComponent<Text>();
            recipes.SelectionInfoObject = info.gameObject;
            Button(inventory.uiPlacement, "Buildings", inventory.SwitchToBuildingInPlacementMenu);
            Button(inventory.uiPlacement, "Recipes", inventory.SwitchToPlacingInPlacementMenu);
            Button(inventory.uiPlacement, "Close", inventory.OpenPlacement);
            Button(p.hud, "Build", inventory.OpenPlacement);
        }

        /// <summary>A button on the marker: a tap on it reports its name to the marker.</summary>
        static void MarkerButton(GameObject marker, string name, string report, Vector3 at)
        {
            var go = Child(marker, name);
            go.layer = LayerMask.NameToLayer("Clickable");
            go.transform.localPosition = at;
            go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.5f, 0.8f);
            var reporter = go.AddComponent<CClickReporter>();
            reporter.name = report;
            reporter.reportTo = marker;
        }

        /// <summary>A grid of the buildings a container holds; a selection puts its preview on the marker.</summary>
        static BIUIItemContainer PlacementGrid(GameObject parent, BITemContainer container, BIUIItemContainer like, GameObject player)
        {
            var grid = Child(parent, "Grid").AddComponent<BIUIItemContainer>();
            grid.itemContainer = container;
            grid.cellPrefab = like.cellPrefab;
            grid.viewportContent = Child(grid.gameObject, "Cells").transform;
            grid.dragCell = like.dragCell;
            grid.SelectionReportObjects = new[] { player };
            grid.itemTypeFilter = EBIItemType.Building;
            grid.isDragAllowed = false;
            container.uiContainerAlts = container.uiContainerAlts.Append(grid).ToArray();
            return grid;
        }

        /// <summary>
        /// The lockpick game over a locked chest: four pins, each sent up and caught on its way down; a miss breaks a
        /// pick. Its panel has the moves, the picks left and a help that shows until dismissed.
        /// </summary>
        static void Locker(Parts p, CPlayerInventory inventory)
        {
            var go = new GameObject("LOCKER");
            var locker = inventory.locker = go.AddComponent<CLocker>();
            locker.lickpickItemId = Lockpick;
            locker.cameraAnimator = Child(go, "Camera").AddComponent<Animator>();
            locker.lockerObject = Child(go, "Box");
            locker.lockerClosedPosition = Vector3.zero;
            locker.lockerOpenedPosition = new Vector3(0, -1, 0);
            locker.lockpickObject = Child(go, "Lockpick");
            locker.lockpickAnimator = locker.lockpickObject.AddComponent<Animator>();
            locker.positions = new List<Vector3>();
            locker.sliders = new List<CLockerSlider>();
            for (int i = 0; i < 4; i++)
            {
                locker.positions.Add(new Vector3(i, 0, 0));
                var pin = Child(locker.lockerObject, "Pin" + i);
                pin.transform.localPosition = new Vector3(i, 0, 0);
                var slider = pin.AddComponent<CLockerSlider>();
                slider.sliderObject = Child(pin, "Slider");
                slider.zipObject = Child(pin, "Spring");
                // Up to 1, back down to 0; caught within lockDistance of 0.6.
                slider.slideFrom = Vector3.zero;
                slider.slideTo = new Vector3(0, 1, 0);
                slider.slideToSucessfull = new Vector3(0, 0.6f, 0);
                slider.ZipScaleFrom = Vector3.one;
                slider.ZipScaleTo = new Vector3(1, 0.2f, 1);
                slider.ZipScaleToSucessfull = new Vector3(1, 0.5f, 1);
                locker.sliders.Add(slider);
            }
            go.SetActive(false);

            var panel = inventory.uiLocker = Panel(p.canvas, "Locker");
            locker.lockpicksCounterText = Label(panel, "Picks").GetComponent<Text>();
            Button(panel, "Left", () => locker.MoveLocker(false));
            Button(panel, "Right", () => locker.MoveLocker(true));
            Button(panel, "Up", locker.MoveSliderUp);
            Button(panel, "Try", locker.TryLockButton);
            Button(panel, "Close", inventory.CloseLockPick);
            var help = p.manager.uiLockerHelp = Panel(panel, "Help");
            Label(help, "Text").GetComponent<Text>().text = "Move the pick, send a pin up and catch it on its way down";
            Button(help, "Ok", inventory.LockerHelpNoNeed, () => help.SetActive(false));
        }

        /// <summary>
        /// A hideout the world places: a locked chest with supplies, a barricade, and three fires with wood that burn one
        /// piece every 2 s: a campfire, a furnace that cooks meat into steak and a pot that makes mushroom soup of a mushroom and water.
        /// </summary>
        static void Hideout(Parts p)
        {
            var hideout = Prefab("Hideout");
            var hideoutBase = hideout.AddComponent<CWorldObjectBase>();
            hideoutBase.surfaceBlockX = 4;
            hideoutBase.surfaceBlockY = 4;
            hideoutBase.surfaceBlock = true;

            var chest = Storage<CChestContainer>(hideout, "LockedChest", 2, 2, (Water, 2), (Bandage, 1));
            chest.parameters.armed = true;

            var campfire = Fire<CCampFire>(hideout, "Campfire", 6, 2, (Wood, 5));
            campfire.parameters.intVarible01 = 1;

            var furnace = Fire<CFurnace>(hideout, "Furnace", 2, 6, (Wood, 2), (Meat, 2));
            furnace.cookTime = 2;
            furnace.particlesSmoke = Child(furnace.gameObject, "Smoke").AddComponent<ParticleSystem>();
            furnace.cookPairs = new List<CFurnaceCookPair> { new CFurnaceCookPair { itemFromID = Meat, itemFromCOUNT = 1, itemToID = Steak, itemToCOUNT = 1 } };

            var pot = Fire<CCampFireWithPot>(hideout, "Pot", 6, 6, (Wood, 3), (Mushroom, 1), (Water, 1));
            pot.cookTimer = 0;
            pot.recipeIngridients = new List<CPotRecipe>
            {
                new CPotRecipe
                {
                    recipeIngridients = new List<BIItem> { new BIItem { id = Mushroom, count = 1 }, new BIItem { id = Water, count = 1 } },
                    result = new BIItem { id = MushroomSoup, count = 1 },
                },
            };

            // Only hits of 55 or more break into it.
            var barricade = At(new GameObject("Barricade"), hideout, 4, 7.5f);
            barricade.layer = LayerMask.NameToLayer("Attackable");
            // A blocker that zombies and wolves turn on, standing on the ground.
            barricade.tag = "BuildableItem";
            var boardsBox = barricade.AddComponent<BoxCollider>();
            boardsBox.size = new Vector3(4, 2, 0.5f);
            boardsBox.center = new Vector3(0, 1, 0);
            var barricadeBase = barricade.AddComponent<CWorldObjectBase>();
            barricadeBase.parameters.health = 100;
            var boards = barricade.AddComponent<CBarricadeObject>();
            boards.worldObject = barricadeBase;
            boards.objectForShake = Child(barricade, "Boards");

            var monument = new CWorldGameObject { prefab = hideout, monumentsMaxCount = 1 };
            p.world.monuments = p.world.monuments.Append(monument).ToArray();
        }

        /// <summary>A fire: a container that burns one wood every 2 s while it has any, its flames showing meanwhile.</summary>
        static T Fire<T>(GameObject parent, string name, float x, float z, params (int id, int count)[] content) where T : CCampFire
        {
            var fire = Storage<T>(parent, name, x, z, content);
            fire.fuel = new BIItem { id = Wood };
            fire.fuelBurnTimer = 2f;
            fire.particlesFire = Child(fire.gameObject, "Flames");
            return fire;
        }

        /// <summary>A container in the world, noticed when the player's watch zone reaches it; it holds what it is given.</summary>
        static T Storage<T>(GameObject parent, string name, float x, float z, params (int id, int count)[] content) where T : CChestContainer
        {
            var go = At(new GameObject(name), parent, x, z);
            go.layer = LayerMask.NameToLayer("InteractiveContainers");
            var reach = go.AddComponent<BoxCollider>();
            reach.isTrigger = true;
            reach.center = new Vector3(0, 0.5f, 0);
            reach.size = new Vector3(2, 1, 2);
            var model = Child(go, "Model");
            model.AddComponent<MeshRenderer>();
            // The container wakes first: a furnace burns from it as soon as it is enabled.
            var container = go.AddComponent<BITemContainer>();
            container.nameContainer = name;
            container.eventContentUpdated = new UnityEvent();
            container.DefaultContentIDs = Enumerable.Range(0, 6).Select(i => i < content.Length ? new BIITemShort { id = content[i].id, count = content[i].count } : new BIITemShort()).ToArray();
            var storage = go.AddComponent<T>();
            // What it keeps of its contents between enables: reloaded when it wakes.
            storage.parameters.ItemsContentById = container.DefaultContentIDs.Select(s => new BIITemShort { id = s.id, count = s.count }).ToArray();
            storage.selectionObjects = new List<GameObject> { model };
            storage.selectedColor = Color.yellow;
            storage.unselectedColor = Color.white;
            storage.shiftButtonsPos = new Vector3(0, 2, 0);
            return storage;
        }
    }
}
