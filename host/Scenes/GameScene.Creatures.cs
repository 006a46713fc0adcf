// GameScene's creature parts: the entity list (cytarenClass_EsseFactory) with the creature prefabs AnimalCreator
// makes (a cow and a horse by day, a skeleton and a spider at night, the combat course's snowman, the dungeons'
// bosses), the projectile and effect pools (a one-shot effect turns itself off once played), the mission kill
// counter, the player's armour, the HUD's mount button, the mount tab's widgets and the revive panel.
using System.Collections.Generic;
using UnityEngine;

namespace Host.Scenes
{
    public partial class GameScene
    {
        // Runs after BuildPlay, whose drops it shares.
        [GameScenePart]
        void BuildPlayCreatures()
        {
            var creatures = new GameObject("Creatures");
            creatures.SetActive(false);
            // An entity's id is its place in the list; the mount course names its horse by id 12, so the places
            // before it are filled with more cows (only the first creature of a kind is made).
            var list = new List<Entity>
            {
                Cow(),
                Skeleton(),
                Creature<EntityMonster>("Spider", AnimalType.spider, 3, 8, 2f, 1f, 1.2f, 0.8f, 8, new[] { (258, 50) }),
                // The combat course's enemy.
                Creature<EntityMonster>("Snowman", AnimalType.snowman, 6, 6, 1f, 1f, 0.8f, 1.6f, 5, new (int, int)[0]),
                // The dungeons' bosses, at the monster ids of Dungeon_Info; they hunt the player as the night's monsters do.
                Creature<EntityBoss>("SpiderBoss", AnimalType.spider, 4, 60, 4f, 1f, 2.4f, 1.6f, 50, new (int, int)[0]),
                Creature<EntityBoss>("Dragon", AnimalType.dragon, 5, 100, 6f, 1f, 3f, 3f, 100, new (int, int)[0]),
            };
            while (list.Count < 12) list.Add(Cow());
            list.Add(Horse());
            // The unicorn the mount course summons (its tamed kind 7).
            list.Add(Horse("Unicorn", AnimalType.unicorn));
            creatures.AddComponent<cytarenClass_EsseFactory>().cytarenVib_Esse_List = list.ToArray();
            creatures.SetActive(true);

            var effects = new GameObject("Effects");
            var projectiles = effects.AddComponent<ProjectileFactory>();
            projectiles.projectilePrefabs = new GameObject[(int)ProjectileType.Count];
            for (int i = 0; i < projectiles.projectilePrefabs.Length; i++)
            {
                var shot = new GameObject("Projectile" + (ProjectileType)i);
                shot.SetActive(false);
                var projectile = shot.AddComponent<EntityProjectile>();
                projectile.projectileType = (ProjectileType)i;
                projectile.Width = 0.3f;
                projectile.Height = 0.3f;
                projectiles.projectilePrefabs[i] = shot;
            }
            var pool = effects.AddComponent<SimpleEffectPool>();
            pool.simpleEffectPrefabList = new GameObject[(int)SimpleEffectType.Count];
            for (int i = 0; i < pool.simpleEffectPrefabList.Length; i++)
            {
                var type = (SimpleEffectType)i;
                var effect = Prefab("Effect" + type);
                if (type == SimpleEffectType.Fire || type == SimpleEffectType.Medium_Fire || type == SimpleEffectType.Big_Fire)
                    effect.AddComponent<TargetFollow>();
                else
                    effect.AddComponent<EffectPlayOnce>();
                pool.simpleEffectPrefabList[i] = effect;
            }

            new GameObject("Missions").AddComponent<MissionController>().killCounter = GlobalData.killCounter;

            var armor = player.gameObject.AddComponent<cytarenClass_ArmorMgr>();
            armor.menuManStatus = player.manStatus;
            armor.cytarenVib_MaterialController = player.gameObject.AddComponent<EquipMaterialController>();

            BuildMountButton();
            BuildMountTab();
            BuildRevive();
        }

        static T Creature<T>(string name, AnimalType type, int livingID, int maxHealth, float damage, float cooltime, float width, float height, int exp, (int id, int percent)[] drops) where T : EntityLiving
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = name };
            go.AddComponent<Animation>();
            var creature = go.AddComponent<T>();
            creature.animationController = go.AddComponent<EntityLivingAnimationController>();
            creature.animalType = type;
            creature.isDarkMonster = typeof(EntityMonster).IsAssignableFrom(typeof(T));
            creature.livingID = livingID;
            creature.maxHealth = maxHealth;
            creature.damage = damage;
            creature.cooltime = cooltime;
            creature.rotateSpeed = 5f;
            creature.Width = width;
            creature.Height = height;
            creature.exp = exp;
            creature.frozenColor = new Color(0.5f, 0.7f, 1f, 1f);
            creature.fireType = SimpleEffectType.Fire;
            creature.dropoutItems = new List<DropoutUnion>();
            foreach (var (id, percent) in drops)
                creature.dropoutItems.Add(new DropoutUnion { id = id, probabilityPercentage = percent });
            return creature;
        }

        static EntityAnimal Cow() => Creature<EntityAnimal>("Cow", AnimalType.cow, 0, 10, 0f, 0f, 0.9f, 1.4f, 5, new[] { (283, 100) });

        /// <summary>A horse: fed oranges it may be tamed (four feeds a second apart, as the favour wanes between them), then ridden with its saddle.</summary>
        static EntityAnimal Horse(string name = "Horse", AnimalType type = AnimalType.horse)
        {
            var horse = Creature<EntityAnimal>(name, type, 1, 15, 0f, 0f, 1.2f, 1.6f, 5, new (int, int)[0]);
            horse.isRidable = true;
            horse.feedItemID = 284;
            horse.tamingSucceedFavorability = 3;
            horse.maxTamingFavorability = 5;
            horse.tamingFavorabilityReduceSpeed = 0.1f;
            horse.feedTimeInterval = 1f;
            horse.initTamingProbability = 100;
            horse.tamingProbabilityInc = 10;
            horse.ridingSpeedForward = 8f;
            horse.ridingSpeedBack = 4f;
            horse.ridingSpeedHorizontal = 6f;
            horse.ridingJumpSpeed = 9f;
            var saddle = new GameObject("Saddle");
            saddle.transform.SetParent(horse.transform, false);
            horse.saddle = saddle.AddComponent<MeshRenderer>();
            horse.saddle.enabled = false;
            return horse;
        }

        /// <summary>A skeleton shoots arrows at the player from afar.</summary>
        static EntityMonster Skeleton()
        {
            var skeleton = Creature<EntityMonster>("Skeleton", AnimalType.skeleton, 2, 10, 2f, 2f, 0.6f, 1.8f, 10, new[] { (281, 50) });
            skeleton.projectileType = ProjectileType.Arrow;
            return skeleton;
        }

        /// <summary>The HUD's mount button: summons the selected tamed kind, or dismounts.</summary>
        void BuildMountButton()
        {
            var hud = controller.uiPlaying;
            var button = hud.btMountGroup[0].gameObject;
            hud.objBtMount = button;
            hud.imgSummon = Sprite(button, "Summon");
            hud.imgDismount = Sprite(button, "Dismount");
            button.AddComponent<UIPlayingMountButtonEvent>();
        }

        /// <summary>The mount tab's page (name, favour, selected flag), its buttons and the feed dialog.</summary>
        void BuildMountTab()
        {
            var tab = controller.uiPackage.uiTabMount;
            var go = tab.gameObject;
            tab.txtName = Label(go, "Name");
            tab.txtFavorability = Label(go, "Favorability");
            tab.uiSummoningFavorability = Sprite(go, "SummoningFavorability");
            tab.selectedMountFlag = Sprite(go, "Selected");
            tab.imgSummonBack = Sprite(go, "SummonBack");
            tab.imgFavorBack0 = Sprite(go, "FavorBack0");
            tab.imgFavorBack1 = Sprite(go, "FavorBack1");
            tab.imgFavorBack2 = Sprite(go, "FavorBack2");
            tab.imgFeedItem = Sprite(go, "FeedItem");
            Button(go, "Previous").onClick.Add(new EventDelegate(tab.OnBtPreviousPage));
            Button(go, "Next").onClick.Add(new EventDelegate(tab.OnBtNextPage));
            Button(go, "Summoning").onClick.Add(new EventDelegate(tab.OnBtSummoning));
            Button(go, "Feed").onClick.Add(new EventDelegate(tab.OnBtFeed));
            tab.ojDialogFeedList = Child(go, "FeedDialog", false);
            tab.feedItemList = Child(tab.ojDialogFeedList, "List").AddComponent<UIScrollView>();
            tab.feedEntrys = new NewUIItemPackageEntry[4];
            for (int i = 0; i < tab.feedEntrys.Length; i++)
            {
                int index = i;
                var entry = Child(tab.feedItemList.gameObject, "Item" + i).AddComponent<NewUIItemPackageEntry>();
                entry.imgBt = entry.gameObject.AddComponent<UISprite>();
                entry.txtNum = Label(entry.gameObject, "Num");
                entry.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => tab.OnFeedEntry(index)));
                tab.feedEntrys[i] = entry;
            }
        }

        /// <summary>The revive panel a death opens: revive where the player fell, or respawn at the spawn point.</summary>
        void BuildRevive()
        {
            var go = Child(uiRoot, "Revive", false);
            var revive = go.AddComponent<UIRevive>();
            controller.uiRevive = revive;
            revive.imgMoney = Sprite(go, "Money");
            revive.txtMoney = Label(go, "Price");
            revive.coinSpriteName = "jinbi";
            revive.gemSpriteName = "zuanshi";
            Button(go, "Revive").onClick.Add(new EventDelegate(() => { World.instance.Revive(); revive.Hide(); }));
            Button(go, "Respawn").onClick.Add(new EventDelegate(() => { World.instance.RespawnPlayer(); revive.Hide(); }));
        }
    }

    /// <summary>
    /// A one-shot effect (smoke, an explosion) plays for a second and then turns itself off, as a particle
    /// system that disables its object when it stops, so SimpleEffectPool takes it again. The fires burn until
    /// the buff that lit them puts them out.
    /// </summary>
    public class EffectPlayOnce : MonoBehaviour
    {
        const float DURATION = 1f;

        void OnEnable() => Invoke(nameof(Stop), DURATION);

        void Stop() => gameObject.SetActive(false);
    }
}
