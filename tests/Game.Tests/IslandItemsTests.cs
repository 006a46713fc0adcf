using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // I5, I6, I7: the player, the inventory, and picking up and gathering in a new island game.
    public class IslandItemsTests
    {
        static GameHost NewGame(string data)
        {
            var host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot3");
            host.Click("MAINMENU/ChooseMan/Start");
            host.Frames(60);
            return host;
        }

        static string Data() => Path.Combine(Path.GetTempPath(), "island-items-" + Path.GetRandomFileName());

        /// <summary>The camp lies where the world put it (on a new island each run); the player is set beside one of its
        /// spots. What else the island put there by chance is put away: a creature but the pet would take the swing (a
        /// fight's noise is 100), and so would one of the island's trees just outside the camp (each stands up to a unit off
        /// its cell), when nearer than the spot's own.</summary>
        static void StandAt(string campChild, float dx, float dz)
        {
            var camp = GameHost.Find("WORLD/Monuments/Camp(Clone)", false).transform;
            foreach (var other in Engine.AllObjects(false).Where(o => (o.GetComponent<CAIBase>() != null && o.GetComponent<CAIPet>() == null) || (o.GetComponent<CGatherableObject>() != null && o.transform.parent != camp)).ToList())
                other.SetActive(false);
            var at = camp.Find(campChild).position;
            CGameManager.manager.playerObject.transform.position = at + new Vector3(dx, 0, dz);
        }

        static void Swing(GameHost host)
        {
            Input.SetButton("Fire1", true);
            host.Frames(1);
            Input.SetButton("Fire1", false);
            host.Frames(40);
        }

        [Fact]
        public void PlayerWalksRunsAttacksAndDies()
        {
            var data = Data();
            var host = NewGame(data);
            var gm = CGameManager.manager;
            var player = gm.playerObject.transform;

            // Walking: 4 units a second along the axis; the noise is the speed.
            var start = player.position;
            host.Execute("axis Horizontal 1", TextWriter.Null);
            host.Frames(50);
            Assert.Equal(4f, player.position.x - start.x, 1);
            Assert.Equal(4f, gm.playerInteraction.noiseLevel);
            host.Click("CanvasPlayer/HUD/Walk");
            host.Frames(1);
            Assert.Equal("run", gm.playerInteraction.uiCroachText.text);
            Assert.Equal(8f, gm.playerInteraction.noiseLevel);
            host.Execute("axis Horizontal 0", TextWriter.Null);
            host.Frames(100);
            var shift = gm.smoothCamera.transform.position - player.position;
            Assert.Equal(12f, shift.y, 0);

            // The axe in hand, a swing at the tree in reach, the pet beside: 20 damage breaks two chunks of 10, and makes a
            // noise.
            StandAt("Tree", -1.5f, 0);
            GameHost.Find("Pet", false).transform.position = player.position + new Vector3(-0.5f, 0, 0);
            host.Click("CanvasPlayer/HUD/Quickbar/Cells/Cell(Clone)#0");
            Assert.Equal("AxeInHands(Clone)", gm.playerInventory.RHand.transform.GetChild(0).name);
            Input.SetButton("Fire1", true);
            host.Frames(1);
            Input.SetButton("Fire1", false);
            host.Frames(2);
            Assert.Equal(15f, gm.playerInteraction.noiseLevel);
            host.Frames(40);
            Assert.Equal(1f, GameHost.Find("WORLD/Monuments/Camp(Clone)/Tree", false).GetComponent<CGatherableObject>().parameters.health);
            Assert.Equal(90f, gm.playerInventory.inventoryQuickbar.Content[0].durabilityCurrent);

            // The camera rises over the camp's far side.
            StandAt("HighView", 0, 0);
            host.Frames(2);
            Assert.True(gm.smoothCamera.isHigh);

            // Hit hard when nearly dead: the damage drains, the player dies and the death screen comes.
            gm.playerStats.parameters.healthCurrent = 5;
            gm.playerObject.SendMessage("TakeDamage", new CDamage(10, gm.world.gameObject));
            host.Frames(200);
            Assert.True(gm.uiDeathScreen.activeSelf);
            Assert.False(gm.playerObject.activeSelf);
            Assert.Equal("你在这个岛上活了: 1", gm.uiDeathScreenCount.text);
            Directory.Delete(data, true);
        }

        [Fact]
        public void InventoryUsesMovesSplitsAndWearsItems()
        {
            var data = Data();
            var host = NewGame(data);
            var gm = CGameManager.manager;
            var inventory = gm.playerInventory;
            var backpack = inventory.inventoryBackpack.Content;
            const string cells = "CanvasPlayer/Inventory/Frame/Backpack/Cells/Cell(Clone)#";

            // The catalogue from Items.json fills the backpack: berries 3, water 2, bandage 1, wood 5 and 12, stone 4, a recipe.
            Assert.Equal(new[] { 12, 13, 14, 10, 10, 11, 30 }, backpack.Take(7).Select(i => i.id));
            host.Click("CanvasPlayer/HUD/OpenInventory");
            host.Frames(1);

            // Eat a berry: its info shows, food rises by 15, one fewer left.
            gm.playerStats.parameters.foodCurrent = 50;
            host.Click(cells + "0");
            Assert.Contains("浆果", GameHost.Find("CanvasPlayer/Inventory/Frame/Info/Text", false).GetComponent<UnityEngine.UI.Text>().text);
            host.Click("CanvasPlayer/Inventory/Backpack/Use");
            Assert.Equal(65f, gm.playerStats.parameters.foodCurrent);
            Assert.Equal(2, backpack[0].count);

            // Drag wood onto wood: one stack of 17; stone onto the berries: they swap, the berries going back to the
            // first free slot.
            Assert.True(host.Drag(cells + "3", cells + "4"));
            Assert.Equal((0, 17), (backpack[3].count, backpack[4].count));
            host.Drag(cells + "5", cells + "0");
            Assert.Equal((11, 4, 12, 2, 0), (backpack[0].id, backpack[0].count, backpack[3].id, backpack[3].count, backpack[5].count));

            // Split the 17 wood: the slider starts at half (8), moved to 5, which go to a slot of their own.
            host.Click(cells + "4");
            host.Click("CanvasPlayer/Inventory/Backpack/Split");
            Assert.Equal("8", GameHost.Find("CanvasPlayer/Inventory/Splitter/Split", false).GetComponent<UnityEngine.UI.Text>().text);
            host.Execute("slide CanvasPlayer/Inventory/Splitter/Slider 5", TextWriter.Null);
            Assert.Equal("12", GameHost.Find("CanvasPlayer/Inventory/Splitter/Available", false).GetComponent<UnityEngine.UI.Text>().text);
            host.Click("CanvasPlayer/Inventory/Splitter/Accept");
            Assert.Equal((12, 5), (backpack[4].count, backpack[5].count));

            // The food filter shows the food only, and the wood selected before is no longer; learn the recipe;
            // drop the stone into the world.
            host.Click("CanvasPlayer/Inventory/Backpack/Filters/Food");
            var grid = GameHost.Find("CanvasPlayer/Inventory/Frame/Backpack", false).GetComponent<BIUIItemContainer>();
            Assert.Equal((-1, -1), (grid.currentSelection, grid.currentSelectionAlt));
            Assert.Equal(new[] { 13, 14, 12 }, Enumerable.Range(0, 3).Select(i => GameHost.Find(cells + i, false).GetComponent<BIUICell>().cellItem.id));
            host.Click("CanvasPlayer/Inventory/Backpack/Filters/All");
            host.Click(cells + "6");
            host.Click("CanvasPlayer/Inventory/Backpack/Use");
            Assert.Contains(inventory.inventoryRecepies.Content, i => i.id == 30);
            Assert.Equal(0, backpack[6].id);
            host.Click(cells + "0");
            host.Click("CanvasPlayer/Inventory/Backpack/Drop");
            host.Frames(1);
            Assert.Equal(0, backpack[0].id);
            Assert.Equal(4, GameHost.Find("Stone(Clone)", false).GetComponent<CPickableItem>().itemCount);
            host.Click("CanvasPlayer/Inventory/Close");

            // The torch in hand burns one durability a second and breaks after five.
            host.Click("CanvasPlayer/HUD/Quickbar/Cells/Cell(Clone)#1");
            Assert.Equal("TorchInHands(Clone)", inventory.RHand.transform.GetChild(0).name);
            host.Frames(320);
            Assert.Equal(0, inventory.inventoryQuickbar.Content[1].id);
            Assert.Equal(0, inventory.RHand.transform.childCount);

            // At the camp's chest: open it with a tap on its button, take all.
            StandAt("Chest", 0, -1);
            host.Frames(80);
            Assert.True(host.Tap("OpenChestButton"));
            host.Frames(1);
            // The backpack's grid is beside the chest's: a wood dragged across goes in.
            Assert.True(host.Drag(cells + "4", "CanvasPlayer/Inventory/Chest/Grid/Cells/Cell(Clone)#5"));
            Assert.Equal(15, inventory.nearestContainer.CountItems(new BIItem { id = 10 }));
            // A chest cell tapped shows its item's info.
            host.Click("CanvasPlayer/Inventory/Chest/Grid/Cells/Cell(Clone)#5");
            Assert.Contains("树", GameHost.Find("CanvasPlayer/Inventory/Frame/Info/Text", false).GetComponent<UnityEngine.UI.Text>().text);
            host.Click("CanvasPlayer/Inventory/Chest/TakeAll");
            Assert.Equal(0, inventory.nearestContainer.Content.Sum(i => i.count));
            Assert.Equal(4, inventory.inventoryBackpack.CountItems(new BIItem { id = 11 }));
            // Asked for more stone than it holds, the backpack gives the 4 it has and says it fell short.
            var stone = new BIItem { id = 11, count = 5 };
            Assert.False(inventory.inventoryBackpack.TakeItem(stone, 0));
            Assert.Equal((4, 0), (stone.count, inventory.inventoryBackpack.CountItems(new BIItem { id = 11 })));
            Directory.Delete(data, true);
        }

        [Fact]
        public void PicksUpAndGathers()
        {
            var data = Data();
            var host = NewGame(data);
            var gm = CGameManager.manager;
            var inventory = gm.playerInventory;

            // The PickItems button takes what lies in reach: two wood to the backpack, the note to the quest items.
            StandAt("Wood", 0, -1);
            host.Frames(60);
            Assert.True(inventory.uiPickButton.activeSelf);
            Input.SetButton("PickItems", true);
            host.Frames(1);
            Input.SetButton("PickItems", false);
            host.Frames(60);
            Assert.Equal(19, inventory.inventoryBackpack.CountItems(new BIItem { id = 10 }));
            Assert.Equal(40, inventory.inventoryQuest.Content[0].id);

            // A tap on the bush drops two berries; a tap on a berry takes it.
            StandAt("Bush", -1, 0);
            Assert.True(host.Tap("WORLD/Monuments/Camp(Clone)/Bush"));
            host.Frames(2);
            Assert.False(GameHost.Find("WORLD/Monuments/Camp(Clone)/Bush/Berries", true).activeSelf);
            Assert.True(host.Tap("Berries(Clone)"));
            host.Frames(60);
            Assert.Equal(4, inventory.inventoryBackpack.CountItems(new BIItem { id = 12 }));
            Assert.Equal(1, Engine.AllObjects(false).Count(g => g.name == "Berries(Clone)"));

            // Swings with the axe: the rock breaks at once and drops its loot (2 stone); the tree gives a wood per chunk,
            // is harvested after three and regrows 3 s later.
            host.Click("CanvasPlayer/HUD/Quickbar/Cells/Cell(Clone)#0");
            StandAt("Rock", -1.5f, 0);
            Swing(host);
            Assert.Equal(2, Engine.AllObjects(false).Count(g => g.name == "Stone(Clone)"));
            StandAt("Tree", -1.5f, 0);
            Swing(host);
            Swing(host);
            var tree = GameHost.Find("WORLD/Monuments/Camp(Clone)/Tree", false).GetComponent<CGatherableObject>();
            Assert.True(tree.objectHarvestedState.activeSelf);
            Assert.False(tree.objectFullState.activeSelf);
            Assert.Equal(4, Engine.AllObjects(false).Count(g => g.name == "Wood(Clone)"));
            host.Frames(200);
            Assert.Equal(3f, tree.parameters.health);
            Assert.True(tree.objectFullState.activeSelf);
            Directory.Delete(data, true);
        }
    }
}
