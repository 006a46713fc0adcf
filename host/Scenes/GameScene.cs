// The block world's game scene, `GameScene` (the project names none): the camera, the managers World calls, the
// player, the UI root with GameSceneController, and World with its chunk prefab. Other parts (panels, creatures,
// ...) go in their own files as methods of this partial class marked [GameScenePart]; they run after the core
// objects and before World wakes, in the order of their names.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host.Scenes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class GameScenePartAttribute : Attribute { }

    public partial class GameScene : ISceneBuilder
    {
        public const string SceneName = "GameScene";
        public string Name => SceneName;

        // Filled by the core for the parts.
        GameObject cameraObject;
        GameObject uiRoot;
        GameSceneController controller;
        S_EssePlayer player;

        public void Build()
        {
            BuildCamera();
            BuildManagers();
            BuildUI();
            BuildPlayer();
            foreach (var part in typeof(GameScene).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                         .Where(m => m.GetCustomAttribute<GameScenePartAttribute>() != null).OrderBy(m => m.Name))
                part.Invoke(this, null);
            BuildWorld();
        }

        void BuildCamera()
        {
            cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
            cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<S_CamController>();
        }

        void BuildManagers()
        {
            var managers = new GameObject("Managers");
            managers.AddComponent<TimeManager>();
            managers.AddComponent<AudioManager>();
            new GameObject("Indicators").AddComponent<IndicatorManager>();
            managers.AddComponent<AnimalCreator>();
            new GameObject("FallObjects").AddComponent<FallObjectController>();
            managers.AddComponent<ParticleController>().prefabList = new[] { Prefab("TorchFire"), Prefab("PortalLight") };
            managers.AddComponent<UIItemIconFactory>().spriteNames = new string[1024];

            // Sun and moon turn round the camera, half a day apart.
            var cycle = managers.AddComponent<DayNightCycleController>();
            cycle.sun = Body("Sun", 0.5f);
            cycle.moon = Body("Moon", 1.5f);
        }

        GameObject Body(string name, float offset)
        {
            var go = new GameObject(name);
            go.AddComponent<MeshRenderer>();
            var body = go.AddComponent<cytarenClass_BodyStellar>();
            body.cytarenVib_Offset = offset;
            body.cytarenVib_Target_C = cameraObject.transform;
            return go;
        }

        static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<ParticleSystem>();
            return go;
        }

        void BuildPlayer()
        {
            var go = new GameObject("Player");
            go.SetActive(false);
            player = go.AddComponent<S_EssePlayer>();
            player.Width = 0.6f;
            player.Height = 1.8f;
            player.camTransform = cameraObject.transform;
            player.manStatus = BuildPlayerStatus(controller.uiPlaying.objPlayerStatus);
            player.handHolder_hh = go.AddComponent<HandHolder>();
            player.hungerMgr = go.AddComponent<cytarenClass_HungerHolder>();
            player.hungerMgr.cytarenVib_Man = player;
            player.hungerMgr.cytarenVib_menuPlayerStatus = player.manStatus;
            go.SetActive(true);
        }

        void BuildWorld()
        {
            var chunkPrefab = new GameObject("Chunk");
            chunkPrefab.SetActive(false);
            chunkPrefab.AddComponent<MeshFilter>();
            chunkPrefab.AddComponent<MeshRenderer>();
            chunkPrefab.AddComponent<MeshCollider>();
            chunkPrefab.AddComponent<ChunkGameObject>();

            var go = new GameObject("World");
            go.SetActive(false);
            var world = go.AddComponent<World>();
            world.cytarenVib_ChunkPre = chunkPrefab.transform;
            world.cytarenVib_ParentChunks = new GameObject("Chunks").transform;
            world.cytarenVib_Man = player;
            world.handHolder = player.handHolder_hh;
            world.cytarenVib_PlayerSpawnPosition = new Vector3(8.5f, 56f, 8.5f);
            // The boss stage is built round chunk 0,0: the player on its portal, the boss a little way off.
            world.playerSpawnPositionInBossStage = new Vector3(0.5f, 0f, 0.5f);
            world.bossSpawnPosition = new Vector3(12.5f, 100f, 0.5f);
            go.SetActive(true);
        }
    }
}
