using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // I2 and I11: the island level as the host builds it, reached from the menu's new game.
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

        [Fact]
        public void DayNightWeatherAndMusicFollowTheClock()
        {
            var data = Path.Combine(Path.GetTempPath(), "island-day-" + Path.GetRandomFileName());
            var host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot1");
            host.Click("MAINMENU/ChooseMan/Start");
            host.Frames(60);
            var gm = CGameManager.manager;
            var cycle = gm.dayNightCycle;
            var cloud = GameHost.Find("DAYNIGHT/Clouds/Cloud0", false).transform;
            float cloudZ = cloud.position.z;

            // Day at 10:30: the clock runs, the sun fades in, the day sky.
            host.Frames(200);
            Assert.InRange(cycle.currentDayTime, 12.5f, 12.6f);
            Assert.Matches(@"^12:\d\d , 天数 : 1$", cycle.text.text);
            Assert.Equal(cycle.currentDayTime * 15 - 15, gm.clock.clockTimeRotator.transform.rotation.eulerAngles.z, 0);
            Assert.Equal("Night", gm.clock.timeSegmetRenderers[0].material.name);
            Assert.Equal("Evening", gm.clock.timeSegmetRenderers[10].material.name);
            Assert.Equal("Day", gm.clock.timeSegmetRenderers[5].material.name);
            Assert.InRange(cycle.directionalLight.intensity, 0.68f, 0.7f);
            Near(cycle.dayAmbientSkyColor, RenderSettings.ambientSkyColor);
            Assert.Equal(cloudZ + 2f, cloud.position.z, 1);

            // An enemy nearby raises the music's enemy count.
            GameHost.Find("DAYNIGHT/EnemyAutoSpot", true).SetActive(true);
            host.Frames(250);
            Assert.True(cycle.spottedEnemies > 20);

            // Evening: night falls. The creatures are put away, so that no enemy is about.
            foreach (var go in Engine.AllObjects(false).Where(o => o.GetComponent<CAIBase>() != null || o.name == "EnemySpawner").ToList())
                go.SetActive(false);
            cycle.currentDayTime = 17.95f;
            host.Frames(250);
            Assert.InRange(cycle.directionalLight.intensity, 0.1f, 0.12f);
            Near(cycle.nightAmbientSkyColor, RenderSettings.ambientSkyColor);

            // Rain comes and goes; by then no enemy is about and the music calms.
            cycle.weatherPeriod = 0.5f;
            var rain = gm.weather.rainParticleSystem;
            for (int i = 0; i < 300 && !rain.isPlaying; i++) host.Frames(25);
            Assert.Equal(EWeatherStates.rain, cycle.weatherCurrent);
            Assert.InRange(rain.emission.rateOverTime.constant, 15, 135);
            for (int i = 0; i < 300 && rain.isPlaying; i++) host.Frames(25);
            Assert.Equal(EWeatherStates.normal, cycle.weatherCurrent);
            Assert.Equal(0, cycle.spottedEnemies);

            // The player walks into grass: it sways faster for a second.
            var grass = GameHost.Find("GrassPatch(Clone)", false);
            gm.playerObject.transform.position = grass.transform.position;
            host.Frames(2);
            var sway = grass.GetComponent<CGrassDistortion>();
            Assert.Equal(200, sway.rend.material.GetInt("_Speed"));
            host.Frames(60);
            Assert.Equal(20, sway.rend.material.GetInt("_Speed"));
            Directory.Delete(data, true);
        }

        static void Near(Color expected, Color actual)
        {
            Assert.InRange(actual.r, expected.r - 0.02f, expected.r + 0.02f);
            Assert.InRange(actual.b, expected.b - 0.02f, expected.b + 0.02f);
        }
    }
}
