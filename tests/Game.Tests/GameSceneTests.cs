using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // B3, B4, B9, B10: a world entered through interlude, as MenuSelect enters it, into the game scene.
    public class GameSceneTests
    {
        static string NewDataRoot() => Path.Combine(Path.GetTempPath(), "gamescene-" + Path.GetRandomFileName());

        /// <summary>What MenuSelect.EnterWorld sets before it loads interlude; then frames until the world is built.</summary>
        static World EnterWorld(GameHost host, string data, bool fresh = true)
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
    }
}
