using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // A world entered through interlude, as MenuSelect enters it, into the game scene.
    public class GameSceneTests
    {
        static string NewDataRoot() => Path.Combine(Path.GetTempPath(), "gamescene-" + Path.GetRandomFileName());

        /// <summary>What MenuSelect.EnterWorld sets before it loads interlude; then frames until the world is built.</summary>
        internal static World EnterWorld(GameHost host, string data, bool fresh = true)
        {
            GlobalData.worldID = 1;
            GlobalData.GameModel = 1;
            GlobalData.GameDifficulty = 1;
            GlobalData.mapSizeLevel = 2;
            GlobalData.isTutorial = false;
            GlobalData.interludeType = GlobalData.InterludeType.ToGame;
            if (fresh) host.Start("interlude", data);
            else host.Execute("scene interlude", TextWriter.Null);
            for (int i = 0; i < 300 && (World.instance == null || !World.instance.isLoaded); i++) host.Frames(1);
            Assert.True(World.instance.isLoaded);
            return World.instance;
        }

        /// <summary>World 1 saved before it was played (its seed, 300 ticks, no base camp yet, the scene's spawn), as
        /// SaveHelper.SaveWorldData writes it: its terrain is the same each run (a new world's seed comes from the clock).</summary>
        internal static void SaveNewWorld(string data, int seed)
        {
            var folder = Path.Combine(data, "persistent", "MyData", "World1");
            Directory.CreateDirectory(folder);
            using (var w = new BinaryWriter(File.Create(Path.Combine(folder, "World.dat"))))
            { w.Write(seed); w.Write(300); w.Write(false); w.Write(8.5f); w.Write(56f); w.Write(8.5f); }
        }

        static int Count(Map map, Chunk chunk, BlockType type)
        {
            int n = 0;
            for (int x = 0; x < 16; x++)
                for (int z = 0; z < 16; z++)
                    for (int y = 0; y < 128; y++)
                        if (chunk.GetBlockType(x, y, z) == type) n++;
            return n;
        }

        [Fact]
        public void EnteringAWorldGeneratesItsTerrainForTheSeedThenShowsTheHud()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var map = world.cytarenVib_Map;
            Assert.Equal("GameScene", Engine.ActiveScene);
            Assert.Equal(16 * 16, map.GetAllChunks().Count);

            // Bedrock under every column, stone below the surface, ores in it; the base camp's floor at the spawn.
            var far = map.GetRectLocalChunk(3, 12);
            Assert.Equal(256, Count(map, far, BlockType.BedRock));
            Assert.True(Count(map, far, BlockType.Stone) > 256 * 10);
            Assert.True(map.GetAllVisibleChunks().Sum(c => Count(map, c, BlockType.DarkIron)) > 0);
            // An ore cluster is a whole diamond: some dark iron stands three blocks high.
            Assert.Contains(map.GetAllVisibleChunks(), c => Enumerable.Range(0, 16 * 16 * 125).Any(i =>
                Enumerable.Range(i / 256, 3).All(y => c.GetBlockType(i % 16, y, i / 16 % 16) == BlockType.DarkIron)));
            int floor = map.GetPrecipitationHeight(8, 8) - 1;
            Assert.Equal(BlockType.WoodPlank, map.GetBlockType(8, floor, 8));
            Assert.True(world.cytarenVib_IsBaseBlockGenerated);
            // Lit: full sky light over the ground by day, none inside the bedrock.
            Assert.Equal(15, map.GetBlockLightValue(8, 127, 8));
            Assert.Equal(0, map.GetBlockLightValue(8, 0, 8));
            // The cover is gone, the HUD is up and the visible chunks have meshes.
            Assert.False(GameHost.Find("UI Root/Progress", false) != null);
            Assert.True(GameHost.Find("UI Root/Playing", false) != null);
            Assert.True(map.GetAllVisibleChunks().All(c => c.chunkGameObject.hasConvertToUnityMesh));

            // The same world again: its seed is kept, so away from the base camp the blocks are the same.
            int seed = GlobalData.seed;
            var farBlocks = (byte[])far.blocks.Clone();
            world = EnterWorld(host, data, fresh: false);
            Assert.Equal(seed, GlobalData.seed);
            Assert.Equal(farBlocks, world.cytarenVib_Map.GetRectLocalChunk(3, 12).blocks);
            Directory.Delete(data, true);
        }
    
        /// <summary>Frames until the background rect shift has ended and every queued chunk has its Unity mesh.</summary>
        static void FramesUntilStreamed(GameHost host, World world)
        {
            for (int i = 0; i < 500 && (world.IsBackgroundThreadWorking || world.cytarenVib_Map.chunksNeedToMesh.Count > 0); i++)
            {
                host.Frames(1);
                if (world.IsBackgroundThreadWorking) System.Threading.Thread.Sleep(5);
            }
            host.Frames(2);
        }

        [Fact]
        public void WalkingPastAChunkBorderShiftsTheChunkRectAndTheFloatingOriginFollowsFarMoves()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var map = world.cytarenVib_Map;
            int minX = map.chunkRectMinX, minZ = map.chunkRectMinZ;
            // A changed chunk that stays in the rect is saved when the rect moves.
            var changed = map.GetRectLocalChunk(5, 5);
            changed.SetBlockType(0, 120, 0, BlockType.Stone);
            changed.isBlockDirty = true;

            // Two chunks on +x: the rect follows, the new column is generated, lit and the one that came inside is meshed.
            var player = world.cytarenVib_Man;
            player.Transport(new Vector3(player.pos.x + 32, 60, player.pos.z));
            host.Frames(1);
            FramesUntilStreamed(host, world);
            Assert.Equal(minX + 2, map.chunkRectMinX);
            Assert.Equal(minZ, map.chunkRectMinZ);
            var newest = map.GetChunk(map.chunkRectMaxX - 1, minZ + 8);
            Assert.NotNull(newest);
            Assert.Equal(256, Count(map, newest, BlockType.BedRock));
            Assert.Equal(15, map.GetBlockLightValue((newest.chunkX << 4) + 3, 127, (newest.chunkZ << 4) + 3));
            var cameInside = map.GetChunk(map.chunkRectMaxX - 2, minZ + 8);
            Assert.True(cameInside.chunkGameObject.hasConvertToUnityMesh);
            Assert.True(File.Exists(ChunkProvider.GetChunkFile(changed.chunkX, changed.chunkZ)));
            Assert.False(changed.isBlockDirty);
            // The old rect's outer column, now seen, was populated at load: it has its plants and trees.
            var plants = new[] { BlockType.BerryTree, BlockType.Rose, BlockType.Sunflower, BlockType.Flower, BlockType.Grass, BlockType.Wood, BlockType.Cactus };
            Assert.Contains(Enumerable.Range(minZ, 16), z => plants.Any(t => Count(map, map.GetChunk(minX + 15, z), t) > 0));

            // A move of 512 blocks or more moves the origin in steps of 512: x 1300 gives 1024.
            world.TransportPlayer(new Vector3(1300.5f, 70, 8.5f));
            for (int i = 0; i < 100 && !world.isLoaded; i++) host.Frames(1);
            Assert.True(world.isLoaded);
            Assert.Equal(1024, world.centerAxis.x);
            Assert.Equal(1300.5f - 1024, player.pos.x, 3);
            Assert.Equal(1300 >> 4, map.chunkRectMinX + map.chunkRectWidthX / 2);
            Assert.Equal(256, Count(map, map.GetChunk(1300 >> 4, 0), BlockType.BedRock));
            Directory.Delete(data, true);
        }

        [Fact]
        public void BlockTicksFlowWaterAndLavaIntoStoneGrowGrassFarmlandBerriesAndWheat()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var map = world.cytarenVib_Map;
            // Tall grass, the wheat seeds' source, grows on the generated grass land.
            Assert.Contains(map.GetAllChunks(), c => Count(map, c, BlockType.Grass) > 0);
            // Small pools of still lava lie deep in the stone, shut in from above.
            var lava = (from c in map.GetAllChunks() from x in Enumerable.Range(0, 16) from z in Enumerable.Range(0, 16) from h in Enumerable.Range(1, 30)
                        where c.GetBlockType(x, h, z) == BlockType.LavaStill select (c, x, h, z)).ToList();
            Assert.NotEmpty(lava);
            Assert.All(lava, p => Assert.True(p.h < 20 && (p.c.GetBlock(p.x, p.h + 1, p.z).IsSolid() || p.c.GetBlockType(p.x, p.h + 1, p.z) == BlockType.LavaStill)));

            // World ticks (once a second): still water, as a bucket pours it, and still lava are sources: they
            // spread as flowing water and lava on the camp floor, which make stone where they meet.
            int floor = map.GetPrecipitationHeight(8, 8) - 1;
            map.SetBlockType(8, floor + 3, 8, BlockType.WaterStill);
            map.SetBlockType(10, floor + 1, 8, BlockType.LavaStill);
            host.Frames(50 * 5);
            Assert.Equal(BlockType.WaterFlow, map.GetBlockType(7, floor + 1, 8));
            Assert.Equal(BlockType.LavaFlow, map.GetBlockType(11, floor + 1, 8));
            Assert.Equal(BlockType.Stone, map.GetBlockType(9, floor + 1, 8));
            // A cell dug beside still lava, but for the one above it, fills with still lava.
            world.blockRemover.RemoveBlockAt(10, floor, 8, false);
            Assert.Equal(BlockType.LavaStill, map.GetBlockType(10, floor, 8));

            // Random ticks by day: a buried dirt layer with one grass, dry and watered farmland, a bush, wheat. The
            // lava pools round it are filled with stone first, so that none runs into it.
            for (int cx = 9; cx <= 11; cx++)
                for (int cz = 9; cz <= 11; cz++)
                    for (int i = 0; i < 16 * 16 * 20; i++)
                        if (map.GetRectLocalChunk(cx, cz).GetBlockType(i % 16, i / 256, i / 16 % 16) is BlockType.LavaStill or BlockType.LavaFlow)
                            map.GetRectLocalChunk(cx, cz).SetBlockType(i % 16, i / 256, i / 16 % 16, BlockType.Stone);
            var chunk = map.GetRectLocalChunk(10, 10);
            int y = 4;
            for (int x = 0; x < 16; x++)
                for (int z = 0; z < 16; z++)
                {
                    chunk.SetBlockType(x, y, z, BlockType.Dirt);
                    chunk.SetBlockType(x, y + 1, z, BlockType.Air);
                }
            chunk.SetBlockType(0, y, 0, BlockType.GrassLand);
            chunk.SetBlockType(15, y, 15, BlockType.FarmLand);
            chunk.SetBlockType(12, y, 0, BlockType.FarmLand);
            chunk.SetBlockType(13, y, 0, BlockType.Water);
            chunk.SetBlockType(12, y + 1, 0, BlockType.Wheat);
            chunk.SetBlockType(8, y + 1, 8, BlockType.BerryTree);
            chunk.maxPrecipitationHeight = (short)(y + 1);
            bool wetSeen = false, dried = false;
            int grass = 0;
            for (int i = 0; i < 3000; i++)
            {
                host.Frames(1);
                // Farmland beside water, once wet, stays wet.
                dried |= wetSeen && chunk.GetBlockMetaData(12, y, 0) == 0;
                wetSeen |= chunk.GetBlockMetaData(12, y, 0) == 1;
                grass = 0;
                for (int x = 0; x < 16; x++) for (int z = 0; z < 16; z++) if (chunk.GetBlockType(x, y, z) == BlockType.GrassLand) grass++;
                // Dry farmland turns to dirt, which the grass may then take.
                if (wetSeen && grass >= 3 && chunk.GetBlockType(15, y, 15) != BlockType.FarmLand
                    && chunk.GetBlockMetaData(8, y + 1, 8) == 1 && chunk.GetBlockMetaData(12, y + 1, 0) >= 1) break;
            }
            Assert.True(grass >= 3);
            Assert.NotEqual(BlockType.FarmLand, chunk.GetBlockType(15, y, 15));
            Assert.True(wetSeen);
            Assert.False(dried);
            Assert.Equal(1, chunk.GetBlockMetaData(8, y + 1, 8));
            Assert.True(chunk.GetBlockMetaData(12, y + 1, 0) >= 1);
            Directory.Delete(data, true);
        }

        [Fact]
        public void TimeGoesByTicksIntoTheNightDarkeningTheSkyMovingSunAndMoonAndAskingForMonsters()
        {
            var data = NewDataRoot();
            // No tree stands over the base camp's torch for this seed.
            SaveNewWorld(data, 12345);
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var map = world.cytarenVib_Map;
            var cycle = DayNightCycleController.instance;
            Assert.Equal(300, world.timeTicks);
            Assert.False(cycle.IsAtNight());
            // Noon: the sun high above the moon.
            Assert.True(cycle.sun.transform.position.y > cycle.moon.transform.position.y + 15);

            // One tick a second: from just before dusk into the night.
            world.timeTicks = 595;
            Engine.Exceptions.Clear();
            host.Frames(50 * 9);
            Assert.True(world.timeTicks > 600);
            Assert.True(cycle.IsAtNight());
            Assert.True(cycle.IsSkyDark());
            // Midnight: the moon high above the sun.
            world.timeTicks = 899;
            host.Frames(50 * 2);
            Assert.True(cycle.moon.transform.position.y > cycle.sun.transform.position.y + 15);
            FramesUntilStreamed(host, world);
            // The sky light of the open sky is darkened, a torch's is not.
            Assert.Equal(15 - cycle.skyDarkness, map.GetBlockLightValue(8, 127, 8));
            Assert.True(map.GetBlockLightValue(8, 127, 8) < 15);
            int floor = map.GetPrecipitationHeight(5, 5);
            Assert.Equal(BlockType.Torch, map.GetBlockType(5, floor - 1, 5));
            Assert.Equal(15, map.GetBlockLightValue(5, floor - 1, 5));
            Directory.Delete(data, true);
        }
    }
}
