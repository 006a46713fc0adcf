using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // I3 and I4: the island level's map and the slot's save, as the host builds Island.
    public class IslandSaveMapTests
    {
        static GameHost NewGame(string data, int slot)
        {
            var host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot" + slot);
            host.Click("MAINMENU/ChooseMan/Start");
            host.Frames(60);
            return host;
        }

        [Fact]
        public void MapDrawsDiscoveredCellsAndShowsTheRuinOnceFound()
        {
            var data = Path.Combine(Path.GetTempPath(), "island-map-" + Path.GetRandomFileName());
            var host = NewGame(data, 1);
            var gm = CGameManager.manager;
            var ruin = GameHost.Find("WORLD/Monuments/Ruin(Clone)", false);
            var ruinMarker = GameHost.Find("CanvasPlayer/Map/View/Content/Image/RuinMarker(Clone)", true);
            Assert.False(ruinMarker.activeSelf);

            // Near the ruin (beside the cells it takes) its marker shows within the 2 s check.
            gm.playerObject.transform.position = ruin.transform.position + new Vector3(-6, 0, 0);
            host.Frames(110);
            Assert.True(ruinMarker.activeSelf);
            Assert.True(ruin.GetComponent<CPersistentMarkerPlacer>().parameters.boolVarible01);

            // What opening the map asks of the world: the cells around the player are discovered and drawn, the rest
            // is fog (250 cells of border around the island).
            var world = gm.world;
            world.UpdateMap();
            var texture = (Texture2D)GameHost.Find("CanvasPlayer/Map/View/Content/Image", true).GetComponent<Image>().material.mainTexture;
            Assert.Equal(world.worldSize + 500, texture.width);
            var at = gm.playerObject.transform.position;
            int x = Mathf.RoundToInt(at.x / world.cellSize), z = Mathf.RoundToInt(at.z / world.cellSize);
            var colour = System.Array.Find(gm.mapDrawer.colors, c => c.cellType == world.cellColorsMap[x][z].cellType).color;
            Assert.Equal(colour, texture.GetPixel(x + 250, z + 250));
            Assert.InRange(texture.GetPixel(250, 250).r, 0.15f, 0.2f);

            // A quest's marker call puts the waypoint on the ruin and shows its arrow.
            gm.mapDrawer.MoveCustomMarkerObjectToMarker(1);
            Assert.Equal(ruin.transform.position, GameHost.Find("Waypoint", false).transform.position);
            Assert.True(GameHost.Find("CanvasPlayer/HUD/WaypointArrow", true).activeSelf);

            // A tap on the open map, at the ruin's marker, puts the waypoint at the ruin.
            host.Click("CanvasPlayer/HUD/MapButton");
            host.Frames(5);
            var onMap = ruinMarker.transform.position;
            host.Execute(FormattableString.Invariant($"mouse {onMap.x} {onMap.y}"), TextWriter.Null);
            gm.mapDrawer.MoveCustomMarkerObject(Vector3.zero);
            Assert.True(host.Click("CanvasPlayer/Map/View/Content/Image"));
            var waypoint = GameHost.Find("Waypoint", false).transform.position;
            Assert.Equal(ruin.transform.position.x, waypoint.x, 1);
            Assert.Equal(ruin.transform.position.z, waypoint.z, 1);
            Directory.Delete(data, true);
        }

        [Fact]
        public void SavedGameComesBackAfterARestart()
        {
            var data = Path.Combine(Path.GetTempPath(), "island-save-" + Path.GetRandomFileName());
            var host = NewGame(data, 2);
            var gm = CGameManager.manager;
            var ruin = GameHost.Find("WORLD/Monuments/Ruin(Clone)", false);
            gm.playerObject.transform.position = ruin.transform.position + new Vector3(-6, 0, 0);
            host.Frames(110);
            // The camp's wood and note picked up.
            gm.playerObject.transform.position = GameHost.Find("WORLD/Monuments/Camp(Clone)/Wood", false).transform.position + new Vector3(0, 0, -1);
            host.Frames(60);
            Input.SetButton("PickItems", true);
            host.Frames(1);
            Input.SetButton("PickItems", false);
            host.Frames(60);
            // The camp's bush gathered by a tap, its rock broken by a blow.
            var camp = "WORLD/Monuments/Camp(Clone)/";
            gm.playerObject.transform.position = GameHost.Find(camp + "Bush", false).transform.position + new Vector3(-1, 0, 0);
            Assert.True(host.Tap(camp + "Bush"));
            GameHost.Find(camp + "Rock", false).SendMessage("TakeDamage", new CDamage(20, gm.playerObject));
            host.Frames(2);
            // Just before morning, hungry: the night turns to day 2 and the daily autosave writes slot 2.
            gm.playerStats.parameters.foodCurrent = 50;
            gm.dayNightCycle.currentDayTime = 5.95f;
            host.Frames(60);
            Assert.Equal(2, gm.dayNightCycle.currentDay);
            Assert.True(File.Exists(Path.Combine(data, "persistent", "2-quick_World.zip")));
            var world = gm.world;
            int size = world.worldSize;
            var cells = new float[size * size];
            for (int i = 0; i < size * size; i++) cells[i] = world.cellColorsMap[i / size][i % size].cellType;
            var playerAt = gm.playerObject.transform.position;
            var ruinAt = ruin.transform.position;

            // A restart, and slot 2 loaded from the menu.
            host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/LoadGame");
            host.Click("MAINMENU/LoadHistory/Slot2");
            host.Frames(120);
            gm = CGameManager.manager;
            world = gm.world;
            Assert.Equal(size, world.worldSize);
            // The ground is generated again as the saved island: the same cells.
            var ground = world.GetComponent<MapGenerator>().cellMap;
            for (int i = 0; i < size * size; i++) Assert.Equal((cells[i], cells[i]), (world.cellColorsMap[i / size][i % size].cellType, ground[i / size][i % size].cellType));
            Assert.Equal(playerAt, gm.playerObject.transform.position);
            Assert.Equal(2, gm.dayNightCycle.currentDay);
            Assert.InRange(gm.playerStats.parameters.foodCurrent, 45, 50);
            ruin = GameHost.Find("WORLD/Monuments/Ruin(Clone)", false);
            Assert.Equal(ruinAt, ruin.transform.position);
            Assert.True(ruin.GetComponent<CPersistentMarkerPlacer>().parameters.boolVarible01);
            Assert.True(GameHost.Find("CanvasPlayer/Map/View/Content/Image/RuinMarker(Clone)", true).activeSelf);
            // The items picked up stay gone, and every later object of the monuments gets its own parameters back.
            Assert.All(GameHost.Find("WORLD/Monuments/Camp(Clone)", false).GetComponentsInChildren<CPickableItem>(true), i => Assert.False(i.gameObject.activeSelf));
            // The bush shows gathered and the rock broken, as their saved parameters say.
            Assert.False(GameHost.Find(camp + "Bush/Berries", true).activeSelf);
            Assert.False(GameHost.Find(camp + "Bush", false).GetComponent<BoxCollider>().enabled);
            Assert.True(GameHost.Find(camp + "Rock", false).GetComponent<CGatherableObject>().objectHarvestedState.activeSelf);
            var locked = GameHost.Find("WORLD/Monuments/Hideout(Clone)/LockedChest", false).GetComponent<CChestContainer>().parameters;
            Assert.Equal((13, 2, true), (locked.ItemsContentById[0].id, locked.ItemsContentById[0].count, locked.armed));
            Directory.Delete(data, true);
        }
    }
}
