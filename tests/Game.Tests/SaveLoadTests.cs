using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // B22: a world changed, saved when the app is paused, and entered again after a restart of the host.
    public class SaveLoadTests
    {
        /// <summary>What MenuSelect.EnterWorld sets before it loads interlude; then frames until the world is built.</summary>
        static World EnterWorld(GameHost host, string data)
        {
            return GameSceneTests.EnterWorld(host, data);
        }

        /// <summary>Holds the item on the hotbar slot that shows it and places it on top of the column (x, z), as a tap does.</summary>
        static int Place(World world, int itemID, int x, int z)
        {
            // The hand's object comes with the scene's play part (block-play); without it a placeholder.
            if (world.handHolder.ojHand == null) world.handHolder.ojHand = new GameObject("Hand");
            int slot = System.Array.FindIndex(world.itemPackage.itemEntrys, 0, ItemPackage.SHORT_PACKAGE_COUNT, e => e.id == itemID);
            world.OnSetItemSelect(slot);
            int y = world.cytarenVib_Map.GetPrecipitationHeight(x, z);
            world.AddBlockAt(new Vector3(x - world.centerAxis.x + 0.5f, y - 0.01f - world.centerAxis.y, z - world.centerAxis.z + 0.5f));
            return y;
        }

        [Fact]
        public void AWorldPausedAndEnteredAgainAfterARestartHasItsBlocksPackageConvertersPortalsAndTime()
        {
            var data = Path.Combine(Path.GetTempPath(), "saveload-" + Path.GetRandomFileName());
            // The columns the blocks go on are plain ground for this seed (a plant on top takes the block in its place).
            GameSceneTests.SaveNewWorld(data, 12345);
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var map = world.cytarenVib_Map;
            int px = MathHelper.FastFloor(world.cytarenVib_Man.pos.x) + world.centerAxis.x;
            int pz = MathHelper.FastFloor(world.cytarenVib_Man.pos.z) + world.centerAxis.z;

            // Stone and a portal base in the package, both placed; a block dug; wood left over for an oven's fuel.
            world.itemPackage.AddItem(4, 5);
            world.itemPackage.AddItem((int)BlockType.PortalBase, 1);
            world.itemPackage.AddItem(5, 3);
            int stoneY = Place(world, 4, px + 4, pz);
            int portalY = Place(world, (int)BlockType.PortalBase, px, pz + 5);
            int dugY = map.GetPrecipitationHeight(px - 4, pz) - 1;
            world.blockRemover.RemoveBlockAt(px - 4, dugY, pz, false);
            var oven = new Vector3i(px, 40, pz - 5);
            world.itemConverterCtrl.Register(oven);
            Assert.True(world.itemConverterCtrl.GetItemConverterByPos(oven).AddFuel(5));
            Assert.Equal(BlockType.Stone, map.GetBlockType(px + 4, stoneY, pz));
            Assert.Equal(BlockType.PortalBase, map.GetBlockType(px, portalY, pz + 5));
            Assert.Equal(BlockType.Air, map.GetBlockType(px - 4, dugY, pz));
            int ticks = world.timeTicks = 5000;

            // The app goes to the background: OnApplicationPause saves; the host is started again on the same data.
            host.Execute("pause", TextWriter.Null);
            world = EnterWorld(new GameHost(), data);
            map = world.cytarenVib_Map;

            Assert.Equal(ticks, world.timeTicks);
            Assert.Equal(BlockType.Stone, map.GetBlockType(px + 4, stoneY, pz));
            Assert.Equal(BlockType.PortalBase, map.GetBlockType(px, portalY, pz + 5));
            Assert.Equal(BlockType.Air, map.GetBlockType(px - 4, dugY, pz));
            Assert.Equal(4, world.itemPackage.GetItemCount(4));
            Assert.Equal(2, world.itemPackage.GetItemCount(5));
            Assert.Equal(0, world.itemPackage.GetItemCount((int)BlockType.PortalBase));
            Assert.Equal(4, world.itemPackage.itemEntrys[0].id);
            Assert.Equal(40, world.itemConverterCtrl.GetItemConverterByPos(oven).GetFuel());
            var portals = world.portalController.GetPortalList(PortalType.Main);
            Assert.Single(portals);
            Assert.Equal("Portal1", portals[0].name.ToString());
            Assert.Equal(new Vector3i(px, portalY, pz + 5), portals[0].key);
            Directory.Delete(data, true);
        }
    }
}
