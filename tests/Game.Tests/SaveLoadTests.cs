using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A world changed, left behind by a jump and come back to, saved when the app is paused, and entered again
    // after a restart of the host.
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
        public void AWorldPausedAndEnteredAgainAfterARestartHasItsBlocksPackageConvertersPortalsChestsSkillsMountsShopAndTime()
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
            // A bed on a chunk's edge, its head in the next chunk.
            world.itemPackage.AddItem((int)BlockType.BedFeet, 1);
            int bedY = Place(world, (int)BlockType.BedFeet, px, pz | 15);
            Assert.Equal(BlockType.BedHead, map.GetBlockType(px, bedY, (pz | 15) + 1));
            int dugY = map.GetPrecipitationHeight(px - 4, pz) - 1;
            world.blockRemover.RemoveBlockAt(px - 4, dugY, pz, false);
            var oven = new Vector3i(px, 40, pz - 5);
            world.itemConverterCtrl.Register(oven);
            Assert.True(world.itemConverterCtrl.GetItemConverterByPos(oven).AddFuel(5));
            Assert.Equal(BlockType.Stone, map.GetBlockType(px + 4, stoneY, pz));
            Assert.Equal(BlockType.PortalBase, map.GetBlockType(px, portalY, pz + 5));
            Assert.Equal(BlockType.Air, map.GetBlockType(px - 4, dugY, pz));

            // At night (no random tick marks the chunk) grass in the next chunk is ploughed; sand goes into a chest; level 2 gives the
            // points for two nodes of route 1; the horse is tamed and selected; a sale is sold out, the shop's day over.
            DayNightCycleController.instance.SetTime(world.timeTicks = 4400);
            int farmY = map.GetPrecipitationHeight(px + 8, pz - 6) - 1;
            world.SetDirtToFarmland(new Vector3i(px + 8, farmY, pz - 6) - world.centerAxis);
            Assert.Equal(BlockType.FarmLand, map.GetBlockType(px + 8, farmY, pz - 6));
            world.itemPackage.AddItem(6, 3);
            var chest = new Vector3i(px, 41, pz - 5);
            var sand = Array.Find(world.itemPackage.itemEntrys, e => e.id == 6);
            world.chestPackageController.MoveToChest(sand, world.chestPackageController.GetChestPackage(chest), world.itemPackage);
            var skills = world.cytarenVib_Man.skillMgr_SM;
            skills.AddExperience(50 + 80);
            Assert.True(host.Click("UI Root/Playing/Buttons/Skills"));
            Assert.True(host.Click("UI Root/Skills/Route1/Node0"));
            Assert.True(host.Click("UI Root/Skills/Route1/Node1"));
            Assert.Equal(0, skills.SkillPoints);
            int horse = Array.IndexOf(TamedEntityManager.kinds, AnimalType.horse);
            world.tamedEntityManager.UnlockTamedEntity(horse);
            world.tamedEntityManager.selectedEntity = horse;
            world.tamedEntityManager.entitiesCanBeTamed[horse].summoningFavorability = 6;
            var sales = Enumerable.Range(0, 10).Select(i => world.shop.GetSaleEntry(i).id).ToArray();
            world.shop.GetSaleEntry(0).isSoldOut = true;
            var refresh = world.shop.LastRefreshTime = DateTime.Now.AddDays(-1);

            // A cow beside the player, as AnimalCreator makes the requests it is given, standing there a frame.
            var cowAt = new Vector3(px + 2.5f, map.GetPrecipitationHeight(px + 2, pz + 2), pz + 2.5f);
            AnimalCreator.instance.AddCreateRequest(new AnimalCreateRequest(AnimalType.cow, cowAt - (Vector3)world.centerAxis, Quaternion.identity, 10));
            host.Frames(1);

            // A jump ten chunks away leaves these chunks behind (their cow with them); one back brings them in again.
            var home = world.cytarenVib_Man.pos + (Vector3)world.centerAxis;
            foreach (var to in new[] { home - new Vector3(160, 0, 0), home })
            {
                world.TransportPlayer(to);
                for (int i = 0; i < 300 && !world.isLoaded; i++) host.Frames(1);
            }
            int ticks = world.timeTicks = 5000;

            // The app goes to the background: OnApplicationPause saves; the host is started again on the same data.
            host.Execute("pause", TextWriter.Null);
            world = EnterWorld(host = new GameHost(), data);
            map = world.cytarenVib_Map;

            Assert.Equal(ticks, world.timeTicks);
            // The cow is there again, once, near where it stood.
            Assert.Single(AnimalCreator.instance.usingEntityTable[(int)AnimalType.cow], e => Vector3.Distance(e.pos + (Vector3)world.centerAxis, cowAt) < 4);
            Assert.Equal(BlockType.Stone, map.GetBlockType(px + 4, stoneY, pz));
            Assert.Equal(BlockType.PortalBase, map.GetBlockType(px, portalY, pz + 5));
            Assert.Equal(BlockType.Air, map.GetBlockType(px - 4, dugY, pz));
            Assert.Equal(BlockType.BedHead, map.GetBlockType(px, bedY, (pz | 15) + 1));
            Assert.Equal(4, world.itemPackage.GetItemCount(4));
            Assert.Equal(2, world.itemPackage.GetItemCount(5));
            Assert.Equal(0, world.itemPackage.GetItemCount((int)BlockType.PortalBase));
            Assert.Equal(4, world.itemPackage.itemEntrys[0].id);
            Assert.Equal(40, world.itemConverterCtrl.GetItemConverterByPos(oven).GetFuel());
            var portals = world.portalController.GetPortalList(PortalType.Main);
            Assert.Single(portals);
            Assert.Equal("Portal1", portals[0].name.ToString());
            Assert.Equal(new Vector3i(px, portalY, pz + 5), portals[0].key);
            Assert.Equal(BlockType.FarmLand, map.GetBlockType(px + 8, farmY, pz - 6));
            var slot = world.chestPackageController.GetChestPackage(chest)[0];
            Assert.Equal((6, 3), (slot.id, slot.count));
            skills = world.cytarenVib_Man.skillMgr_SM;
            var route = skills.skillTree.combatSkills.routes[1];
            Assert.Equal((1, 1, 1, 0), (route[0].level, route[1].level, skills.skillTree.combatSkills.selected, skills.SkillPoints));
            Assert.Equal((EnchantType.Ice, ProjectileType.IceLance, GainType.None), (skills.enchantType, skills.magicType, skills.gainType));
            Assert.Equal((horse, 6), (world.tamedEntityManager.selectedEntity, world.tamedEntityManager.entitiesCanBeTamed[horse].summoningFavorability));
            Assert.True(host.Click("UI Root/Playing/Buttons/Mount"));
            Assert.Equal(AnimalType.horse, world.cytarenVib_Man.ridingEntity.animalType);
            Assert.Equal(sales, Enumerable.Range(0, 10).Select(i => world.shop.GetSaleEntry(i).id));
            Assert.True(world.shop.GetSaleEntry(0).isSoldOut);
            Assert.Equal(refresh, world.shop.LastRefreshTime);
            // The day over, the shop picks new sales with the level loaded: the level 2 sale among them.
            Assert.True(host.Click("UI Root/Playing/Buttons/Shop"));
            Assert.Contains(Enumerable.Range(0, 10), i => world.shop.GetSaleEntry(i).itemID == Item.amethystOre.id);
            Directory.Delete(data, true);
        }
    }
}
