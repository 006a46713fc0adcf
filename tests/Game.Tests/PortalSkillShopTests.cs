using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // Portals and dungeons, skills, the shop, in the game scene entered through interlude.
    public class PortalSkillShopTests
    {
        static World EnterWorld(GameHost host)
        {
            GlobalData.coins = 0;
            GlobalData.gems = 0;
            return GameSceneTests.EnterWorld(host, Path.Combine(Path.GetTempPath(), "portals-" + Path.GetRandomFileName()));
        }

        static string Text(GameHost host, string path) => host.Texts().FirstOrDefault(t => t.path == path).text;

        static bool Active(string path) => GameHost.Find(path, false) != null;

        /// <summary>A stone floor with air over it, then a Portal ring and a PortalBase placed on it as the hand places blocks.</summary>
        static void BuildPortal(World world, int cx, int y, int cz)
        {
            var map = world.cytarenVib_Map;
            for (int x = cx - 2; x <= cx + 2; x++)
                for (int z = cz - 2; z <= cz + 2; z++)
                {
                    map.SetBlockType(x, y, z, BlockType.Stone);
                    for (int h = 1; h < 5; h++) map.SetBlockType(x, y + h, z, BlockType.Air);
                }
            for (int x = cx - 1; x <= cx + 1; x++)
                for (int z = cz - 1; z <= cz + 1; z++)
                {
                    world.blockAdder.ChangeCurrentBlockType(x == cx && z == cz ? BlockType.PortalBase : BlockType.Portal);
                    Assert.True(world.blockAdder.AddBlockAt(new Vector3(x + 0.5f, y + 0.99f, z + 0.5f)));
                }
        }

        /// <summary>A tap on the base, as the hand's OnHit gives it: the block's box.</summary>
        static void TapBase(int x, int y, int z) =>
            Block.blocks[(int)BlockType.PortalBase].OnHit(new AABB { MinX = x, MinY = y, MinZ = z, MaxX = x + 1, MaxY = y + 1, MaxZ = z + 1 });

        // Two portals built from blocks register, are activated with an amethyst ore each, and the
        // window travels from one to the other; the dungeon tab lists the dungeons, refuses one whose
        // consumables are missing and takes them on entry; the boss fights, and its death pays the coins.
        [Fact]
        public void PortalsAreBuiltActivatedTravelledAndADungeonEntered()
        {
            var host = new GameHost();
            var world = EnterWorld(host);
            BuildPortal(world, 20, 70, 20);
            BuildPortal(world, 40, 70, 20);
            var portals = world.portalController.GetPortalList(PortalType.Main);
            Assert.Equal(new[] { "Portal1", "Portal2" }, portals.Select(p => p.name.ToString()));
            var hotbar = GameSceneController.instance.uiPlaying;

            TapBase(20, 71, 20);
            Assert.True(Active("UI Root/Portal"));
            // The name typed is kept once typing ends (the keyboard's Done submits it).
            Assert.True(host.Type("UI Root/Portal/Name Home"));
            Assert.Equal("Home", portals[0].name.ToString());
            Assert.True(host.Click("UI Root/Portal/PortalState/State"));
            Assert.Equal("You need an amethyst ore to build a portal", Text(host, "UI Root/Message/Error"));
            world.itemPackage.AddItem(Item.amethystOre.id, 2);
            hotbar.RefreshShortPackage();
            Assert.True(host.Click("UI Root/Portal/PortalState/State"));
            Assert.Equal("1", Text(host, "UI Root/Playing/ShortPackage/Item0/Num"));
            Assert.True(host.Click("UI Root/Portal/Close"));
            TapBase(40, 71, 20);
            Assert.True(host.Click("UI Root/Portal/PortalState/State"));
            Assert.True(portals.All(p => p.isActive));
            Assert.Equal(0, world.itemPackage.GetItemCount(Item.amethystOre.id));
            Assert.Equal(BlockType.PortalSpace, world.cytarenVib_Map.GetBlockType(40, 72, 20));

            // From Portal2 the list shows Portal1, now Home; travel lands on it.
            host.Frames(1);
            Assert.Equal("Home", Text(host, "UI Root/Portal/List/PortalEntry(Clone)/Name"));
            Assert.True(host.Click("UI Root/Portal/Enter"));
            Assert.Equal("Select a portal first", Text(host, "UI Root/Message/Error"));
            Assert.True(host.Click("UI Root/Portal/List/PortalEntry(Clone)"));
            Assert.True(host.Click("UI Root/Portal/Enter"));
            Assert.False(Active("UI Root/Portal"));
            for (int i = 0; i < 100 && !world.isLoaded; i++) host.Frames(1);
            var pos = world.cytarenVib_Man.pos + (Vector3)world.centerAxis;
            Assert.InRange(pos.x, 19.5f, 21.5f);
            Assert.InRange(pos.z, 19.5f, 21.5f);

            // The dungeon tab: the first needs a magic crystal, the second level 5.
            TapBase(20, 71, 20);
            Assert.True(host.Click("UI Root/Portal/DungeonTab"));
            host.Frames(1);
            Assert.Equal(new[] { "Spider Cave", "Dragon Peak" },
                host.Texts().Where(t => t.path == "UI Root/Portal/List/PortalEntry(Clone)/Name").Select(t => t.text));
            Assert.True(host.Click("UI Root/Portal/List/PortalEntry(Clone)"));
            Assert.Equal("A giant spider waits in the dark", Text(host, "UI Root/Portal/DungeonDescription/Description"));
            Assert.Equal("0/1", Text(host, "UI Root/Portal/DungeonDescription/Requirements/Item0/Num"));
            Assert.True(host.Click("UI Root/Portal/Enter"));
            Assert.Equal("You do not meet this dungeon's requirements", Text(host, "UI Root/Message/Error"));
            // Closed on the dungeon tab, it opens again on the main tab with the portal's state.
            Assert.True(host.Click("UI Root/Portal/Close"));
            TapBase(20, 71, 20);
            Assert.NotNull(GameHost.Find("UI Root/Portal/PortalState/State", false));

            // Dragon Peak: three magic crystals at level 5.
            world.itemPackage.AddItem(Item.magicCrystal.id, 3);
            world.cytarenVib_Man.skillMgr_SM.AddExperience(50 + 80 + 110 + 140 + 170);
            hotbar.RefreshShortPackage();
            Assert.True(host.Click("UI Root/Portal/MainTab"));
            Assert.True(host.Click("UI Root/Portal/DungeonTab"));
            Assert.True(host.Click("UI Root/Portal/List/PortalEntry(Clone)#1"));
            // Entering takes the consumables, builds the boss stage round its portal and spawns the boss
            // with its bar full.
            Assert.True(host.Click("UI Root/Portal/Enter"));
            Assert.Equal(0, world.itemPackage.GetItemCount(Item.magicCrystal.id));
            Assert.Equal("0", Text(host, "UI Root/Playing/ShortPackage/Item0/Num"));
            Assert.Equal("The dragon guards its gold", world.bossDungeonInfo.description);
            Assert.True(world.isInBossStage);
            for (int i = 0; i < 100 && !world.isLoaded; i++) host.Frames(1);
            Assert.True(world.isLoaded);
            var map = world.cytarenVib_Map;
            // The stage's terrain is random: the portal's floor is the lowest of its nine columns.
            int floor = Enumerable.Range(0, 128).First(y => map.GetBlockType(0, y, 0) == BlockType.PortalBoss);
            Assert.Equal(BlockType.PortalBoss, map.GetBlockType(0, floor, 0));
            Assert.Equal(BlockType.PortalSpace, map.GetBlockType(0, floor + 1, 0));
            Assert.Equal(BlockType.Air, map.GetBlockType(-100, floor, -100));
            Assert.Equal(floor + 2, world.cytarenVib_Man.pos.y, 0.5f);
            var boss = world.cytarenVib_BossEsse;
            Assert.Equal("Dragon(Clone)", boss.name);
            var hud = GameSceneController.instance.uiPlaying;
            Assert.True(hud.bossHealthFore.enabled);
            Assert.Equal(1f, hud.bossHealthFore.fillAmount);

            // Put on a flat way (the stage's terrain is random), it comes at the player and strikes (9).
            for (int x = 1; x < 16; x++)
                for (int z = -3; z <= 3; z++)
                    for (int y = 1; y < 7; y++) map.SetBlockType(x, floor + y, z, y == 1 ? BlockType.Stone : BlockType.Air);
            boss.transform.position = new Vector3(12.5f, floor + 2, 0.5f);
            boss.Reset();
            // Night monsters come in the stage too (World.Update): only a loss of 9 is the boss's.
            var player = world.cytarenVib_Man;
            float health = 20;
            bool struck = false;
            for (int i = 0; i < 500 && !struck; i++) {
                host.Frames(1);
                struck = health - player.GetHealth() == 9;
                health = player.GetHealth();
            }
            Assert.True(struck);

            // Hits as the hand gives them (a second apart) lower the bar; the last one kills the boss, hides it and
            // pays the dungeon's 200 coins.
            host.Frames(20);
            boss.OnDamage(DamageType.Entity, 30f);
            Assert.InRange(hud.bossHealthFore.fillAmount, 0.01f, 0.99f);
            host.Frames(70);
            boss.OnDamage(DamageType.Entity, 1000f);
            Assert.True(boss.IsDead);
            Assert.False(hud.bossHealthFore.enabled);
            Assert.Contains(host.Texts(), t => t.text == "You defeated the boss!");
            Assert.Equal(200, GlobalData.coins);

            // The boss portal lists the portals; going through it brings the player back to Portal1 (Home).
            Block.blocks[(int)BlockType.PortalBoss].OnHit(new AABB { MinX = 0, MinY = floor, MinZ = 0, MaxX = 1, MaxY = floor + 1, MaxZ = 1 });
            Assert.True(Active("UI Root/Portal"));
            // In the boss stage the dungeon tab is disabled and takes no tap.
            Assert.True(host.Click("UI Root/Portal/DungeonTab"));
            host.Frames(1);
            Assert.Equal(new[] { "Home", "Portal2" },
                host.Texts().Where(t => t.path == "UI Root/Portal/List/PortalEntry(Clone)/Name").Select(t => t.text));
            Assert.True(host.Click("UI Root/Portal/List/PortalEntry(Clone)"));
            Assert.True(host.Click("UI Root/Portal/Enter"));
            Assert.False(world.isInBossStage);
            for (int i = 0; i < 100 && !world.isLoaded; i++) host.Frames(1);
            pos = world.cytarenVib_Man.pos + (Vector3)world.centerAxis;
            Assert.InRange(pos.x, 19.5f, 21.5f);
            Assert.InRange(pos.z, 19.5f, 21.5f);
            Assert.Equal(BlockType.PortalBase, world.cytarenVib_Map.GetBlockType(20, 71, 20));
            Assert.False(hud.bossHealthFore.enabled);
        }

        // Experience raises the level and gives a point a level; points level the nodes of one
        // route from its first column, and the rest is refused with its message; the enchant acts on a sword's strike.
        [Fact]
        public void ExperienceLevelsThePlayerAndPointsLevelTheSkillRoute()
        {
            var host = new GameHost();
            var world = CreatureTests.EnterWorld(host, Path.Combine(Path.GetTempPath(), "portals-" + Path.GetRandomFileName()));
            var skills = world.cytarenVib_Man.skillMgr_SM;
            // With nothing learned, Shoot and Gain do nothing.
            host.Click("UI Root/Playing/Buttons/Shoot");
            host.Click("UI Root/Playing/Buttons/Gain");
            Assert.Equal(20, skills.MagicValue);
            Assert.True(host.Click("UI Root/Playing/Buttons/Skills"));
            Assert.True(host.Click("UI Root/Skills/Route0/Node0"));
            Assert.Equal("No skill points left", Text(host, "UI Root/Message/Error"));

            skills.AddExperience(50 + 80 + 10);
            Assert.Equal((2, 2, 10), (skills.Level, skills.SkillPoints, skills.ExpValue));
            Assert.Equal("2", Text(host, "UI Root/Playing/PlayerStatus/Level"));

            Assert.True(host.Click("UI Root/Skills/Route0/Node1"));
            Assert.Equal("This skill is not available yet", Text(host, "UI Root/Message/Error"));
            Assert.True(host.Click("UI Root/Skills/Route0/Node0"));
            Assert.Equal(EnchantType.Fire, skills.enchantType);
            Assert.True(host.Click("UI Root/Skills/Route1/Node0"));
            Assert.Equal((1, 1), (skills.skillTree.combatSkills.routes[0][0].level, skills.SkillPoints));
            Assert.True(host.Click("UI Root/Skills/Route0/Node1"));
            Assert.Equal(ProjectileType.Fireball, skills.magicType);
            Assert.Equal("Fireball 1/5", Text(host, "UI Root/Skills/Route0/Node1/Level"));
            Assert.Equal("Points 0", Text(host, "UI Root/Skills/Points"));

            // At level 3 the route's gain heals its addition (0.1) of the maximum health for 6 magic, and the
            // Gain button cools for 20 s; short of magic nothing is cast.
            skills.AddExperience(110);
            Assert.True(host.Click("UI Root/Skills/Route0/Node2"));
            Assert.True(host.Click("UI Root/Skills/Close"));
            // A wood sword's strike (2) takes the fire enchant's 1 more, and the cow burns.
            CreatureTests.Hold(world, 260, 1, 50);
            var cow = CreatureTests.Beside(world, AnimalType.cow);
            cow.StopAllAction();
            CreatureTests.Tap(host);
            Assert.Equal((7f, BuffType.Burning), (cow.GetHealth(), cow.buffController.GetBuff()));
            // Killed while burning, its fire goes out once it is gone.
            var fire = GameHost.Find("Effects", true).GetComponentsInChildren<TargetFollow>().Single(f => f.target == cow.transform);
            host.Frames(55);
            cow.OnDamage(DamageType.Entity | DamageType.Burning, 10f);
            cow.ResumeAction();
            host.Frames(120);
            Assert.Equal((false, false), (cow.gameObject.activeSelf, fire.gameObject.activeSelf));
            var player = world.cytarenVib_Man;
            player.SetHealth(10);
            host.Click("UI Root/Playing/Buttons/Gain");
            Assert.Equal((12f, 14), (player.GetHealth(), skills.MagicValue));
            var mask = GameHost.Find("UI Root/Playing/Buttons/Gain/Mask", true).GetComponent<UISprite>();
            host.Frames(500);
            Assert.InRange(mask.fillAmount, 0.4f, 0.6f);
            host.Frames(510);
            Assert.False(mask.enabled);
            skills.MagicValue = 5;
            host.Click("UI Root/Playing/Buttons/Gain");
            Assert.Equal(5, skills.MagicValue);
            Assert.Equal("Not enough magic", Text(host, "UI Root/Message/Error"));
        }

        // The shop shows ten sales the level allows; short of coins it opens the coin purchase,
        // which answers unpaid; with coins the sale is bought; a day later the sales refresh, now with
        // the level's.
        [Fact]
        public void TheShopSellsWhatTheLevelAllowsForCoinsAndRefreshes()
        {
            var host = new GameHost();
            var world = EnterWorld(host);
            Assert.True(host.Click("UI Root/Playing/Buttons/Shop"));
            var sales = Enumerable.Range(0, 10).Select(i => world.shop.GetSaleEntry(i)).ToArray();
            Assert.DoesNotContain(sales, s => s.itemID == Item.amethystOre.id || s.itemID == Item.magicCrystal.id);
            int coinSale = Array.FindIndex(sales, s => s.moneyType == MoneyType.Coin);
            var sale = sales[coinSale];

            Assert.True(host.Click("UI Root/Shop/Sale" + coinSale));
            Assert.True(Active("UI Root/InAppPurchase"));
            Assert.True(host.Click("UI Root/InAppPurchase/Pack0"));
            Assert.Equal(0, GlobalData.coins);

            GlobalData.coins = 100;
            Assert.True(host.Click("UI Root/Shop/Sale" + coinSale));
            Assert.Equal(100 - sale.price, GlobalData.coins);
            Assert.Equal(sale.amount, world.itemPackage.GetItemCount(sale.itemID));
            Assert.True(Active("UI Root/Shop/Sale" + coinSale + "/SoldOut"));
            Assert.Equal((100 - sale.price).ToString(), Text(host, "UI Root/Shop/Coin"));

            world.cytarenVib_Man.skillMgr_SM.AddExperience(50 + 80 + 110);
            world.shop.LastRefreshTime = DateTime.Now.AddDays(-1);
            Assert.True(host.Click("UI Root/Shop/Close"));
            Assert.True(host.Click("UI Root/Playing/Buttons/Shop"));
            var refreshed = Enumerable.Range(0, 10).Select(i => world.shop.GetSaleEntry(i).itemID).ToArray();
            Assert.Contains(Item.amethystOre.id, refreshed);
            Assert.Contains(Item.magicCrystal.id, refreshed);
            Assert.False(Active("UI Root/Shop/Sale" + coinSale + "/SoldOut"));
        }
    }
}
