// The island's creatures, added to the Island scene through its AddCreatures hook: zombies, wolves, simple melee
// creatures, pigeons and a survivor NPC that MapObjectsPlacer puts on land cells as it puts the grass, the pet beside
// the player, the enemy health bar, the night spawner, the game events with the zombie horde, and the bunker-defence
// quest script for the quest database.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host.Scenes
{
    public partial class Island
    {
        /// <summary>What the creature part made, for tests and other parts.</summary>
        public static GameObject zombiePrefab, wolfPrefab, simplePrefab, pigeonPrefab, npcPrefab, projectilePrefab, hordePrefab, bunkerScriptPrefab;

        static partial void AddCreatures(Parts p)
        {
            var gm = p.manager;
            // Creatures look for the player on the Attackable layer, as they look for each other.
            p.player.layer = LayerMask.NameToLayer("Attackable");
            CreaturesLootCatalogue(p);
            CreaturesHud(p);

            zombiePrefab = Zombie();
            wolfPrefab = Wolf();
            simplePrefab = Simple();
            pigeonPrefab = Pigeon();
            projectilePrefab = Projectile();
            npcPrefab = Npc();
            // On the land cells: zombies on poison, wolves on rock, boars and survivors on grass, pigeons on sand.
            Spawn(p, zombiePrefab, 0.75f, 150);
            Spawn(p, wolfPrefab, 1f, 600);
            Spawn(p, simplePrefab, 0.5f, 1500);
            Spawn(p, npcPrefab, 0.5f, 3000);
            Spawn(p, pigeonPrefab, 0.25f, 600);

            // The pet starts beside the player and follows it to the shore.
            var petPrefab = Creature("Pet", 40f, 1f);
            var petAi = petPrefab.AddComponent<CAIPet>();
            petAi.graphicModel = petPrefab.transform.Find("Model").gameObject;
            petAi.animController = petAi.graphicModel.GetComponent<Animator>();
            petAi.parameters.health = 40f;
            petAi.aiTickRate = 0.5f;
            // The pause after each wander, hit or pickup counts frame times once a tick: about two ticks.
            petAi.idleAfterPointOfInterest = 0.04f;
            petAi.enemyName = "White wolf";
            var pet = Object.Instantiate(petPrefab, new Vector3(2, 0, 0), Quaternion.identity);
            pet.name = "Pet";

            // At night, beyond the light and outside, zombies come for the player.
            var spawner = new GameObject("EnemySpawner");
            spawner.AddComponent<CEnemySpawner>().enemyToSpawn = zombiePrefab;

            // The events the quests start: the first is the zombie horde, the bunker-defence script sends its waves.
            hordePrefab = Prefab("ZombieHorde");
            hordePrefab.AddComponent<CSimpleMarkerPlacer>();
            var horde = hordePrefab.AddComponent<CGameEventZombieHorde>();
            horde.zombiesPrefabs = new List<GameObject> { zombiePrefab, zombiePrefab };
            horde.zombiesCount = 4;
            horde.countDown = 3;
            horde.spawnDistance = 30;
            var events = new GameObject("GAMEEVENTS");
            gm.gameEventManager = events.AddComponent<CGameEventManager>();
            gm.gameEventManager.gameEventsBase.Add(horde);
            bunkerScriptPrefab = Prefab("ZombieAttackBunker");
            bunkerScriptPrefab.AddComponent<CQBSZombieAttackBunker>();
        }

        static void Spawn(Parts p, GameObject prefab, float cellType, int chance)
        {
            var spawn = prefab.AddComponent<CSpawnableObject>();
            spawn.cellSpawnType = cellType;
            spawn.spawnChance = chance;
            p.mapObjectsPlacer.nonInteractiveObjects.Add(spawn);
        }

        /// <summary>The enemy health bar, the quest info message the bunker script writes, and the player's speech.</summary>
        static void CreaturesHud(Parts p)
        {
            var gm = p.manager;
            var barObject = Child(p.hud, "EnemyHealth");
            var bar = gm.enemyHealthBarShower = barObject.AddComponent<CEnemyHealthBar>();
            bar.HealthUI = Panel(barObject, "HealthUI");
            bar.enemyNameText = Label(bar.HealthUI, "Name").GetComponent<Text>();
            bar.uiEnemyHealthBar = Child(bar.HealthUI, "Bar").AddComponent<RectTransform>();
            bar.uiEnemyHealthBar.sizeDelta = new Vector2(200, 10);

            gm.questInfoMessageObject = Panel(p.hud, "QuestInfoMessage");
            gm.questInfoMessageText = Label(gm.questInfoMessageObject, "Text").GetComponent<Text>();

            if (gm.speechPlayer == null)
            {
                var speech = Child(p.player, "Speech");
                gm.speechPlayer = speech.AddComponent<CSpeech>();
                gm.speechPlayer.speechController = Panel(speech, "Bubble");
                gm.speechPlayer.speechText = Label(gm.speechPlayer.speechController, "Text").GetComponent<Text>();
            }
        }

        /// <summary>
        /// The loot the creatures drop comes from the item catalogue (OBJECTS_COLLECTION) that the items part makes;
        /// without it, a catalogue of only those items.
        /// </summary>
        static void CreaturesLootCatalogue(Parts p)
        {
            if (p.manager.objectsCollection != null) return;
            var go = new GameObject("OBJECTS_COLLECTION");
            var collection = p.manager.objectsCollection = go.AddComponent<BIItemCollection>();
            collection.pickableCollection = new[] { LootItem(12, "Berries"), LootItem(13, "Water"), LootItem(14, "Bandage") };
        }

        static BIItem LootItem(int id, string name)
        {
            var prefab = Prefab(name);
            prefab.tag = "PickableItem";
            prefab.layer = LayerMask.NameToLayer("PickableItems");
            prefab.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
            prefab.AddComponent<CPickableItem>().itemId = id;
            return new BIItem { id = id, name = name, stackMaxSize = 10, worldRepresentationPrefab = prefab };
        }

        /// <summary>A creature prefab: on the Attackable layer, a capsule, an agent, a model with its look and animator.</summary>
        static GameObject Creature(string name, float health, float height)
        {
            var go = Prefab(name);
            go.layer = LayerMask.NameToLayer("Attackable");
            var collider = go.AddComponent<CapsuleCollider>();
            collider.height = height;
            collider.center = new Vector3(0, height / 2, 0);
            go.AddComponent<NavMeshAgent>();
            var model = Child(go, "Model");
            model.AddComponent<MeshRenderer>().material = new Material((Shader)null) { name = name, mainTexture = new Texture2D(1, 1) };
            model.AddComponent<Animator>().SetRestingState("Idle", "idle");
            return go;
        }

        static GameObject Zombie()
        {
            var go = Creature("Zombie", 60f, 2f);
            var ai = go.AddComponent<CAIZombie>();
            HunterFields(go, ai, 60f);
            ai.enemyName = "Weak zombie";
            ai.attackDistance = 2f;
            ai.attackDamage = 20f;
            ai.viewDistance = 12f;
            ai.ViewConeSmall = new Vector3(3, 0, 0);
            ai.ViewConeWide = new Vector3(6, 0, 0);
            ai.ticksToAutoDestroy = 3;
            ai.stunStatusObject = Panel(go, "Stun");
            ai.lootTable = new List<CAILootTable> { new CAILootTable { itemID = 14, dropChance = 100 }, new CAILootTable { itemID = 13, dropChance = 30 } };
            ai.floatingTextColorHealth = Color.red;
            return go;
        }

        static GameObject Wolf()
        {
            var go = Creature("Wolf", 40f, 1f);
            var ai = go.AddComponent<CAIWolf>();
            HunterFields(go, ai, 40f);
            ai.enemyName = "Dire Wolf";
            ai.attackDistance = 3f;
            ai.attackDamage = 10f;
            ai.moveSpeed = 4f;
            ai.viewDistance = 14f;
            ai.ViewConeSmall = new Vector3(3, 0, 0);
            ai.ViewConeWide = new Vector3(7, 0, 0);
            ai.ticksToAutoDestroy = 3;
            ai.stunStatusObject = Panel(go, "Stun");
            ai.lootTable = new List<CAILootTable> { new CAILootTable { itemID = 12, dropChance = 100 } };
            ai.floatingTextColorHealth = Color.red;
            return go;
        }

        /// <summary>The fields zombies and wolves share: model, animator, collider, masks, health.</summary>
        static void HunterFields(GameObject go, CAIBase ai, float health)
        {
            var model = go.transform.Find("Model").gameObject;
            ai.animController = model.GetComponent<Animator>();
            ai.parameters.health = health;
            ai.aiTickRate = 0.5f;
            switch (ai)
            {
                case CAIZombie z:
                    z.graphicModels = new[] { model };
                    z.collisionObject = go.GetComponent<Collider>();
                    z.collideMask = LayerMask.GetMask("Obstacle");
                    z.targetBuildingsMask = LayerMask.GetMask("Building");
                    break;
                case CAIWolf w:
                    w.graphicModels = new[] { model };
                    w.graphicModelVariations = new List<GameObject> { model };
                    w.collisionObject = go.GetComponent<Collider>();
                    w.collideMask = LayerMask.GetMask("Obstacle");
                    w.targetBuildingsMask = LayerMask.GetMask("Building");
                    break;
            }
        }

        static GameObject Simple()
        {
            var go = Creature("Boar", 50f, 1f);
            go.tag = "Creature";
            var ai = go.AddComponent<CAISimple>();
            var model = go.transform.Find("Model").gameObject;
            ai.animController = model.GetComponent<Animator>();
            ai.graphicModels = new[] { model };
            ai.parameters.health = 50f;
            ai.aiHealth = 50f;
            ai.alertDistance = 8f;
            ai.attackDistance = 1.5f;
            ai.attackDamage = 10f;
            ai.dropLootId = 12;
            ai.enemyName = "Boar";
            ai.StatsTransform = Child(go, "Stats").transform;
            ai.StatsHealthTransform = Child(ai.StatsTransform.gameObject, "Health").transform;
            ai.StatsText = Label(ai.StatsTransform.gameObject, "Text").GetComponent<Text>();
            return go;
        }

        static GameObject Pigeon()
        {
            var go = Prefab("Pigeon");
            var ai = go.AddComponent<CAIPigeon>();
            var model = Child(go, "Model");
            model.layer = LayerMask.NameToLayer("Attackable");
            model.AddComponent<MeshRenderer>();
            model.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
            // A hit on the bird's model reaches the pigeon.
            model.AddComponent<CDamageResender>().resendTo = go;
            ai.graphicModel = model;
            ai.animController = model.AddComponent<Animator>();
            ai.flyingPosition = new Vector3(0, 10, 6);
            return go;
        }

        static GameObject Projectile()
        {
            var go = Prefab("Bullet");
            var collider = go.AddComponent<SphereCollider>();
            collider.radius = 0.2f;
            collider.isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
            var projectile = go.AddComponent<CProjectile>();
            projectile.particles = go.AddComponent<ParticleSystem>();
            return go;
        }

        /// <summary>A survivor with a pistol: speaks when it sees the player, shoots back at the player who hits it.</summary>
        static GameObject Npc()
        {
            var go = Creature("Survivor", 100f, 2f);
            go.tag = "NPC";
            var ai = go.AddComponent<CAINPC>();
            var model = go.transform.Find("Model").gameObject;
            ai.animController = model.GetComponent<Animator>();
            ai.graphicModel = model;
            ai.graphicMesh = model;
            ai.parameters.health = 100f;
            ai.enemyName = "Jack";
            ai.attackDistance = 10f;
            ai.attackDamage = 15f;
            ai.ViewConeSmall = new Vector3(4, 0, 0);
            ai.ViewConeWide = new Vector3(8, 0, 0);
            ai.targetMask = LayerMask.GetMask("Attackable");
            ai.collideMask = LayerMask.GetMask("Obstacle");
            ai.weaponType = ZPlayerWeaponType.gunsimple;
            ai.floatingTextColorHealth = Color.red;
            ai.neutralPhrasesToSay = new List<string> { "Are you all right?" };
            ai.agressivePhrasesToSay = new List<string> { "Stay away from me!" };
            var speech = Child(go, "Speech");
            ai.speechController = speech.AddComponent<CSpeech>();
            ai.speechController.speechController = Panel(speech, "Bubble");
            ai.speechController.speechText = Label(ai.speechController.speechController, "Text").GetComponent<Text>();
            var gunObject = Child(model, "Gun");
            gunObject.transform.localPosition = new Vector3(0, 1.2f, 0.8f);
            var gun = ai.gun = gunObject.AddComponent<CGun>();
            gun.shootEffect = gunObject.AddComponent<ParticleSystem>();
            gun.shootLight = Panel(gunObject, "Light");
            gun.bulletPosition = gunObject.transform;
            ai.defaultProjectile = projectilePrefab;
            return go;
        }
    }
}
