using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // I8, I9 and I10: crafting and building, chests and the lockpick game, fire and cooking, in the island level.
    public class IslandCraftTests
    {
        static GameHost NewIsland(string data)
        {
            var host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot1");
            host.Click("MAINMENU/ChooseMan/Start");
            // The island, then the camera settling behind the player.
            host.Frames(250);
            return host;
        }

        static string Data() => Path.Combine(Path.GetTempPath(), "icraft-" + Path.GetRandomFileName());

        static int Count(BITemContainer container, int id) => container.Content.Where(i => i.id == id).Sum(i => i.count);

        static void Drag(GameHost host, Vector3 from, Vector3 to)
        {
            var camera = Camera.main;
            var a = camera.WorldToScreenPoint(from);
            var b = camera.WorldToScreenPoint(to);
            Input.SetMouse(new Vector3(a.x, a.y, 0), 0, true);
            host.Frames(1);
            Input.SetMouse(new Vector3(b.x, b.y, 0), 0, true);
            host.Frames(1);
            Input.SetMouse(new Vector3(b.x, b.y, 0), 0, false);
            host.Frames(1);
        }

        [Fact]
        public void WorkbenchIsBuiltWithTheMarkerAndLetsTheLockpickBeCrafted()
        {
            var data = Data();
            var host = NewIsland(data);
            var inventory = CGameManager.manager.playerInventory;
            var world = CGameManager.manager.world;
            int wood = Count(inventory.inventoryBackpack, 10);
            // The player walks inland, off the shore where the raft lies; the site is cleared of trees, which would
            // stand in the way of a tap on what is built there.
            Input.SetAxis("Vertical", 1);
            host.Frames(75);
            Input.SetAxis("Vertical", 0);
            host.Frames(150);
            var site = CGameManager.manager.playerObject.transform.position;
            foreach (var tree in Engine.AllObjects(false).Where(g => g.GetComponent<CGatherableObject>() && Vector3.Distance(g.transform.position, site) < 12).ToList())
                Object.Destroy(tree);

            // Away from a workbench the lockpick (a workbench recipe) is refused.
            Assert.True(host.Click("CanvasPlayer/HUD/OpenInventory"));
            Assert.True(host.Click("CanvasPlayer/Inventory/CraftTab"));
            Assert.True(host.Click("CanvasPlayer/Inventory/Craft/Grid/Cells/Cell(Clone)"));
            // Its info is the recipe's: the ingredients needed (and held) and the workbench it needs.
            var info = GameHost.Find("CanvasPlayer/Inventory/Craft/Info/Text", false).GetComponent<UnityEngine.UI.Text>().text;
            Assert.Contains("石头 x <color=yellow>1</color> (4)", info);
            Assert.Contains("需要 <color=red>工作台</color>", info);
            Assert.True(host.Click("CanvasPlayer/Inventory/Craft/Craft"));
            Assert.Equal(0, Count(inventory.inventoryBackpack, 70));
            host.Click("CanvasPlayer/Inventory/Close");

            // The marker stands beside the player; the workbench recipe is picked, the marker turned and dragged 2 north
            // (on its grid of 1, so the cursor is let go half a step past the spot).
            Assert.True(host.Click("CanvasPlayer/HUD/Build"));
            Assert.True(host.Click("CanvasPlayer/HUD/Placement/Recipes"));
            var marker = inventory.buildingMarker.transform;
            Assert.NotNull(GameHost.Find("BuildMarker/Content/WorkbenchMarker(Clone)", false));
            Assert.True(host.Tap("BuildMarker/Left"));
            host.Frames(2);
            Assert.Equal(90f, inventory.buildingMarker.contentTransform.localRotation.eulerAngles.y, 1);
            var start = marker.position;
            Drag(host, start, start + new Vector3(0.5f, 0, 2.5f));
            Assert.Equal(start + new Vector3(0, 0, 2), marker.position);

            // Placed: the workbench stands there, turned, kept on its cell, and four wood are spent.
            Assert.True(host.Tap("BuildMarker/Check"));
            host.Frames(2);
            var workbench = GameHost.Find("WORLD/Cells/Workbench(Clone)", false);
            Assert.Equal(marker.position, workbench.transform.position);
            Assert.Equal(90f, workbench.transform.rotation.eulerAngles.y, 1);
            var cell = world.cells[Mathf.RoundToInt(workbench.transform.position.x / world.cellSize)][Mathf.RoundToInt(workbench.transform.position.z / world.cellSize)];
            Assert.Contains(cell.objects, o => o.worldObject.gameObject == workbench);
            Assert.Equal(wood - 4, Count(inventory.inventoryBackpack, 10));
            Assert.Equal(EBIItemTechType.workbench, CGameManager.manager.playerInteraction.techLevelAround);

            // Near the workbench the lockpick is crafted from one wood and one stone.
            host.Click("CanvasPlayer/HUD/Placement/Close");
            host.Click("CanvasPlayer/HUD/OpenInventory");
            host.Click("CanvasPlayer/Inventory/CraftTab");
            host.Click("CanvasPlayer/Inventory/Craft/Grid/Cells/Cell(Clone)");
            host.Click("CanvasPlayer/Inventory/Craft/Craft");
            Assert.Equal(1, Count(inventory.inventoryBackpack, 70));
            Assert.Equal(wood - 5, Count(inventory.inventoryBackpack, 10));
            host.Click("CanvasPlayer/Inventory/Close");

            // A creature's hit wears the workbench down (red in builder mode); a tap there repairs it for the wood its
            // missing health is worth: 60 of 100 gone costs 4 - round(4 * 40 / 100) = 2.
            var creature = new GameObject("Creature").AddComponent<Hitter>();
            var bench = workbench.GetComponent<CBuildableItem>();
            workbench.SendMessage("TakeDamage", new CDamage(60, creature.gameObject));
            Assert.Equal(40f, bench.parameters.health);
            host.Click("CanvasPlayer/HUD/Build");
            Assert.Equal(Color.red, bench.grapicObject.GetComponent<Renderer>().material.color);
            Assert.True(host.Tap("WORLD/Cells/Workbench(Clone)"));
            host.Frames(2);
            Assert.Equal(100f, bench.parameters.health);
            Assert.Equal(Color.green, bench.grapicObject.GetComponent<Renderer>().material.color);
            Assert.Equal(wood - 7, Count(inventory.inventoryBackpack, 10));

            // The spike wall: refused while the marker stands on the workbench, built once it is dragged off; a creature
            // hitting it takes 15 back, the player nothing.
            host.Click("CanvasPlayer/HUD/Placement/Recipes");
            Assert.True(host.Click("CanvasPlayer/HUD/Placement/Placing/Grid/Cells/Cell(Clone)#1"));
            Drag(host, marker.position, workbench.transform.position + new Vector3(0.5f, 0, 0.5f));
            Assert.True(inventory.buildingMarker.isBlocked);
            host.Tap("BuildMarker/Check");
            host.Frames(2);
            Assert.Null(GameHost.Find("WORLD/Cells/SpikeWall(Clone)", false));
            Assert.Equal(wood - 7, Count(inventory.inventoryBackpack, 10));
            // Pressed where it stands, the marker is dragged off; the press is a tap on the workbench too, and a
            // repair costs at least one wood, even at full health.
            Drag(host, marker.position, start + new Vector3(0.5f, 0, 7.5f));
            Assert.False(inventory.buildingMarker.isBlocked);
            Assert.Equal(wood - 8, Count(inventory.inventoryBackpack, 10));
            host.Tap("BuildMarker/Check");
            host.Frames(2);
            var spikeWall = GameHost.Find("WORLD/Cells/SpikeWall(Clone)", false).GetComponent<CBuildableSpikeWall>();
            Assert.Equal(wood - 13, Count(inventory.inventoryBackpack, 10));
            spikeWall.SendMessage("TakeDamage", new CDamage(20, creature.gameObject));
            spikeWall.SendMessage("TakeDamage", new CDamage(20, CGameManager.manager.playerObject));
            Assert.Equal(15f, creature.taken);
            Assert.Equal(20f, spikeWall.parameters.health);

            // The hideout's barricade only gives to hits of 55 or more, and falls at no health.
            var barricade = GameHost.Find("WORLD/Monuments/Hideout(Clone)/Barricade", false);
            // It stands on the ground, where the creatures' attacks look for what they hit. The player's swing reaches it, and
            // so does a zombie chasing the player, who has run on beyond it out of its reach: too weak, both.
            Assert.Equal(0f, barricade.GetComponent<Collider>().bounds.min.y, 2);
            Assert.Contains(Physics.OverlapSphere(barricade.transform.position, 1f, LayerMask.GetMask("Building", "Attackable", "PickableItems")), c => c.gameObject == barricade);
            var player = CGameManager.manager.playerObject;
            var hits = barricade.AddComponent<Hitter>();
            player.transform.position = barricade.transform.position - barricade.transform.forward;
            host.Click("CanvasPlayer/HUD/Quickbar/Cells/Cell(Clone)#0");
            Input.SetButton("Fire1", true);
            host.Frames(1);
            Input.SetButton("Fire1", false);
            host.Frames(40);
            Assert.True(hits.taken > 0);
            hits.taken = 0;
            var zombie = Object.Instantiate(Host.Scenes.Island.zombiePrefab, barricade.transform.position + barricade.transform.forward * 2, Quaternion.identity);
            host.Frames(1);
            zombie.SendMessage("TakeDamage", new CDamage(1, player));
            player.transform.position = barricade.transform.position - barricade.transform.forward * 21;
            host.Frames(300);
            Assert.True(hits.taken > 0);
            Object.Destroy(zombie);
            Assert.Equal(100f, barricade.GetComponent<CWorldObjectBase>().parameters.health);
            barricade.SendMessage("TakeDamage", new CDamage(60, creature.gameObject));
            Assert.Equal(40f, barricade.GetComponent<CWorldObjectBase>().parameters.health);
            barricade.SendMessage("TakeDamage", new CDamage(60, creature.gameObject));
            host.Frames(1);
            Assert.Null(GameHost.Find("WORLD/Monuments/Hideout(Clone)/Barricade", true));
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }

        /// <summary>What a creature hit back by a spike wall takes.</summary>
        class Hitter : MonoBehaviour
        {
            public float taken;
            void TakeDamage(CDamage damage) => taken += damage.damage;
        }
        [Fact]
        public void LockedChestOpensWithTheLockpickGameAndKeepsItsContents()
        {
            var data = Data();
            var host = NewIsland(data);
            var inventory = CGameManager.manager.playerInventory;
            var chest = GameHost.Find("WORLD/Monuments/Hideout(Clone)/LockedChest", false).GetComponent<CChestContainer>();
            Assert.True(chest.locked);
            inventory.Additem(new BIItem(CGameManager.manager.objectsCollection.GetItemById(70)) { count = 2 });

            // Beside the chest the pick-lock button shows over it; a tap on it opens the lockpick game.
            CGameManager.manager.playerObject.transform.position = chest.transform.position + new Vector3(0, 0, -1.5f);
            host.Frames(100);
            Assert.Null(GameHost.Find("OpenChestButton", false));
            Assert.True(host.Tap("PickLockButton"));
            host.Frames(2);
            var picks = GameHost.Find("CanvasPlayer/Locker/Picks", false).GetComponent<UnityEngine.UI.Text>();
            Assert.Equal("开锁器剩余: 2", picks.text);
            Assert.True(host.Click("CanvasPlayer/Locker/Help/Ok"));

            // A pin caught on its way up breaks a pick.
            host.Click("CanvasPlayer/Locker/Up");
            host.Frames(3);
            host.Click("CanvasPlayer/Locker/Try");
            Assert.Equal("开锁器剩余: 1", picks.text);
            Assert.Equal(1, Count(inventory.inventoryBackpack, 70));

            // Each pin caught on its way down stays; with the fourth the box opens and the chest is unlocked.
            for (int i = 0; i < 4; i++)
            {
                host.Click("CanvasPlayer/Locker/Up");
                host.Frames(75);
                host.Click("CanvasPlayer/Locker/Try");
                host.Click("CanvasPlayer/Locker/Right");
                host.Frames(10);
            }
            host.Frames(60);
            Assert.False(chest.locked);
            Assert.Null(GameHost.Find("CanvasPlayer/Locker", false));
            Assert.Equal(1, Count(inventory.inventoryBackpack, 70));

            // Opened, it shows what it holds; taken out, it stays empty when it wakes again.
            Assert.True(host.Tap("OpenChestButton"));
            host.Frames(2);
            Assert.NotNull(GameHost.Find("CanvasPlayer/Inventory/Chest", false));
            Assert.Equal(2, Count(chest.itemContainer, 13));
            int water = Count(inventory.inventoryBackpack, 13);
            Assert.True(host.Click("CanvasPlayer/Inventory/Chest/TakeAll"));
            Assert.Equal(water + 2, Count(inventory.inventoryBackpack, 13));
            chest.gameObject.SetActive(false);
            chest.gameObject.SetActive(true);
            host.Frames(60);
            Assert.Equal(0, Count(chest.itemContainer, 13) + Count(chest.itemContainer, 14));
            Assert.False(chest.locked);
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }

        [Fact]
        public void FiresBurnTheirWoodCookAndCatchUpOnTimeAway()
        {
            var data = Data();
            var host = NewIsland(data);
            const string hideout = "WORLD/Monuments/Hideout(Clone)/";
            var campfire = GameHost.Find(hideout + "Campfire", false).GetComponent<CCampFire>();
            var furnace = GameHost.Find(hideout + "Furnace", false).GetComponent<CFurnace>();
            var pot = GameHost.Find(hideout + "Pot", false).GetComponent<CCampFireWithPot>();

            // The campfire is put out of the world for 3.8 s: back, it burns the two pieces of wood it missed at once.
            int wood = Count(campfire.itemContainer, 10);
            campfire.gameObject.SetActive(false);
            host.Frames(190);
            campfire.gameObject.SetActive(true);
            host.Frames(55);
            Assert.Equal(wood - 2, Count(campfire.itemContainer, 10));

            // The furnace has cooked its two pieces of meat into steak, one a burn; the pot has made mushroom soup of a
            // mushroom and water.
            Assert.Equal(2, Count(furnace.itemContainer, 72));
            Assert.Equal(0, Count(furnace.itemContainer, 71) + Count(furnace.itemContainer, 10));
            Assert.Equal(1, Count(pot.itemContainer, 73));
            Assert.Equal(0, Count(pot.itemContainer, 74) + Count(pot.itemContainer, 13));

            // Out of wood the fires go out.
            host.Frames(400);
            Assert.Equal(0, Count(campfire.itemContainer, 10));
            Assert.Equal(0, campfire.parameters.intVarible01);
            Assert.False(campfire.particlesFire.activeSelf);
            Assert.False(furnace.particlesFire.activeSelf);
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }
    }
}
