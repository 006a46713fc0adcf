using System.IO;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // I2 and I11: the island level as the host builds it.
    public class IslandTests
    {
        [Fact]
        public void NewGameGeneratesTheIslandAndPutsThePlayerOnTheShore()
        {
            var data = Path.Combine(Path.GetTempPath(), "island-" + Path.GetRandomFileName());
            var host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot2");
            host.Click("MAINMENU/ChooseMan/Start");
            host.Frames(60);

            var world = CGameManager.manager.world;
            var generator = world.GetComponent<MapGenerator>();
            Assert.InRange(world.worldSize, 150, 200);
            Assert.Equal(world.worldSize, world.cellColorsMap.Count);
            Assert.Equal(world.worldSize, world.cells.Count);
            Assert.NotEmpty(GameHost.Find("WORLD/Border", true).GetComponent<MeshFilter>().mesh.vertices);
            Assert.NotNull(GameHost.Find("Sand(Clone)", false) ?? GameHost.Find("Grass(Clone)", false));
            // Water all round: the map's edge and the flood-filled sea.
            Assert.Equal(0f, world.cellColorsMap[0][0].cellType);

            // The shore: the first land cell along z at the middle of the island.
            var at = CGameManager.manager.playerObject.transform.position;
            int x = Mathf.RoundToInt(at.x / world.cellSize), z = Mathf.RoundToInt(at.z / world.cellSize);
            Assert.Equal(world.worldSize / 2, x);
            Assert.True(world.cellColorsMap[x][z].cellType > 0);
            Assert.Equal(0f, world.cellColorsMap[x][z - 1].cellType);
            Directory.Delete(data, true);
        }
    }
}
