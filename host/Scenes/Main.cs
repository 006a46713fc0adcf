// The island's sandbox scene, main (the menu's sandbox button): dalvinia.world.UniversalWorld with its
// MapGeneratorUniversal on WORLD, the player with the dalvinia Player_* parts, and a creature and a tree beside it.
using System.Collections.Generic;
using dalvinia;
using dalvinia.QuestSystem;
using dalvinia.world;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Hosting;
using UnityEngine.UI;

namespace Host.Scenes
{
    public class Main : ISceneBuilder
    {
        public string Name => "main";

        /// <summary>
        /// The world is built first because the player's position comes from its worldSize and
        /// cellSize, and the player is then stored back on world.player; the creature and tree are
        /// placed last from that same centre.
        /// </summary>
        public void Build()
        {
            var world = BuildWorld();

            // A single pickable item with id 1; BuildTree gives the tree this collection and
            // resourceId 1, which is this Wood entry's id.
            var collection = new GameObject("OBJECTS_COLLECTION").AddComponent<BIItemCollection>();
            collection.pickableCollection = new[] { new BIItem { id = 1, name = "Wood", worldRepresentationPrefab = Engine.MakeAsset(new GameObject("Wood")) } };

            // The player stands in the middle of the map, which is always land (the sub-biome water is its edge band).
            Vector3 centre = new Vector3(world.worldSize / 2 * world.cellSize, 0, world.worldSize / 2 * world.cellSize);
            // With worldSize 100 the centre is 50 cells in on both x and z, times cellSize, at
            // height 0; the returned GameObject goes to both the local and world.player.
            var player = world.player = BuildPlayer(centre);

            // Nothing takes objects out of the world's pools, so the creature and the tree stand in the scene:
            // the creature right in front of the player (its model faces +z), the tree behind.
            BuildCreature(centre + new Vector3(0, 0, 2));
            // The offset (-4, 0, -4) puts the tree about 5.7 units from the player on the
            // diagonal; the collection is stored on the tree beside its resourceId.
            BuildTree(centre + new Vector3(-4, 0, -4), collection);
        }

        /// <summary>
        /// Every UniversalWorld field is filled before MapGeneratorUniversal is added to the same
        /// root, and the Cells, Monuments, border and Ground children all hang under that root.
        /// </summary>
        static UniversalWorld BuildWorld()
        {
            var root = new GameObject("WORLD");
            var world = root.AddComponent<UniversalWorld>();
            world.worldSize = 100;
            world.cellsTransform = Child(root, "Cells").transform;
            world.monumentsTransform = Child(root, "Monuments").transform;
            world.borderMeshObject = MeshObject(Child(root, "Border"), true);
            world.borderMeshObjectFlip = MeshObject(Child(root, "BorderFlip"), true);
            world.borderMeshObjectGraphic = MeshObject(Child(root, "BorderGraphic"), false);
            world.borderMeshObjectGraphic.AddComponent<MeshRenderer>();
            world.groundNavTransform = Child(root, "Ground").transform;
            // GroundChunk is made with no parent and given to Engine.MakeAsset as the ground
            // prefab; it carries filter, collider and renderer, while the Ground child holds only
            // a transform.
            var ground = MeshObject(new GameObject("GroundChunk"), true);
            ground.AddComponent<MeshRenderer>();
            world.groundNavPrefab = Engine.MakeAsset(ground);

            // Ground colours: sand, grass, poison, rock.
            world.surfaceMaterials = new[]
            {
                Surface(0.25f, new Color(0.9f, 0.8f, 0.5f)), Surface(0.5f, new Color(0.3f, 0.7f, 0.2f)),
                Surface(0.75f, new Color(0.5f, 0.2f, 0.6f)), Surface(1f, new Color(0.5f, 0.5f, 0.5f)),
            };

            // One monument: a 4x4 ruin that later monuments keep clear of.
            var ruin = new GameObject("Ruin");
            var ruinBase = ruin.AddComponent<CWorldObjectBase>();
            ruinBase.surfaceBlockX = 4;
            ruinBase.surfaceBlockY = 4;
            ruinBase.surfaceBlock = true;
            world.monuments = new[] { new CWorldGameObject { prefab = Engine.MakeAsset(ruin), monumentsMaxCount = 1 } };

            // Surface biomes come out 0.25 or 0.5, sub-biomes 0 (the water band at the edge), 0.25, 0.5, 0.75 or 1:
            // land keeps its sub-biome's type, except that sandy biomes have no poison.
            var generator = root.AddComponent<MapGeneratorUniversal>();
            // The two generators differ only by seed, so the surface and sub-biome layouts differ
            // from each other, and the seeds are constants rather than drawn at build time.
            generator.cellGeneratorSurfaceBiomes = new VoronoiCellsGenerator { seedGlobal = 123 };
            generator.cellGeneratorSubBiomes = new VoronoiCellsGenerator { seedGlobal = 321 };
            // Each Biome call names a surface biome and then (sub-biome, real type) pairs: in
            // surface biome 0.25, sub-biome 0.75 maps to 0.5, while in 0.5 it maps to 0.75;
            // sub-biome 0 has no pair in either.
            generator.biomesRecolorTable = new List<BiomeToSubBiome>
            {
                Biome(0.25f, 0.25f, 0.25f, 0.5f, 0.5f, 0.75f, 0.5f, 1f, 1f),
                Biome(0.5f, 0.25f, 0.25f, 0.5f, 0.5f, 0.75f, 0.75f, 1f, 1f),
            };
            return world;
        }

        /// <summary>
        /// The Rigidbody ignores gravity, and the 1x2x1 box raised by 1 spans from the pivot up to
        /// height 2.
        /// </summary>
        static GameObject BuildPlayer(Vector3 position)
        {
            var go = new GameObject("Player");
            go.tag = "Player";
            go.transform.position = position;
            var body = go.AddComponent<Rigidbody>();
            body.useGravity = false;
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(1, 2, 1);

            // This one CWorldObjectBase is shared by Player_Movement, Player_Combat and
            // AI_SoundSystem, while the Model child is shared by movement, combat and gathering.
            var worldObject = go.AddComponent<CWorldObjectBase>();
            worldObject.parameters.health = 100;
            worldObject.parameters.movementType = CPlayerMovementType.walk;
            worldObject.parameters.currentWeaponType = EPlayer_WeaponType.sword;
            var model = Child(go, "Model");

            var movement = go.AddComponent<Player_Movement>();
            movement.worldObject = worldObject;
            movement.modelObject = model;
            movement.playerRigidBody = body;

            // The aiming arrow, shown while the attack stick is held.
            var arrowObject = Child(go, "AttackArrow");
            arrowObject.SetActive(false);
            var arrow = arrowObject.AddComponent<ArrowGrower>();
            arrow.growRenderer = arrowObject.AddComponent<MeshRenderer>();
            arrow.growScaleFrom = 0.5f;
            arrow.growScaleTo = 1f;
            arrow.growSpeed = 2f;
            arrow.blinkColor = Color.red;

            var combat = go.AddComponent<Player_Combat>();
            combat.worldObject = worldObject;
            combat.modelObject = model;
            combat.attackArrowObject = arrow;
            combat.attackTimes = new[]
            {
                new AttackTypeTime { attackType = EPlayer_AttackType.swing_fast, timeForAttack = 0.4f },
                new AttackTypeTime { attackType = EPlayer_AttackType.swing_medium, timeForAttack = 0.6f },
                new AttackTypeTime { attackType = EPlayer_AttackType.swing_high, timeForAttack = 0.8f },
            };

            // A swing that hits no creature gathers.
            var gathering = go.AddComponent<Player_Gathering>();
            gathering.modelObject = model;
            // Gathering runs whenever Player_Combat invokes eventAttackGathering; combat itself
            // keeps no reference to the gathering component.
            combat.eventAttackGathering.AddListener(gathering.Gathering);

            // Starting to move makes a noise that creatures around hear.
            var sound = go.AddComponent<AI_SoundSystem>();
            sound.worldObject = worldObject;
            sound.fadeTime = 1f;
            // The lambda captures the player's AI_SoundSystem, tying movement to sound without
            // either component referencing the other.
            movement.eventMoveStart.AddListener(() => sound.EmitSound(8));

            var quests = go.AddComponent<Player_Quests>();
            quests.dataBase = ScriptableObject.CreateInstance<QuestDataBase>();
            quests.dataBase.quests = new Quest[0];
            return go;
        }

        /// <summary>
        /// The creature's parts share one CWorldObjectBase with health 30, a box the size of the
        /// player's, and the Model child used by both AI_BaseAnimation and AI_Effects.
        /// </summary>
        static void BuildCreature(Vector3 position)
        {
            var go = new GameObject("Creature");
            go.layer = LayerMask.NameToLayer("Attackable");
            go.transform.position = position;
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(1, 2, 1);
            var worldObject = go.AddComponent<CWorldObjectBase>();
            worldObject.parameters.health = 30;
            var model = Child(go, "Model");
            model.AddComponent<MeshRenderer>();

            var movement = go.AddComponent<AI_Movement>();
            movement.agent = go.AddComponent<NavMeshAgent>();
            var logic = go.AddComponent<AI_BaseLogic>();
            logic.worldObject = worldObject;
            logic.baseCollider = box;
            logic.movement = movement;
            var animation = go.AddComponent<AI_BaseAnimation>();
            animation.animController = go.AddComponent<Animator>();
            animation.graphicObject = model;
            animation.movement = movement;

            var effects = go.AddComponent<AI_Effects>();
            effects.worldObject = worldObject;
            effects.graphicModels = new[] { model };
            effects.effectAlarm = Child(go, "Alarm");
            effects.effectAlarm.SetActive(false);

            // Speech holds the CSpeech, whose Bubble child starts inactive and carries the Text;
            // AI_Speeches gets one alarm line and an empty, not null, question array.
            var bubble = Child(go, "Speech");
            var speech = bubble.AddComponent<CSpeech>();
            speech.speechController = Child(bubble, "Bubble");
            speech.speechController.SetActive(false);
            speech.speechText = speech.speechController.AddComponent<Text>();
            var speeches = go.AddComponent<AI_Speeches>();
            speeches.speech = speech;
            speeches.alarmTexts = new[] { "Who's there?" };
            speeches.questionTexts = new string[0];

            // Its ears: a collider on the sounds layer; a sound heard raises the alarm.
            var ears = Child(go, "Hearing");
            // The hearing sphere has radius 1 and its own AI_SoundSystem with fadeTime 2, twice
            // the player's, sharing the creature's CWorldObjectBase.
            ears.layer = LayerMask.NameToLayer("SoundsGameplay");
            ears.AddComponent<SphereCollider>().radius = 1f;
            var hearing = ears.AddComponent<AI_SoundSystem>();
            hearing.worldObject = worldObject;
            hearing.fadeTime = 2f;
            // Both listeners ignore the event argument, so one detected sound calls
            // AI_Effects.Alarm and then AI_Speeches.Alarm, in that order.
            hearing.eventNewSoundDetected.AddListener(_ => effects.Alarm());
            hearing.eventNewSoundDetected.AddListener(_ => speeches.Alarm());
        }

        static void BuildTree(Vector3 position, BIItemCollection collection)
        {
            var go = new GameObject("Tree");
            go.layer = LayerMask.NameToLayer("Gatherable");
            go.transform.position = position;
            // The BoxCollider keeps its default unit size but is centred at height 1, so it spans
            // 0.5 to 1.5 above the pivot.
            go.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            var tree = go.AddComponent<CGatherableObject>();
            tree.itemsCollection = collection;
            tree.resourceId = 1;
            tree.parameters.health = 3;
            tree.toolNeeded = EBIItemGatheringGroup.Axe;
            // Full and Stump are both children of Trunk and both start active, so anything that
            // moves Trunk also moves the two state objects.
            tree.objectForShake = Child(go, "Trunk");
            tree.objectFullState = Child(tree.objectForShake, "Full");
            tree.objectHarvestedState = Child(tree.objectForShake, "Stump");
        }

        /// <summary>
        /// Builds a ground material from a type value and one colour, always at world level 0.
        /// </summary>
        static CSurfaceMaterial Surface(float type, Color color) =>
            new CSurfaceMaterial { materialColor = type, materialWorldLevel = 0, colors = new[] { color } };

        /// <summary>A surface biome with its (sub-biome, real type) pairs.</summary>
        static BiomeToSubBiome Biome(float biome, params float[] pairs)
        {
            // Reads pairs two at a time: Biome(0.5f, 0.25f, 0.25f, 0.75f, 0.75f) yields two
            // entries, 0.25 to 0.25 and 0.75 to 0.75.
            var b = new BiomeToSubBiome { biomeColor = biome, subBiomeColors = new List<SubBiomeColorToRealColor>() };
            for (int i = 0; i < pairs.Length; i += 2)
                b.subBiomeColors.Add(new SubBiomeColorToRealColor { subBiomeColor = pairs[i], realColor = pairs[i + 1] });
            return b;
        }

        /// <summary>
        /// Always adds a MeshFilter, adds a MeshCollider only when collider is true, and returns
        /// the same object so calls can nest inline.
        /// </summary>
        static GameObject MeshObject(GameObject go, bool collider)
        {
            go.AddComponent<MeshFilter>();
            if (collider) go.AddComponent<MeshCollider>();
            return go;
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the default local position, rotation and
        /// scale, so the child sits on its parent's origin.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
