using System.IO;
using System.Linq;
using Host;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // B12: World's ItemConverter with the recipe table: the result is added and the materials
    // taken; a recipe whose blueprint is locked is refused. (Driven without the game scene, which
    // is not built yet: the converter over a new package, as World.Awake makes them.)
    public class CraftingTests
    {
        [Fact]
        public void CraftingAddsTheResultTakesTheMaterialsAndALockedBlueprintRefuses()
        {
            var data = Path.Combine(Path.GetTempPath(), "crafting-" + Path.GetRandomFileName());
            new GameHost().Start("MenuScene", data);
            CompundTable.Init();
            var package = new ItemPackage();
            var converter = new ItemConverter(package);

            var planks = CompundTable.handCompounds.First(c => c.itemTo == 33);
            package.AddItem(5, 1);
            Assert.True(converter.IsCompoundOk(planks));
            converter.Convert(planks);
            Assert.Equal(4, package.GetItemCount(33));
            Assert.Equal(0, package.GetItemCount(5));
            // The hotbar keeps the used-up wood (to offer more of it); the planks come next.
            Assert.Equal((5, 0), (package.GetItemPackageEntry(0).id, package.GetItemPackageEntry(0).count));
            Assert.Equal((33, 4), (package.GetItemPackageEntry(1).id, package.GetItemPackageEntry(1).count));
            Assert.False(converter.IsCompoundOk(planks));

            var pickaxe = CompundTable.craftingTableCompounds.First(c => c.itemTo == Item.darkIronPickaxe.id);
            package.AddItem(Item.darkIronOre.id, 3);
            package.AddItem(Item.woodStick.id, 2);
            Assert.Equal(2, converter.GetConvertType(pickaxe, false));
            Assert.False(converter.IsCompoundOk(pickaxe));
            Assert.Empty(Engine.Exceptions);
            Directory.Delete(data, true);
        }
    }
}
