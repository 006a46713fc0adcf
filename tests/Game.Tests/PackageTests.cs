using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // The package window, crafting, the oven and the chest, in the game scene entered through interlude.
    public class PackageTests
    {
        static World EnterWorld(GameHost host)
        {
            return GameSceneTests.EnterWorld(host, Path.Combine(Path.GetTempPath(), "package-" + Path.GetRandomFileName()));
        }

        static bool Active(string path) => GameHost.Find(path, false) != null;

        static UISprite Icon(string path) => GameHost.Find(path + "/Icon", false).GetComponent<UISprite>();

        static string Text(GameHost host, string path) => host.Texts().FirstOrDefault(t => t.path == path).text;

        /// <summary>A stone floor with air over it, and the block placed on it as the hand places blocks.</summary>
        static void Place(World world, BlockType type, int x, int y, int z)
        {
            var map = world.cytarenVib_Map;
            map.SetBlockType(x, y, z, BlockType.Stone);
            map.SetBlockType(x, y + 1, z, BlockType.Air);
            map.SetBlockType(x, y + 2, z, BlockType.Air);
            world.blockAdder.ChangeCurrentBlockType(type);
            Assert.True(world.blockAdder.AddBlockAt(new Vector3(x + 0.5f, y + 0.99f, z + 0.5f)));
        }

        /// <summary>A tap on a block, as the hand's OnHit gives it: the block's box.</summary>
        static void Tap(World world, int x, int y, int z) =>
            Assert.True(world.cytarenVib_Map.GetBlock(x, y, z).OnHit(new AABB { MinX = x, MinY = y, MinZ = z, MaxX = x + 1, MaxY = y + 1, MaxZ = z + 1 }));

        // The HUD's package button opens the tool tab with the hotbar and the grid; a worn tool shows its
        // durability; a hotbar slot chosen, then a grid item, puts that item on the hotbar; closing brings the HUD back.
        [Fact]
        public void ThePackageShowsItsItemsAndAGridItemGoesOnTheHotbar()
        {
            var host = new GameHost();
            var world = EnterWorld(host);
            world.itemPackage.AddItem(5, 3);
            world.itemPackage.AddItem(Item.woodSword.id, 1);
            var sword = world.itemPackage.GetItemPackageEntry(7);
            Assert.Equal((60, 60), (sword.durability, sword.maxDurability));
            for (int i = 0; i < 15; i++) sword.ReduceDurability();

            Assert.True(host.Click("UI Root/Playing/Buttons/Package"));
            Assert.False(Active("UI Root/Playing"));
            Assert.True(Active("UI Root/Package/Tool"));
            Assert.Equal("item5", Icon("UI Root/Package/Tool/Items/item0").spriteName);
            Assert.Equal("item260", Icon("UI Root/Package/Tool/Items/item1").spriteName);
            Assert.Equal(0.75f, GameHost.Find("UI Root/Package/Tool/Items/item1/Durability/Fore", false).GetComponent<UISprite>().fillAmount);
            Assert.False(Icon("UI Root/Package/Tool/Items/item2").enabled);

            Assert.True(host.Click("UI Root/Package/Tool/Short/Item2/Icon"));
            Assert.True(host.Click("UI Root/Package/Tool/Items/item1/Icon"));
            Assert.Same(sword, world.itemPackage.GetItemPackageEntry(2));
            Assert.Equal("item260", Icon("UI Root/Package/Tool/Short/Item2").spriteName);
            // Expand asks in the purchase dialog, which shows its text.
            Assert.True(host.Click("UI Root/Package/Tool/Items/Expand"));
            Assert.Contains(("UI Root/PurchaseComfirmation/Description", "Add a row to your package"), host.Texts());
            Assert.True(host.Click("UI Root/PurchaseComfirmation/Buy/Close"));
            Assert.True(host.Click("UI Root/Package/Close"));
            Assert.False(Active("UI Root/Package"));
            Assert.True(Active("UI Root/Playing/ShortPackage/Item2/Durability"));
            Assert.True(Active("UI Root/Playing/ShortPackage/Item2/Selected"));
            Assert.Equal("item260", GameHost.Find("UI Root/Playing/ShortPackage/Item2", false).GetComponent<UISprite>().spriteName);
            Assert.Equal(Item.woodSword.id, world.handHolder.currentHoldItemId);

            // Drop: a finger held on the selected slot fills the gauge and, full, throws the item in hand ahead; let go
            // early, nothing falls. It falls the way the player looks (here -z), not behind.
            var gauge = GameHost.Find("UI Root/Playing/ShortPackage/DropPercentage", false).GetComponent<UISprite>();
            Assert.True(host.Press("UI Root/Playing/ShortPackage/Item2", true));
            host.Frames(10);
            Assert.True(gauge.enabled && gauge.fillAmount > 0f && gauge.fillAmount < 1f);
            Assert.True(host.Press("UI Root/Playing/ShortPackage/Item2", false));
            host.Frames(60);
            Assert.False(gauge.enabled);
            Assert.Equal(1, world.itemPackage.GetItemCount(Item.woodSword.id));
            world.cytarenVib_Man.SetRotation(Quaternion.Euler(30, 180, 0));
            Assert.True(host.Press("UI Root/Playing/ShortPackage/Item2", true));
            host.Frames(60);
            Assert.False(gauge.enabled);
            Assert.Equal(0, world.itemPackage.GetItemCount(Item.woodSword.id));
            Assert.True(GameHost.Find("FallObjects/FallObject" + Item.woodSword.id, false).transform.position.z < world.cytarenVib_Man.transform.position.z - 3f);
            Assert.Empty(Engine.Exceptions);
        }

        // The crafting tab lists the hand recipes, ready ones first; a recipe
        // tapped shows its materials, Craft adds the result and takes them.
        [Fact]
        public void CraftingAddsTheResultTakesTheMaterialsAndCountsTheCraft()
        {
            var host = new GameHost();
            var world = EnterWorld(host);
            var craftCount = GlobalData.achievementManager.achievementArray.First(a => a.kind == AchievementKind.Craft).count;
            world.itemPackage.AddItem(5, 2);
            Assert.True(host.Click("UI Root/Playing/Buttons/Package"));
            Assert.True(host.Click("UI Root/Package/Tabs/Crafting"));
            Assert.False(Active("UI Root/Package/Tool"));
            Assert.Equal("item33", Icon("UI Root/Package/Crafting/List/craft0").spriteName);
            Assert.True(host.Click("UI Root/Package/Crafting/List/craft0"));
            Assert.Equal("2/1", Text(host, "UI Root/Package/Crafting/Material0/Num"));
            Assert.True(host.Click("UI Root/Package/Crafting/Craft"));
            Assert.Equal(4, world.itemPackage.GetItemCount(33));
            Assert.Equal(1, world.itemPackage.GetItemCount(5));
            Assert.Equal("1/1", Text(host, "UI Root/Package/Crafting/Material0/Num"));
            Assert.Equal(craftCount + 4, GlobalData.achievementManager.achievementArray.First(a => a.kind == AchievementKind.Craft).count);
            Assert.Empty(Engine.Exceptions);
        }

        // Crafting's refusals: at a crafting table a recipe whose blueprint is locked, and by hand a result that no
        // longer fits the package, are refused with their messages and take nothing.
        [Fact]
        public void ALockedBlueprintAndAFullPackageRefuse()
        {
            var host = new GameHost();
            var world = EnterWorld(host);
            var package = world.itemPackage;
            package.AddItem(Item.darkIronOre.id, 3);
            package.AddItem(33, 2);
            package.AddItem(Item.woodStick.id, 2);
            Place(world, BlockType.CraftingTable, 20, 70, 20);
            Tap(world, 20, 71, 20);
            Assert.True(Active("UI Root/Package/Crafting"));
            // The table makes the door, bed, chair, ladder, hoe and portal blocks; the ores dug give what recipes take.
            Assert.All(new[] { 247, 244, 187, 11, Item.woodHoe.id, 250, 248 }, id => Assert.NotNull(controllerCraftEntry(id)));
            Assert.Equal(new[] { Item.darkIronOre.id, Item.amethystOre.id, Item.magicCrystal.id },
                new[] { BlockType.DarkIron, BlockType.Amethyst, BlockType.MagicCrystal }.Select(t => Block.blocks[(int)t].GetDropItem(0)));
            var pickaxe = controllerCraftEntry(Item.darkIronPickaxe.id);
            Assert.True(pickaxe.ojLock.activeSelf);
            Assert.True(host.Click("UI Root/Package/Crafting/List/" + pickaxe.name));
            Assert.True(host.Click("UI Root/Package/Crafting/Craft"));
            Assert.Equal("Unlock the blueprint first!", Text(host, "UI Root/Message/Error"));
            Assert.Equal((0, 3), (package.GetItemCount(Item.darkIronPickaxe.id), package.GetItemCount(Item.darkIronOre.id)));

            // Every free slot holds a hoe (which does not stack): no room for the sword two planks and a stick make.
            package.AddItem(Item.woodHoe.id, 30);
            Assert.True(host.Click("UI Root/Package/Crafting/List/" + controllerCraftEntry(Item.woodSword.id).name));
            Assert.True(host.Click("UI Root/Package/Crafting/Craft"));
            Assert.Equal("Your package is full!", Text(host, "UI Root/Message/Error"));
            Assert.Equal((0, 2, 2), (package.GetItemCount(Item.woodSword.id), package.GetItemCount(33), package.GetItemCount(Item.woodStick.id)));
            Assert.Empty(Engine.Exceptions);
        }

        static NewUIItemCraftEntry controllerCraftEntry(int itemID) => GameSceneController.instance.uiPackage.uiTabCrafting.GetCraftEntry(itemID);

        // An oven placed registers a converter at its position; its window queues bread (taking the wheat),
        // burns a wood from the fuel dialog, bakes a tick a second and gives the bread into the package.
        [Fact]
        public void AnOvenBakesWhatIsQueuedWithItsFuel()
        {
            var host = new GameHost();
            var world = EnterWorld(host);
            world.itemPackage.AddItem(Item.ripeWheat.id, 3);
            world.itemPackage.AddItem(5, 1);
            Place(world, BlockType.Oven, 20, 70, 20);
            var converter = world.itemConverterCtrl.GetItemConverterByPos(new Vector3i(20, 71, 20));
            Assert.NotNull(converter);
            Tap(world, 20, 71, 20);
            Assert.True(Active("UI Root/Converter"));
            Assert.False(Active("UI Root/Playing"));

            Assert.True(host.Click("UI Root/Converter/List/craft0"));
            Assert.True(host.Click("UI Root/Converter/Add"));
            Assert.Equal(0, world.itemPackage.GetItemCount(Item.ripeWheat.id));
            Assert.Equal("item306", Icon("UI Root/Converter/Queue/Item0").spriteName);
            Assert.True(host.Click("UI Root/Converter/Fuel"));
            Assert.Equal("item5", Icon("UI Root/Converter/FuelDialog/Fuel0").spriteName);
            Assert.True(host.Click("UI Root/Converter/FuelDialog/Fuel0/Icon"));
            Assert.Equal(0, world.itemPackage.GetItemCount(5));
            Assert.True(world.itemConverterCtrl.IsConverterProcessing(new Vector3i(20, 71, 20)));

            host.Frames(50 * 6);
            Assert.True(converter.IsFinished(0));
            Assert.Equal("35", Text(host, "UI Root/Converter/Fuel/Left"));
            Assert.True(host.Click("UI Root/Converter/Queue/Item0/Icon"));
            Assert.Equal(1, world.itemPackage.GetItemCount(Item.bread.id));
            Assert.Empty(converter.GetQueue());
            Assert.True(host.Click("UI Root/Converter/Close"));
            Assert.True(Active("UI Root/Playing"));
            Assert.Empty(Engine.Exceptions);
        }

        // A chest keeps its contents by position; its window moves a stack from the package into the chest
        // and back.
        [Fact]
        public void AChestKeepsWhatIsMovedIntoItAndGivesItBack()
        {
            var host = new GameHost();
            var world = EnterWorld(host);
            world.itemPackage.AddItem(33, 5);
            Place(world, BlockType.Chest, 20, 70, 20);
            Place(world, BlockType.Chest, 22, 70, 20);
            Tap(world, 20, 71, 20);
            Assert.True(Active("UI Root/Chest"));
            Assert.True(host.Click("UI Root/Chest/PackageItems/Item0/Icon"));
            Assert.True(host.Click("UI Root/Chest/ChestItems/Item0/Icon"));
            Assert.Equal(0, world.itemPackage.GetItemCount(33));
            Assert.Equal("5", Text(host, "UI Root/Chest/ChestItems/Item0/Num"));
            Assert.True(host.Click("UI Root/Chest/Close"));

            Tap(world, 22, 71, 20);
            Assert.False(Icon("UI Root/Chest/ChestItems/Item0").enabled);
            Assert.True(host.Click("UI Root/Chest/Close"));
            Tap(world, 20, 71, 20);
            Assert.True(host.Click("UI Root/Chest/ChestItems/Item0/Icon"));
            Assert.True(host.Click("UI Root/Chest/PackageItems/Item0/Icon"));
            Assert.Equal(5, world.itemPackage.GetItemCount(33));
            Assert.False(Icon("UI Root/Chest/ChestItems/Item0").enabled);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
