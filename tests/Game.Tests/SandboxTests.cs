using System.IO;
using System.Linq;
using dalvinia.world;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // I15: the sandbox world, main, entered from the island menu.
    public class SandboxTests
    {
        [Fact]
        public void WorldGeneratesAndPlayerMovesFightsAndGathers()
        {
            var data = Path.Combine(Path.GetTempPath(), "sandbox-test");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            var host = new GameHost();
            host.Start("IslandMenu", data);
            Assert.True(host.Click("MAINMENU/Menu/Sandbox"));
            host.Frames(10);

            // The map: water at the edge, land inside, one ruin, the border walls and the ground chunks.
            var world = GameHost.Find("WORLD", false).GetComponent<UniversalWorld>();
            Assert.Equal(100, world.cells.Count);
            Assert.Equal(0f, world.cellColorsMap[0][0].cellType);
            Assert.Contains(world.cellColorsMap.SelectMany(c => c), c => c.cellType == 1f);
            Assert.Equal(16, world.cells.SelectMany(c => c).Count(c => c.monumentOccupied));
            Assert.NotEmpty(GameHost.Find("WORLD/Border", false).GetComponent<MeshFilter>().mesh.triangles);
            Assert.Equal(16, GameHost.Find("WORLD/Ground", false).transform.childCount);
            var player = world.player.transform;
            Assert.True(world.GetSurfaceColorAt(player.position) > 0);

            // A tap on the attack button swings at the creature in front.
            var creature = GameHost.Find("Creature", false).GetComponent<CWorldObjectBase>();
            Input.SetButton("AttackShort", true);
            host.Frames(1);
            Input.SetButton("AttackShort", false);
            host.Frames(15);
            Assert.Equal(22f, creature.parameters.health);

            // Walking away: the player moves and turns, and the creature hears the steps.
            var start = player.position;
            Input.SetAxis("Vertical", -1);
            host.Frames(30);
            Input.SetAxis("Vertical", 0);
            Assert.Equal(2.4f, Vector3.Distance(start, player.position), 2);
            Assert.True(GameHost.Find("Creature/Alarm", false) != null);
            Assert.Equal("谁在那儿？", GameHost.Find("Creature/Speech/Bubble", false).GetComponent<UnityEngine.UI.Text>().text);

            // The next swing hits no creature, so it chops the tree behind: one chunk of wood.
            Input.SetButton("AttackShort", true);
            host.Frames(1);
            Input.SetButton("AttackShort", false);
            host.Frames(15);
            Assert.Equal(22f, creature.parameters.health);
            Assert.Equal(2f, GameHost.Find("Tree", false).GetComponent<CGatherableObject>().parameters.health);
            Assert.NotNull(GameHost.Find("Wood(Clone)", false));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
