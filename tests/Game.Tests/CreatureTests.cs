using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Creatures, combat and survival, taming and mounts, projectiles and effects, in a world entered
    // through interlude into the game scene.
    public class CreatureTests
    {
        static string NewDataRoot() => Path.Combine(Path.GetTempPath(), "creatures-" + Path.GetRandomFileName());

        /// <summary>What MenuSelect.EnterWorld sets before it loads interlude; then frames until the world is built,
        /// and the player on a flat floor.</summary>
        internal static World EnterWorld(GameHost host, string data, BlockType floor = BlockType.Stone)
        {
            // The last test's world is not this one; its terrain is the same each run.
            World.instance = null;
            GameSceneTests.SaveNewWorld(data, 12345);
            var world = GameSceneTests.EnterWorld(host, data);
            // A floor at 59 (its top of the floor type) with air above it, 21 blocks square round the player.
            var axis = world.centerAxis;
            for (int x = -10; x <= 10; x++)
                for (int z = -10; z <= 10; z++)
                    for (int y = 58; y <= 64; y++)
                        world.cytarenVib_Map.SetBlockType(8 + x + axis.x, y, 8 + z + axis.z, y < 59 ? BlockType.Stone : y == 59 ? floor : BlockType.Air);
            world.cytarenVib_Man.Transport(new Vector3(8.5f, 60f, 8.5f));
            // Two seconds of play (the game clock starts with the world), as before anything is fed.
            host.Frames(100);
            return world;
        }

        static EntityLiving[] Creatures() => AnimalCreator.instance.usingEntityTable.SelectMany(l => l).ToArray();

        /// <summary>A creature of the kind made beside the player (as AnimalCreator makes the requests it is given),
        /// with the view turned to it.</summary>
        internal static EntityLiving Beside(World world, AnimalType type, float distance = 2.5f)
        {
            var player = world.cytarenVib_Man;
            var entity = AnimalCreator.instance.Create(new AnimalCreateRequest(type, player.pos + new Vector3(distance, 0, 0), Quaternion.identity, 10));
            LookAt(player, entity);
            return entity;
        }

        /// <summary>The view turned to the creature's middle.</summary>
        static void LookAt(S_EssePlayer player, EntityLiving entity) =>
            player.SetRotation(Quaternion.LookRotation(entity.pos + Vector3.up * (entity.Height / 2) - player.camTransform.position));

        /// <summary>A tap in the middle of the screen (whose size an earlier scene may have set).</summary>
        internal static void Tap(GameHost host)
        {
            var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Input.SetMouse(middle, 0, true);
            host.Frames(1);
            Input.SetMouse(middle, 0, false);
            host.Frames(1);
        }

        internal static void Hold(World world, int itemID, int count, int durability = -1)
        {
            world.itemPackage.AddItem(itemID, count, durability);
            int slot = Enumerable.Range(0, 6).First(i => world.itemPackage.itemEntrys[i].id == itemID);
            world.OnSetItemSelect(slot);
        }

        /// <summary>The health the HUD shows: three segments of 20/3 each.</summary>
        static float ShownHealth() =>
            new[] { "Health0", "Health1", "Health2" }.Sum(n => GameHost.Find("UI Root/Playing/PlayerStatus/" + n, true).GetComponent<UISprite>().fillAmount) * 20f / 3f;

        [Fact]
        public void AnimalsComeByDayMonstersAtNightAndBuffsDeathAndDistanceEndThem()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data, BlockType.GrassLand);
            for (int i = 0; i < 100 && Creatures().Length == 0; i++) host.Frames(50);
            Assert.Contains(Creatures(), e => !e.isDarkMonster);
            Assert.DoesNotContain(Creatures(), e => e.isDarkMonster);

            // Burning: a fire follows it, it loses health each tick until the burn ends.
            var animal = Beside(world, AnimalType.cow);
            animal.OnDamage(DamageType.Entity | DamageType.Burning, 1, 0);
            Assert.Equal(BuffType.Burning, animal.buffController.GetBuff());
            Assert.Contains(GameHost.Find("Effects", false).transform.Cast<Transform>(), t => t.name == "EffectFire(Clone)" && t.gameObject.activeSelf);
            host.Frames(200);
            Assert.Equal(BuffType.None, animal.buffController.GetBuff());
            Assert.True(animal.GetHealth() < 9);
            // Frozen: tinted and slowed.
            host.Frames(50);
            animal.OnDamage(DamageType.Entity | DamageType.Frozen, 1, 0);
            host.Frames(30);
            Assert.Equal(animal.frozenColor, animal.GetMaterial().color);
            Assert.Equal(0.5f, animal.buffController.SpeedReduce);

            // Death: the body lies for its time, drops its item in smoke and goes back to the pool.
            host.Frames(50);
            animal.OnDamage(DamageType.Entity, 100);
            host.Frames(2);
            Assert.True(animal.gameObject.activeSelf);
            host.Frames(110);
            Assert.False(animal.gameObject.activeSelf);
            Assert.DoesNotContain(animal, Creatures());
            Assert.NotNull(GameHost.Find("FallObjects/FallObject283", false));
            Assert.Contains(GameHost.Find("Effects", false).transform.Cast<Transform>(), t => t.name == "EffectSmoke(Clone)");

            // Far from the player a creature goes back to the pool.
            var far = Beside(world, AnimalType.cow);
            far.transform.position = far.pos + new Vector3(60, 0, 0);
            far.Reset();
            host.Frames(1);
            Assert.DoesNotContain(far, Creatures());

            // Two spiders in one place run at the player, each pushing the other no faster than it runs.
            var pair = new[] { Beside(world, AnimalType.spider, 6f), Beside(world, AnimalType.spider, 6f) };
            for (int i = 0; i < 40; i++, host.Frames(1))
                Assert.All(pair, s => Assert.InRange(s.pushVelocity.magnitude, 0f, AnimalBehavior_Wander.RUN_SPEED + 0.01f));
            foreach (var s in pair) s.OnDamage(DamageType.Entity, 100);
            host.Frames(120);

            // Night: monsters come out in the dark.
            world.timeTicks = 700;
            DayNightCycleController.instance.SetTime(world.timeTicks);
            for (int i = 0; i < 100 && !Creatures().Any(e => e.isDarkMonster); i++) host.Frames(50);
            Assert.Contains(Creatures(), e => e.isDarkMonster);
            Assert.All(Creatures().Where(e => e.isDarkMonster), e => Assert.Equal(e.maxHealth, e.GetHealth()));
            Directory.Delete(data, true);
        }

        [Fact]
        public void TheHeldSwordStrikesAMonsterThatBitesBackHungerStarvesAndDeathOpensTheRevivePanel()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var player = world.cytarenVib_Man;
            player.OnRecoveryAll();

            // A wood sword strikes for 2 (bare hands 1) and wears by one. (The item table gives no durability, so
            // the sword comes with some.)
            Hold(world, 260, 1, 50);
            var spider = Beside(world, AnimalType.spider);
            spider.SetHealth(spider.maxHealth);
            // The host's tap on it: the button down for a frame, up on the next.
            Assert.True(host.Tap(UnityEngine.Hosting.Engine.PathOf(spider.gameObject)));
            host.Frames(1);
            Assert.Equal(6, spider.GetHealth());
            Assert.Equal(49, world.itemPackage.itemEntrys.First(e => e.id == 260).durability);
            // A second tap within a second is not felt; the spider bites back.
            Tap(host);
            Assert.Equal(6, spider.GetHealth());
            host.Frames(60);
            Assert.True(ShownHealth() < 20);
            for (int i = 0; i < 3; i++)
            {
                LookAt(player, spider);
                Tap(host);
                host.Frames(55);
            }
            Assert.Equal(0, spider.GetHealth());
            Assert.Equal(8, player.skillMgr_SM.ExpValue);

            // Exhaustion uses up food; with none left the player starves to death and the revive panel opens.
            player.hungerMgr.AddFoodExhuastion(40);
            host.Frames(1);
            Assert.Equal(20, player.hungerMgr.GetFoodLevel());
            Assert.Equal(4f, player.hungerMgr.GetFoodSaturationLevel());
            player.hungerMgr.Reset(0, 0f, 0f);
            float health = ShownHealth();
            host.Frames(205);
            Assert.True(ShownHealth() < health);
            player.OnDamage(DamageType.Entity, 100);
            Assert.True(player.IsDead);
            Assert.True(GameHost.Find("UI Root/Revive", false) != null);
            host.Click("UI Root/Revive/Revive");
            Assert.False(player.IsDead);
            Assert.Equal(20f, ShownHealth(), 3);
            Assert.Equal(20, player.hungerMgr.GetFoodLevel());
            Assert.Null(GameHost.Find("UI Root/Revive", false));

            // A helmet of defence 5 put on (no item table or window of the project offers one, so the test makes it
            // and puts it on through the armour manager): a hit of 10 takes 8, and the helmet leaves the package.
            Item.itemPropertyList[300] = new ItemToolProperty(ItemType.Armor, ToolType.Helmet, 5, ItemMaterial.Leather_Armor);
            world.itemPackage.AddItem(300, 1, 10);
            var armour = player.GetComponent<cytarenClass_ArmorMgr>();
            armour.EquipArmor(0, world.itemPackage.itemEntrys.First(e => e.id == 300));
            Item.itemPropertyList[300] = null;
            Assert.Equal(5, armour.GetTotalArmorDefense());
            Assert.Equal(0, world.itemPackage.GetItemCount(300));
            host.Frames(60);
            AnimalBehavior_Attack.DamagePlayer(player, 10);
            host.Frames(1);
            Assert.Equal(12f, ShownHealth(), 3);
            Assert.Equal(9, armour.GetPackageEntry(0).durability);
            // Well fed, health comes back a point each tick of the food timer (4 s).
            host.Frames(200);
            Assert.Equal(13f, ShownHealth(), 3);
            Directory.Delete(data, true);
        }

        [Fact]
        public void FedOrangesTameAHorseThatIsRiddenDismountedAndSummonedFromTheMountTab()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var player = world.cytarenVib_Man;
            Hold(world, Item.orange.id, 7);
            var horse = Beside(world, AnimalType.horse);
            // Held still while it is fed, as the mount course does.
            horse.StopAllAction();

            // Each orange, a second apart, raises its favour; at three it is tamed and saddled.
            Tap(host);
            Tap(host);
            Assert.Equal(6, world.itemPackage.GetItemCount(Item.orange.id));
            for (int i = 0; i < 3; i++)
            {
                host.Frames(55);
                LookAt(player, horse);
                Tap(host);
                if (horse.isTamed) break;
            }
            Assert.True(horse.isTamed);
            Assert.True(horse.saddle.enabled);
            Assert.Equal(4, world.itemPackage.GetItemCount(Item.orange.id));
            Assert.Equal(System.Array.IndexOf(TamedEntityManager.kinds, AnimalType.horse), world.tamedEntityManager.selectedEntity);

            // A tap on the tamed horse mounts it; the player rides at its speed, the horse under it.
            host.Frames(55);
            LookAt(player, horse);
            Tap(host);
            Assert.True(player.isRiding && horse.isRiding);
            var start = player.pos;
            Input.SetAxis("Vertical", 1);
            host.Frames(25);
            Input.SetAxis("Vertical", 0);
            Assert.True(Vector3.Distance(horse.transform.position, player.transform.position) < 0.01f);
            // Half a second at the horse's 8 blocks a second, where walking goes 4.3.
            Assert.True(Vector3.Distance(start, player.pos) > 3f);

            // The HUD's mount button gets off; the horse stands where the player was.
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.False(player.isRiding || horse.isRiding);
            Assert.Equal(player.pos, horse.pos);

            // Summoning waits for the favour's target (0/6 now); the mount tab shows the horse, and three oranges fed
            // there reach the target; then the button summons it back under the player.
            host.Frames(55);
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.False(player.isRiding);
            var tab = world.tamedEntityManager.uiMount;
            host.Click("UI Root/Playing/Buttons/Package");
            host.Frames(2);
            host.Click("UI Root/Package/Tabs/Mount");
            host.Frames(2);
            Assert.Equal("horse", GameHost.Find("UI Root/Package/Mount/Name", true).GetComponent<UILabel>().text);
            host.Click("UI Root/Package/Mount/Summoning");
            Assert.True(tab.selectedMountFlag.enabled);
            for (int i = 0; i < 3; i++)
            {
                host.Click("UI Root/Package/Mount/Feed");
                host.Frames(2);
                host.Click("UI Root/Package/Mount/FeedDialog/List/Item0");
            }
            Assert.Equal("6/6", GameHost.Find("UI Root/Package/Mount/Favorability", true).GetComponent<UILabel>().text);
            host.Click("UI Root/Package/Close");
            host.Frames(2);
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.True(player.isRiding);
            Assert.Equal(AnimalType.horse, player.ridingEntity.animalType);
            Assert.True(player.ridingEntity.isTamed);
            Directory.Delete(data, true);
        }

        [Fact]
        public void ASkeletonsArrowsHitThePlayerAndGoBackToTheirPoolAndATorchBurnsWithItsFire()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var player = world.cytarenVib_Man;
            player.OnRecoveryAll();

            // The skeleton shoots from 6 blocks; the arrow hits, hurts and is put away, and the next shot reuses it.
            var skeleton = Beside(world, AnimalType.skeleton, 6f);
            skeleton.SetHealth(skeleton.maxHealth);
            Transform[] Arrows() => GameHost.Find("Effects", false).transform.Cast<Transform>().Where(t => t.name == "ProjectileArrow(Clone)").ToArray();
            for (int i = 0; i < 50 && Arrows().Length == 0; i++) host.Frames(1);
            var arrow = Assert.Single(Arrows());
            Assert.True(arrow.gameObject.activeSelf);
            host.Frames(40);
            Assert.False(arrow.gameObject.activeSelf);
            Assert.Equal(18f, ShownHealth(), 3);
            host.Frames(100);
            Assert.Same(arrow, Assert.Single(Arrows()));
            Assert.True(ShownHealth() < 18f);
            skeleton.OnDamage(DamageType.Entity, 100);

            // A torch placed on the floor gets its fire from ParticleController; dug up, the fire goes back.
            Transform[] Fires() => GameHost.Find("Managers", false).transform.Cast<Transform>().Where(t => t.name == "TorchFire(Clone)" && t.gameObject.activeSelf).ToArray();
            int fires = Fires().Length;
            Hold(world, 10, 1);
            player.SetRotation(Quaternion.LookRotation(new Vector3(10.5f, 60f, 8.5f) - player.camTransform.position));
            Tap(host);
            host.Frames(5);
            var axis = world.centerAxis;
            Assert.Equal(BlockType.Torch, world.cytarenVib_Map.GetBlockType(10 + axis.x, 60, 8 + axis.z));
            Assert.Equal(fires + 1, Fires().Length);
            Assert.Contains(Fires(), t => Vector3.Distance(t.position, new Vector3(10.5f, 60.5f, 8.5f)) < 1f);
            world.blockRemover.RemoveBlockAt(10 + axis.x, 60, 8 + axis.z, true);
            host.Frames(2);
            Assert.Equal(fires, Fires().Length);

            // The fireball learned, Shoot sends it along the view for 4 magic; the cow it hits burns. The button
            // cools for the skill's 2 s, refusing taps, then shoots again.
            var skills = player.skillMgr_SM;
            skills.AddExperience(50 + 80);
            host.Click("UI Root/Playing/Buttons/Skills");
            host.Click("UI Root/Skills/Route0/Node0");
            host.Click("UI Root/Skills/Route0/Node1");
            host.Click("UI Root/Skills/Close");
            var cow = Beside(world, AnimalType.cow, 4f);
            cow.StopAllAction();
            host.Click("UI Root/Playing/Buttons/Shoot");
            Assert.Equal(16, skills.MagicValue);
            host.Frames(30);
            Assert.Equal(BuffType.Burning, cow.buffController.GetBuff());
            Assert.Equal(6, cow.GetHealth());
            var mask = GameHost.Find("UI Root/Playing/Buttons/Shoot/Mask", true).GetComponent<UISprite>();
            Assert.True(mask.enabled && mask.fillAmount > 0.5f);
            int magic = skills.MagicValue;
            host.Click("UI Root/Playing/Buttons/Shoot");
            Assert.Equal(magic, skills.MagicValue);
            host.Frames(75);
            Assert.False(mask.enabled);
            magic = skills.MagicValue;
            host.Click("UI Root/Playing/Buttons/Shoot");
            Assert.Equal(magic - 4, skills.MagicValue);

            // A death's smoke turns itself off once played, and the next death's smoke is the same one.
            cow.OnDamage(DamageType.Entity, 100);
            host.Frames(300);
            Beside(world, AnimalType.cow).OnDamage(DamageType.Entity, 100);
            host.Frames(200);
            var smoke = Assert.Single(GameHost.Find("Effects", false).transform.Cast<Transform>(), t => t.name == "EffectSmoke(Clone)");
            Assert.False(smoke.gameObject.activeSelf);
            Directory.Delete(data, true);
        }

        // The mount button's summon refuses with nothing tamed and selected, or while the kind's summoning favour is
        // short; pressed again while riding it dismounts.
        [Fact]
        public void SummoningIsRefusedUntilAKindIsTamedSelectedAndFondEnough()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var player = world.cytarenVib_Man;
            var tamed = world.tamedEntityManager;
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.False(player.isRiding);

            int horse = System.Array.IndexOf(TamedEntityManager.kinds, AnimalType.horse);
            tamed.UnlockTamedEntity(horse);
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.False(player.isRiding);
            tamed.selectedEntity = horse;
            tamed.entitiesCanBeTamed[horse].summoningSucceedFavorability = 2;
            tamed.entitiesCanBeTamed[horse].summoningFavorability = 1;
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.False(player.isRiding);

            tamed.entitiesCanBeTamed[horse].summoningFavorability = 2;
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.True(player.isRiding);
            var summoned = player.ridingEntity;
            host.Click("UI Root/Playing/Buttons/Mount");
            Assert.False(player.isRiding);
            Assert.False(summoned.isRiding);
            Assert.Contains(summoned, Creatures());
            Directory.Delete(data, true);
        }

        // Cows killed count for the cow mission; the HUD's Pause opens the pause window and pauses the game (a
        // spider stands, the day too), the row shows the kills, a claim pays its experience and coins once and the
        // row shows claimed; kills and claims are kept in GlobalData.dat; Close resumes.
        [Fact]
        public void KilledCowsFillTheirMissionInThePauseWindowWhichIsClaimedOnce()
        {
            var data = NewDataRoot();
            var host = new GameHost();
            var world = EnterWorld(host, data);
            var skills = world.cytarenVib_Man.skillMgr_SM;
            for (int i = 0; i < 3; i++) Beside(world, AnimalType.cow).OnDamage(DamageType.Entity, 100);
            host.Frames(150);
            Assert.True(MissionController.instance.HasNotClaimed());
            int experience = skills.ExpValue, coins = GlobalData.coins;

            var spider = Beside(world, AnimalType.spider, 6f);
            Assert.True(host.Click("UI Root/Playing/Pause"));
            Assert.True(TimeManager.instance.IsPause);
            // While it is open nothing moves, the day stands and the spider never strikes.
            var (at, ticks, health) = (spider.pos, world.timeTicks, ShownHealth());
            host.Frames(150);
            Assert.Equal((at, ticks, health), (spider.pos, world.timeTicks, ShownHealth()));
            // Nor does the night bring monsters while it is open.
            DayNightCycleController.instance.ForceSetTime(world.timeTicks = 900);
            int creatures = Creatures().Length;
            host.Frames(1000);
            Assert.Equal(creatures, Creatures().Length);
            string row = "UI Root/Pause/Missions/Mission0/";
            Assert.Equal("Hunt 3 cows", GameHost.Find(row + "Description", false).GetComponent<UILabel>().text);
            Assert.Equal("3/3", GameHost.Find(row + "Progress", false).GetComponent<UILabel>().text);
            Assert.True(host.Click(row + "Claim"));
            Assert.True(host.Click(row + "Claim"));
            Assert.Equal(experience + 20, skills.ExpValue);
            Assert.Equal(coins + 50 + 20, GlobalData.coins);
            Assert.Equal("Claimed", GameHost.Find(row + "Completed", false).GetComponent<UILabel>().text);
            Assert.False(MissionController.instance.HasNotClaimed());

            GlobalDataFile.Init();
            Assert.Equal(3, GlobalData.killCounter.GetKillCount(0));
            Assert.Equal(new[] { 0 }, GlobalData.claimedMissions);
            Assert.True(host.Click("UI Root/Pause/Close"));
            Assert.False(TimeManager.instance.IsPause);
            host.Frames(60);
            Assert.NotEqual(at, spider.pos);
            Assert.True(world.timeTicks > ticks);
            Directory.Delete(data, true);
        }
    }
}
