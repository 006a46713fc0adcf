using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // B15-B18: creatures, combat and survival, taming and mounts, projectiles and effects, in a world entered
    // through interlude into the game scene.
    public class CreatureTests
    {
        static string NewDataRoot() => Path.Combine(Path.GetTempPath(), "creatures-" + Path.GetRandomFileName());

        /// <summary>What MenuSelect.EnterWorld sets before it loads interlude; then frames until the world is built
        /// and the player stands on the ground.</summary>
        static World EnterWorld(GameHost host, string data)
        {
            GlobalData.worldID = 1;
            GlobalData.GameModel = 1;
            GlobalData.GameDifficulty = 1;
            GlobalData.mapSizeLevel = 2;
            GlobalData.isTutorial = false;
            GlobalData.interludeType = GlobalData.InterludeType.ToGame;
            host.Start("interlude", data);
            for (int i = 0; i < 300 && (World.instance == null || !World.instance.isLoaded); i++) host.Frames(1);
            Assert.True(World.instance.isLoaded);
            host.Frames(100);
            return World.instance;
        }

        static EntityLiving[] Creatures() => AnimalCreator.instance.usingEntityTable.SelectMany(l => l).ToArray();

        /// <summary>A creature of the kind made beside the player (as AnimalCreator makes the requests it is given),
        /// with the view turned to it.</summary>
        static EntityLiving Beside(World world, AnimalType type, float distance = 2.5f)
        {
            var player = world.cytarenVib_Man;
            var entity = AnimalCreator.instance.Create(new AnimalCreateRequest(type, player.pos + new Vector3(distance, 0, 0), Quaternion.identity, 10));
            LookAt(player, entity);
            return entity;
        }

        static void LookAt(S_EssePlayer player, EntityLiving entity)
        {
            var camera = Camera.main.transform;
            camera.position = player.pos + Vector3.up * 1.6f;
            camera.rotation = Quaternion.LookRotation(entity.pos + Vector3.up * (entity.Height / 2) - camera.position);
        }

        /// <summary>A tap in the middle of the screen, as InputHandler passes it to the hand.</summary>
        static void Tap(World world) => world.handHolder.state.OnInputClick(new Vector2(640, 360));

        static void Hold(World world, int itemID, int count)
        {
            world.itemPackage.AddItem(itemID, count);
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
            var world = EnterWorld(host, data);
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

            // Night: monsters come out in the dark.
            world.timeTicks = 700;
            DayNightCycleController.instance.SetTime(world.timeTicks);
            for (int i = 0; i < 100 && !Creatures().Any(e => e.isDarkMonster); i++) host.Frames(50);
            Assert.Contains(Creatures(), e => e.isDarkMonster);
            Directory.Delete(data, true);
        }
    }
}
