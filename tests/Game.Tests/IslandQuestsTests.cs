using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // I13 and I14: quests, dialogues and the world helpers at the crash site of a new island.
    public class IslandQuestsTests
    {
        const string Answers = "CanvasPlayer/Dialogue/Answers/", Site = "WORLD/Monuments/CrashSite(Clone)/";

        static GameHost NewIsland(out Transform site)
        {
            var host = new GameHost();
            host.Start("IslandMenu", Path.Combine(Path.GetTempPath(), "island-quests-" + Path.GetRandomFileName()));
            host.Click("MAINMENU/Menu/NewGame");
            host.Click("MAINMENU/ChooseHistory/Slot1");
            host.Click("MAINMENU/ChooseMan/Start");
            host.Frames(60);
            site = GameHost.Find("WORLD/Monuments/CrashSite(Clone)", false).transform;
            return host;
        }

        /// <summary>The player walks up to a spot of the site, with the camera behind.</summary>
        static void StandAt(GameHost host, Transform site, float x, float z)
        {
            var gm = CGameManager.manager;
            gm.playerObject.transform.position = site.position + new Vector3(x, 0, z);
            gm.playerCamera.transform.position = gm.playerObject.transform.position + gm.smoothCamera.shiftNormal;
            host.Frames(2);
        }

        /// <summary>A tap on a world object of the site (or elsewhere, from a root).</summary>
        static void Tap(GameHost host, string path)
        {
            host.Tap(path.StartsWith("/") ? path.Substring(1) : Site + path);
            host.Frames(2);
        }

        static string Text(GameHost host, string path) => host.Texts().FirstOrDefault(t => t.path == path).text;

        static int Count(BITemContainer container, int id) => container.CountItems(new BIItem { id = id });

        [Fact]
        public void ScientistGivesTheQuestAndRewardsTheBandage()
        {
            var host = NewIsland(out var site);
            var quests = CGameManager.manager.questDataBase;
            var backpack = CGameManager.manager.playerInventory.inventoryBackpack;
            int wood = Count(backpack, 10);
            // The old map picked up first, with the HUD's pick button (its quest, 2, is shown to him later).
            StandAt(host, site, 4, 6);
            host.Frames(60);
            Assert.True(host.Click("CanvasPlayer/HUD/Pick"));
            host.Frames(120);
            Assert.True(host.Click("CanvasPlayer/NewQuest/Close"));
            StandAt(host, site, 4, 2);
            Tap(host, "Scientist");
            host.Frames(60);
            Assert.Equal("Scientist", Text(host, "CanvasPlayer/Dialogue/Name"));
            Assert.Equal("Help me... I am hurt. The convoy crashed and I am the only one left.", Text(host, "CanvasPlayer/Dialogue/Story"));
            Assert.Equal("What can I do?", Text(host, Answers + "Option1/Text"));
            Assert.Null(GameHost.Find(Answers + "Option2", false));

            // Taking the quest: it pops up, and the way to it is shut while the way to the bandage opens.
            host.Click(Answers + "Option1");
            host.Frames(60);
            host.Click(Answers + "Option1");
            host.Frames(60);
            Assert.True(quests.IsQuestActive(1));
            Assert.Equal("找到急救箱", Text(host, "CanvasPlayer/NewQuest/Name"));
            host.Click("CanvasPlayer/NewQuest/Close");
            host.Click(Answers + "Option2");
            host.Frames(60);
            Assert.Null(GameHost.Find(Answers + "Option1", false));
            Assert.Equal("I have brought a bandage.", Text(host, Answers + "Option2/Text"));

            // The bandage in the backpack is taken, the quest done, the wood given and the dialogue goes on anew.
            host.Click(Answers + "Option2");
            host.Frames(60);
            Assert.Equal("Thank you! Take this wood, you will need it.", Text(host, "CanvasPlayer/Dialogue/Story"));
            host.Click(Answers + "Option1");
            host.Frames(60);
            Assert.True(quests.IsQuestDone(1));
            Assert.Equal(0, Count(backpack, 14));
            Assert.Equal(wood + 3, Count(backpack, 10));
            Assert.NotNull(GameHost.Find("CanvasPlayer/Rewards", false));
            Assert.Equal("Good to see you again, friend.", Text(host, "CanvasPlayer/Dialogue/Story"));
            Assert.Equal("Quests/ScientistThanks", site.Find("Scientist").GetComponent<CWorldObjectBase>().parameters.stringVarible01);

            // Then: the bunker's defence gives the fortification quest (3); the tree not yet brought leaves quest 5 on, the
            // old map shown does quest 2; once the Christmas tree is in the quest items, quest 5 is done.
            void Answer(params int[] options)
            {
                foreach (var option in options)
                {
                    host.Click(Answers + "Option" + option);
                    host.Frames(60);
                }
            }
            Answer(4, 2, 1, 3, 2);
            Assert.Equal("You have not brought it yet.", Text(host, "CanvasPlayer/Dialogue/Story"));
            Assert.True(quests.IsQuestActive(5));
            CGameManager.manager.playerInventory.inventoryQuest.PutItem(new BIItem { id = 41, count = 1 });
            Answer(1, 6, 1, 3, 2, 1);
            Assert.True(quests.IsQuestActive(3));
            Assert.True(quests.IsQuestDone(5));
            Assert.True(quests.IsQuestDone(2));
        }

        [Fact]
        public void RaftIsRiddenAndLeftAndTheBunkerEnteredAndLeft()
        {
            var host = NewIsland(out var site);
            var player = CGameManager.manager.playerObject.transform;
            var fishing = site.Find("FishingGrid").GetComponent<CFishingGrid>();
            fishing.spawnChance = 1;
            var raft = site.Find("Raft").GetComponent<CRaftBase>();
            StandAt(host, site, 2, 10);
            var use = GameHost.Find("UseButton", false);
            Assert.Equal(raft.transform.position + new Vector3(0, 2, 0), use.transform.position);
            Tap(host, "/UseButton");
            Assert.True(raft.isOnRaft);
            Assert.NotNull(GameHost.Find("CanvasPlayer/HUD/RaftLeave", false));

            // Two seconds to the east at 2 units a second, with the player aboard.
            var from = raft.transform.position;
            host.Execute("axis Horizontal 1", TextWriter.Null);
            host.Frames(100);
            host.Execute("axis Horizontal 0", TextWriter.Null);
            Assert.Equal(from.x + 4, raft.transform.position.x, 1);
            Assert.Equal(raft.transform.position + Vector3.up * 0.9f, player.position);

            // Off onto the land under the raft.
            host.Click("CanvasPlayer/HUD/RaftLeave");
            Assert.False(raft.isOnRaft);
            Assert.True(CGameManager.manager.world.GetSurfaceColorAt(player.position) > 0);
            Assert.True(player.GetComponent<Rigidbody>().useGravity);

            // The bunker's door takes the player in, its exit back out before the door.
            StandAt(host, site, 10, 6);
            Tap(host, "BunkerDoor");
            var bunker = GameHost.Find("INTERIORS/Bunker", false).transform;
            Assert.Equal(bunker.Find("EntrancePoint").position, player.position);
            Assert.True(CGameManager.manager.dayNightCycle.isInHouse);
            host.Frames(60);
            // The bandage in it is taken with the Pick button.
            var backpack = CGameManager.manager.playerInventory.inventoryBackpack;
            int kits = Count(backpack, 14);
            player.position = bunker.Find("ITEMS/Bandage").position + new Vector3(0, 0, -1);
            host.Frames(2);
            Input.SetButton("PickItems", true);
            host.Frames(1);
            Input.SetButton("PickItems", false);
            host.Frames(60);
            Assert.Equal(kits + 1, Count(backpack, 14));
            player.position = bunker.Find("EntrancePoint").position;
            Tap(host, "/INTERIORS/Bunker/Exit");
            Assert.Equal(site.Find("BunkerDoor/ExitPoint").position, player.position);
            Assert.False(CGameManager.manager.dayNightCycle.isInHouse);

            // The fishing grid has caught a fish (item 15) and opens as a chest when the player comes by.
            StandAt(host, site, 14, 13);
            host.Frames(80);
            Assert.Same(fishing.itemContainer, CGameManager.manager.playerInventory.nearestContainer);
            Assert.True(Count(fishing.itemContainer, 15) > 0);
        }
        [Fact]
        public void QuestsCountAndAreNotTakenTwiceTechZoneAndTheRaftAtSea()
        {
            var host = NewIsland(out var site);
            var quests = CGameManager.manager.questDataBase;
            // The old map picked up adds its quest, once.
            StandAt(host, site, 4, 6);
            Tap(host, "OldMap");
            host.Frames(60);
            Assert.True(quests.IsQuestActive(2));
            quests.AddQuest(2);
            Assert.Single(quests.questsActive, q => q.id == 2);

            // Two workbenches placed do the placing quest, other buildings do not count; a done quest is not taken again.
            quests.AddQuest(3);
            quests.InformItemPlaced(50);
            quests.InformItemPlaced(55);
            Assert.True(quests.IsQuestActive(3));
            quests.InformItemPlaced(50);
            Assert.True(quests.IsQuestDone(3));
            quests.AddQuest(3);
            Assert.False(quests.IsQuestActive(3));
            // The last wave's end does the kill quest, an earlier wave's does not.
            quests.AddQuest(4);
            quests.InformKill(101);
            Assert.True(quests.IsQuestActive(4));
            quests.InformKill(1001);
            Assert.True(quests.IsQuestDone(4));

            // At the workbench the player has its tech level, and none again away from it.
            StandAt(host, site, 14, 8);
            Assert.Equal(EBIItemTechType.workbench, CGameManager.manager.playerInteraction.techLevelAround);
            StandAt(host, site, 14, 2);
            Assert.Equal(EBIItemTechType.none, CGameManager.manager.playerInteraction.techLevelAround);

            // Out at sea, with no land within 4 cells, the raft keeps the player aboard.
            StandAt(host, site, 2, 10);
            Tap(host, "/UseButton");
            var raft = site.Find("Raft").GetComponent<CRaftBase>();
            raft.transform.position = Vector3.zero;
            host.Frames(2);
            host.Click("CanvasPlayer/HUD/RaftLeave");
            Assert.True(raft.isOnRaft);
            Assert.Equal(new Vector3(0, 0.9f, 0), CGameManager.manager.playerObject.transform.position);
        }
    }
}
