using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // I12: the island's creatures, in the Island level as the host builds it.
    public class IslandCreaturesTests
    {
        static GameHost NewIsland(string data)
        {
            var host = new GameHost();
            host.Start("IslandMenu", data);
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot2");
            host.Click("MAINMENU/ChooseMan/Start");
            host.Frames(60);
            return host;
        }

        [Fact]
        public void ZombieHearsThePlayerChasesHitsDiesAndDropsLoot()
        {
            var data = Path.Combine(Path.GetTempPath(), "creatures-" + Path.GetRandomFileName());
            var host = NewIsland(data);
            var player = CGameManager.manager.playerObject;
            var stats = player.GetComponent<CPlayerStats>();
            float health = stats.parameters.healthCurrent;

            // One of the island's zombies stands 3.5 units from the player, turned away.
            var zombie = Engine.AllObjects(false).Select(g => g.GetComponent<CAIZombie>()).First(z => z != null);
            zombie.transform.position = player.transform.position + new Vector3(0, 0, 3.5f);
            zombie.transform.rotation = Quaternion.LookRotation(Vector3.forward);
            host.Frames(60);
            Assert.False(zombie.isAlarmed);

            // Walking makes a noise of 4: the zombie hears it, comes and hits.
            Input.SetAxis("Vertical", 1);
            host.Frames(15);
            Input.SetAxis("Vertical", 0);
            host.Frames(150);
            Assert.True(zombie.isAlarmed);
            Assert.True(Vector3.Distance(zombie.transform.position, player.transform.position) < zombie.attackDistance);
            Assert.True(stats.parameters.healthCurrent < health);

            // The player's blows, as its swing sends them: the health bar shows the zombie's name and what is left.
            zombie.SendMessage("TakeDamage", new CDamage(25, player));
            host.Frames(5);
            Assert.Equal("弱僵尸", GameHost.Find("CanvasPlayer/HUD/EnemyHealth/HealthUI/Name", false).GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(200f * 35 / 60, GameHost.Find("CanvasPlayer/HUD/EnemyHealth/HealthUI/Bar", false).GetComponent<RectTransform>().sizeDelta.x, 3);
            zombie.SendMessage("TakeDamage", new CDamage(25, player));
            zombie.SendMessage("TakeDamage", new CDamage(25, player));
            host.Frames(5);
            Assert.True(zombie.parameters.health <= 0);
            Assert.NotNull(GameHost.Find("Bandage(Clone)", false));

            // The player's own swing reaches any creature but its pet: a wolf beside it takes the blow, the pet nearer takes
            // none (the other living creatures are put away, as the nearest would take it).
            var wolf = Engine.AllObjects(false).Select(g => g.GetComponent<CAIWolf>()).First(w => w != null);
            var pet = GameHost.Find("Pet", false).GetComponent<CAIPet>();
            foreach (var other in Engine.AllObjects(false).Where(g => g.GetComponent<CAIBase>() != null && g != wolf.gameObject && g != zombie.gameObject && g != pet.gameObject).ToList())
                other.SetActive(false);
            wolf.transform.position = player.transform.position + new Vector3(1.5f, 0, 0);
            pet.transform.position = player.transform.position + new Vector3(-0.5f, 0, 0);
            float wolfHealth = wolf.parameters.health;
            Input.SetButton("Fire1", true);
            host.Frames(1);
            Input.SetButton("Fire1", false);
            host.Frames(40);
            Assert.True(wolf.parameters.health < wolfHealth);
            Assert.Equal(40f, pet.parameters.health);
            host.Frames(410);
            Assert.True(zombie == null);
            Directory.Delete(data, true);
        }

        [Fact]
        public void SurvivorGreetsThePlayerAndShootsBackWhenHit()
        {
            var data = Path.Combine(Path.GetTempPath(), "creatures-" + Path.GetRandomFileName());
            var host = NewIsland(data);
            var player = CGameManager.manager.playerObject;
            var stats = player.GetComponent<CPlayerStats>();
            // A survivor as MapObjectsPlacer puts one (the island's grass cells get one by chance, at times none).
            var npc = Object.Instantiate(Island.npcPrefab).GetComponent<CAINPC>();
            var said = npc.speechController.speechText;

            // Seen in its view cone, the player gets the neutral line; a blow makes it shoot, and the bullet hits.
            npc.transform.position = player.transform.position + new Vector3(0, 0, 6);
            npc.transform.rotation = Quaternion.LookRotation(Vector3.back);
            host.Frames(60);
            Assert.Equal("你还好吗?", said.text);
            npc.SendMessage("TakeDamage", new CDamage(10, player));
            GameObject bullet = null;
            for (int i = 0; i < 150 && bullet == null; i++)
            {
                host.Frames(1);
                bullet = GameHost.Find("Bullet(Clone)", false);
            }
            Assert.NotNull(bullet);
            Assert.True(npc.isAlarmedAgainstPlayer);
            host.Frames(30);
            Assert.True(bullet == null);
            Assert.True(stats.parameters.healthCurrent < 100);
            host.Frames(150);
            Assert.Equal("离我远点!", said.text);
            Directory.Delete(data, true);
        }
    }
}
