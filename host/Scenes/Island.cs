// The island game's level scene, Island, which CMainMenu loads for a new or saved game: the game manager and what it
// holds, the level script, the world that generates the island, the player, camera, day/night and weather, and the
// HUD parts the core scripts use. ChristmasIslandScene is built by the same code with CGameLevelIsland as its level.
// Other parts (player controls, items, creatures, quests, map, saving) are added by their own files: each is a
// `partial class Island` that implements one of the Add* hooks below and fills in the Parts it needs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host.Scenes
{
    public partial class Island : ISceneBuilder
    {
        public string Name => "Island";

        public void Build() => Build(false);

        /// <summary>What the core made, for the parts that others add.</summary>
        public class Parts
        {
            /// <summary>True for ChristmasIslandScene (CGameLevelIsland), false for Island (CGameLevelBase).</summary>
            public bool separateIsland;
            public GameObject gameManagerObject;
            public CGameManager manager;
            public GameObject worldObject;
            public CWorld world;
            public MapGenerator mapGenerator;
            public MapObjectsPlacer mapObjectsPlacer;
            public GameObject level;
            public GameObject player;
            public ZPlayerInteraction playerInteraction;
            public CPlayerStats playerStats;
            public Camera camera;
            public CDayNightCycle dayNightCycle;
            public CWeather weather;
            public GameObject canvas;
            public GameObject hud;
        }

        /// <summary>Builds the core, then lets each added part put in its own objects.</summary>
        public static Parts Build(bool separateIsland)
        {
            var p = new Parts { separateIsland = separateIsland };
            Core(p);
            AddPlayer(p);
            AddItems(p);
            AddCreatures(p);
            AddQuests(p);
            AddMap(p);
            AddSaveLoad(p);
            AddWorldHelpers(p);
            AddCraft(p);
            return p;
        }

        // Hooks for the parts others add, each in its own file (IslandPlayer.cs, IslandItems.cs, ...).
        static partial void AddPlayer(Parts p);
        static partial void AddItems(Parts p);
        static partial void AddCreatures(Parts p);
        static partial void AddQuests(Parts p);
        static partial void AddMap(Parts p);
        static partial void AddSaveLoad(Parts p);
        static partial void AddWorldHelpers(Parts p);
        static partial void AddCraft(Parts p);

        // ---------------------------------------------------------------- core
        static void Core(Parts p)
        {
            // Roots wake in the order they are made: the manager first, as the other scripts find it in Awake.
            p.gameManagerObject = new GameObject("GAMEMANAGER");
            p.manager = p.gameManagerObject.AddComponent<CGameManager>();
            // The player's looks: the skins chosen from in the menu.
            var skins = p.gameManagerObject.AddComponent<WyChangemeshrender>();
            skins.WYchange = new[] { new Material((Shader)null) { name = "Skin0" }, new Material((Shader)null) { name = "Skin1" } };

            CoreHud(p);
            CoreWorld(p);
            CorePlayer(p);
            CoreDayNight(p);

            p.level = new GameObject("LEVEL");
            var vehicle = Prefab("Raft");
            if (p.separateIsland)
            {
                var level = p.level.AddComponent<CGameLevelIsland>();
                level.vehicle = vehicle;
            }
            else
            {
                var level = p.level.AddComponent<CGameLevelBase>();
                level.vehicle = vehicle;
                level.jiaochengbutton = Child(p.hud, "Tutorial");
                level.hlep = Child(p.hud, "Help");
            }
        }

        static void CoreHud(Parts p)
        {
            var gm = p.manager;
            p.canvas = gm.canvasPlayer = new GameObject("CanvasPlayer");
            p.canvas.AddComponent<RectTransform>();
            p.hud = Child(p.canvas, "HUD");
            // Shown by the level script once the island is ready.
            gm.playerControlUI = Panel(p.hud, "PlayerControl");
            gm.OptionsButton = Panel(p.hud, "Options");
            // Up while the separate island loads; the main island shows it only on the way there.
            gm.uiLoadingScreen = Child(p.canvas, "LoadingScreen");
            gm.uiLoadingScreen.SetActive(p.separateIsland);
            Label(gm.uiLoadingScreen, "Text").GetComponent<Text>().text = "Loading";
            gm.uiSavingMessage = Panel(p.canvas, "SavingMessage");
            Label(gm.uiSavingMessage, "Text").GetComponent<Text>().text = "Saving";
        }

        static void CoreWorld(Parts p)
        {
            // The island: MapObjectsPlacer has MapGenerator generate the map on Start and puts a surface on each land
            // cell, cellGap apart, and the border wall around; CWorld takes that map as its cells.
            var go = p.worldObject = new GameObject("WORLD");
            p.mapGenerator = go.AddComponent<MapGenerator>();
            p.mapGenerator.isIsland = true;
            p.mapGenerator.Ramp = Ramp();
            // CWorld starts between MapGenerator (the map's size) and MapObjectsPlacer (the generation).
            var world = p.world = p.manager.world = go.AddComponent<CWorld>();
            go.AddComponent<MeshRenderer>();
            p.mapObjectsPlacer = go.AddComponent<MapObjectsPlacer>();
            p.mapObjectsPlacer.cellGap = 2f;
            p.mapObjectsPlacer.surfaces = new List<GameObject> { Prefab("Sand"), Prefab("Grass"), Prefab("Poison"), Prefab("Rocks") };
            var border = p.mapObjectsPlacer.borderMeshObject = Child(go, "Border");
            border.AddComponent<MeshFilter>();
            border.AddComponent<MeshCollider>();
            // Grass patches on grass cells sway when something walks through them.
            var grass = Prefab("GrassPatch");
            var grassSpawn = grass.AddComponent<CSpawnableObject>();
            grassSpawn.cellSpawnType = 0.5f;
            grassSpawn.spawnChance = 500;
            var grassCollider = grass.AddComponent<BoxCollider>();
            grassCollider.isTrigger = true;
            grassCollider.size = new Vector3(2, 1, 2);
            var grassSway = grass.AddComponent<CGrassDistortion>();
            grassSway.rend = grass.AddComponent<MeshRenderer>();
            p.mapObjectsPlacer.nonInteractiveObjects.Add(grassSpawn);

            world.cellSize = 2f;
            world.cellsTransform = Child(go, "Cells").transform;
            world.monumentsTransform = Child(go, "Monuments").transform;
        }

        static void CorePlayer(Parts p)
        {
            var gm = p.manager;
            var player = p.player = gm.playerObject = p.world.player = new GameObject("Player");
            player.tag = "Player";
            var collider = player.AddComponent<CapsuleCollider>();
            collider.height = 2f;
            collider.center = new Vector3(0, 1, 0);
            player.AddComponent<Rigidbody>();
            var model = Child(player, "Model");
            var interaction = p.playerInteraction = gm.playerInteraction = player.AddComponent<ZPlayerInteraction>();
            interaction.graphicModel = model;
            interaction.animController = model.AddComponent<Animator>();
            var stats = p.playerStats = gm.playerStats = player.AddComponent<CPlayerStats>();
            stats.playerModelRenderer = model.AddComponent<MeshRenderer>();
            var bars = Child(p.hud, "Stats");
            stats.uiHealthBarDamaged = Bar(bars, "HealthDamaged");
            stats.uiHealthBar = Bar(bars, "Health");
            stats.uiFoodBar = Bar(bars, "Food");
            stats.uiWaterBar = Bar(bars, "Water");
            stats.StatsText = Label(bars, "StatsText").GetComponent<Text>();

            var cameraObject = new GameObject("Main Camera");
            cameraObject.tag = "MainCamera";
            p.camera = gm.playerCamera = cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<VignetteAndChromaticAberration>();
            cameraObject.AddComponent<Bloom>();
            cameraObject.AddComponent<EdgeDetection>();
            var follow = gm.smoothCamera = cameraObject.AddComponent<CameraSmoothFollow>();
            follow.target = player.transform;
            follow.shiftNormal = new Vector3(0, 12, -8);
            follow.shiftHigh = new Vector3(0, 18, -10);
        }

        static void CoreDayNight(Parts p)
        {
            var gm = p.manager;
            var go = new GameObject("DAYNIGHT");
            var sun = Child(go, "Sun");
            sun.transform.rotation = Quaternion.Euler(50, -30, 0);
            var cycle = p.dayNightCycle = gm.dayNightCycle = go.AddComponent<CDayNightCycle>();
            cycle.directionalLight = sun.AddComponent<Light>();
            cycle.edetectionEffect = p.camera.GetComponent<EdgeDetection>();
            cycle.text = Label(p.hud, "Time").GetComponent<Text>();
            cycle.dayAmbientSkyColor = new Color(0.8f, 0.8f, 0.8f);
            cycle.dayAmbientEquatorColor = new Color(0.6f, 0.6f, 0.6f);
            cycle.nightAmbientSkyColor = new Color(0.2f, 0.2f, 0.35f);
            cycle.nightAmbientEquatorColor = new Color(0.1f, 0.1f, 0.2f);
            cycle.homeAmbientSkyColor = new Color(0.5f, 0.45f, 0.4f);
            cycle.homeAmbientEquatorColor = new Color(0.4f, 0.35f, 0.3f);
            cycle.weatherPeriod = 30f;
            // The separate island saves only the player, through its level script.
            cycle.bAutoSaveNeeded = !p.separateIsland;

            var rain = Child(go, "Rain");
            var weather = p.weather = gm.weather = rain.AddComponent<CWeather>();
            weather.rainObject = rain;
            weather.rainParticleSystem = rain.AddComponent<ParticleSystem>();

            // The clock face on the HUD: a hand and twelve hour segments.
            var clockObject = Child(p.hud, "Clock");
            var clock = gm.clock = clockObject.AddComponent<CClock>();
            clock.clockTimeRotator = Child(clockObject, "Hand");
            clock.nightMaterial = new Material((Shader)null) { name = "Night" };
            clock.eveningMaterial = new Material((Shader)null) { name = "Evening" };
            clock.dayMaterial = new Material((Shader)null) { name = "Day" };
            for (int i = 0; i < 12; i++)
                clock.timeSegmetRenderers.Add(Child(clockObject, "Segment" + i).AddComponent<MeshRenderer>());

            var clouds = Child(go, "Clouds");
            for (int i = 0; i < 3; i++)
            {
                var cloud = Child(clouds, "Cloud" + i);
                cloud.transform.position = new Vector3(60 * i, 40, 0);
                cloud.AddComponent<CCloud>();
            }

            // Raises the enemy-nearby music when an event turns it on.
            var alarm = Panel(go, "EnemyAutoSpot");
            alarm.AddComponent<CEnemyAutoSpot>().delay = 1f;
        }

        // ---------------------------------------------------------------- helpers
        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static GameObject Panel(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.SetActive(false);
            return go;
        }

        public static GameObject Button(GameObject parent, string name, params UnityAction[] handlers)
        {
            var go = Child(parent, name);
            var button = go.AddComponent<Button>();
            foreach (var h in handlers) button.onClick.AddListener(h);
            return go;
        }

        public static GameObject Label(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<Text>();
            return go;
        }

        /// <summary>A prefab: an object outside the scene that Instantiate copies.</summary>
        public static GameObject Prefab(string name) => Engine.MakeAsset(new GameObject(name));

        static RectTransform Bar(GameObject parent, string name)
        {
            var bar = Child(parent, name).AddComponent<RectTransform>();
            bar.sizeDelta = new Vector2(100, 10);
            return bar;
        }

        /// <summary>The map's colour ramp: deep water to rock.</summary>
        static Texture2D Ramp()
        {
            var ramp = new Texture2D(5, 1);
            var colors = new[] { new Color(0.1f, 0.3f, 0.6f), new Color(0.9f, 0.85f, 0.6f), new Color(0.3f, 0.7f, 0.3f), new Color(0.5f, 0.3f, 0.6f), new Color(0.5f, 0.5f, 0.5f) };
            for (int i = 0; i < colors.Length; i++) ramp.SetPixel(i, 0, colors[i]);
            ramp.Apply();
            return ramp;
        }
    }
}
