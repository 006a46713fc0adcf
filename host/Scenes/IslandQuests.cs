// The island level's quests and dialogues, added to Island and ChristmasIslandScene through the AddQuests hook:
// the quest database QUEST_BASE (CQuestDataBase) with its quests, the new-quest popup, the journal, the reward panel and
// the dialogue panel with its six options on CanvasPlayer; and the crash site, a monument the world places on the main
// island (see IslandWorldHelpers.cs), with the scientist whose dialogue comes from Resources/Quests/Scientist.json, the
// crate his dialogue puts out and takes away, and the old map whose pickup adds a quest.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public partial class Island
    {
        /// <summary>The crash site monument of the scene being built; the world helpers add their parts to it.</summary>
        static GameObject crashSite;

        static partial void AddQuests(Parts p)
        {
            var gm = p.manager;
            var canvas = p.canvas;

            // The quest database, found by name by the player's scripts.
            var questBase = new GameObject("QUEST_BASE");
            var quests = gm.questDataBase = questBase.AddComponent<CQuestDataBase>();
            quests.questsBase = new List<CQuest>
            {
                // Asked for by the scientist; the bunker's marker (reveal id 2) shows where to look.
                new CQuest { id = 1, name = "Find the first aid kit.", type = EQuestType.get, markerToReveal = 2,
                    description = "At the site of your crash, you found a wrecked convoy of scientists. One of them is still alive. (Please give him a first aid kit. )",
                    neededItems = new[] { new BIItem { id = 14, count = 1 } } },
                // Added by picking up the old map at the crash site.
                new CQuest { id = 2, name = "Find the secret file.", type = EQuestType.get,
                    description = "The scientists took me from an airliner and I was going to the crash site. ",
                    neededItems = new[] { new BIItem { id = 40, count = 1 } } },
                // Done by placing two workbenches.
                new CQuest { id = 3, name = "Set up fortifications.", type = EQuestType.place,
                    description = "Build the defenses that Liek taught you. (you need to put at least 4 wooden bappikadb)",
                    neededItems = new[] { new BIItem { id = 50, count = 2 } } },
                // Asked for by the scientist: its script (the creatures' bunker defence) sends three waves, and the quest is
                // done when the last (id 1001) is gone.
                new CQuest { id = 4, name = "Destroy zombie wave.", type = EQuestType.kill,
                    description = "To the bunker moving crowds of zombies, destroy them all. (each wave will be marked on the map)",
                    neededItems = new[] { new BIItem { id = 1001, count = 1 } },
                    questScript = bunkerScriptPrefab != null ? bunkerScriptPrefab.GetComponent<CQuestBaseScript>() : null },
                // Asked for by the scientist once he is healed; the boat leaves for the other island while it is on.
                new CQuest { id = 5, name = "Picking trees", type = EQuestType.get,
                    description = "A man in elvish costume asked you to get a Christmas tree on a nearby island, so scientists can celebrate the new year. A boat to the south.",
                    neededItems = new[] { new BIItem { id = 41, count = 1 } } },
            };

            // The popup that shows a new quest, one at a time.
            var popup = quests.uiNewQuestObject = Panel(canvas, "NewQuest");
            quests.uiTextNewQuestName = Label(popup, "Name").GetComponent<Text>();
            quests.uiTextNewQuestDescription = Label(popup, "Description").GetComponent<Text>();
            Button(popup, "Close", quests.CloseQuestDialogue);

            // The journal: the quest list with its selection info, active and completed tabs and show-on-map.
            var journal = Panel(canvas, "Quests");
            quests.uiQuestTable = Child(journal, "Table");
            var info = quests.info = Panel(journal, "Info").AddComponent<BISimpleSelectionInfo>();
            info.infoText = Label(info.gameObject, "Text").GetComponent<Text>();
            var entry = quests.prefabQuestItemButton = Prefab("QuestButton");
            var entryButton = entry.AddComponent<CUIQuestButton>();
            entryButton.nameText = Label(entry, "Name").GetComponent<Text>();
            entry.AddComponent<Button>().onClick.AddListener(entryButton.ShowInfo);
            Button(journal, "Active", quests.LoadActiveToTable);
            Button(journal, "Completed", quests.LoadCompletedToTable);
            Button(journal, "ShowOnMap", quests.ShowSelectedQuestOnMap);
            var questsButton = Button(p.hud, "QuestsButton", () => gm.playerInventory.OpenQuests());
            var unseen = gm.unseenUpdatesQuests = questsButton.AddComponent<CButtonUnseenUpdateManager>();
            unseen.text = Label(questsButton, "Count").GetComponent<Text>();
            unseen.background = Panel(questsButton, "Badge");
            Button(journal, "Close", () => gm.playerInventory.CloseQuests());

            // The panel showing the rewards a dialogue gives (the inventory's reward container), until closed.
            var rewards = Panel(canvas, "Rewards");
            Button(rewards, "Close", () => rewards.SetActive(false));
            if (gm.playerInventory)
            {
                gm.playerInventory.uiQuests = journal;
                gm.playerInventory.uiQuestRewards = rewards;
            }

            // The dialogue panel: the speaker's name, the story and up to six answers.
            var dialogue = gm.uiQuestDialogue = Panel(canvas, "Dialogue");
            gm.uiQuestDialogueNameText = Label(dialogue, "Name").GetComponent<Text>();
            gm.uiQuestDialogueStoryText = Label(dialogue, "Story").GetComponent<Text>();
            var answers = gm.uiQuestDialogueAnswersContainer = Child(dialogue, "Answers");
            var options = new GameObject[6];
            var optionTexts = new Text[6];
            var controls = new CUIQuestDialogueControls[6];
            for (int i = 0; i < 6; i++)
            {
                int option = i + 1;
                var control = controls[i] = Child(answers, "Option" + option).AddComponent<CUIQuestDialogueControls>();
                options[i] = control.gameObject;
                options[i].AddComponent<Button>().onClick.AddListener(() => control.OptionClick(option));
                optionTexts[i] = Label(options[i], "Text").GetComponent<Text>();
            }
            gm.uiQuestDialogueOption1 = options[0]; gm.uiQuestDialogueOption1Text = optionTexts[0]; gm.uiQuestDialogueControls1 = controls[0];
            gm.uiQuestDialogueOption2 = options[1]; gm.uiQuestDialogueOption2Text = optionTexts[1]; gm.uiQuestDialogueControls2 = controls[1];
            gm.uiQuestDialogueOption3 = options[2]; gm.uiQuestDialogueOption3Text = optionTexts[2]; gm.uiQuestDialogueControls3 = controls[2];
            gm.uiQuestDialogueOption4 = options[3]; gm.uiQuestDialogueOption4Text = optionTexts[3]; gm.uiQuestDialogueControls4 = controls[3];
            gm.uiQuestDialogueOption5 = options[4]; gm.uiQuestDialogueOption5Text = optionTexts[4]; gm.uiQuestDialogueControls5 = controls[4];
            gm.uiQuestDialogueOption6 = options[5]; gm.uiQuestDialogueOption6Text = optionTexts[5]; gm.uiQuestDialogueControls6 = controls[5];
            Button(dialogue, "Close", () => controls[0].DropCurrentDialogueToStart());
            // Found by name by the dialogue trigger.
            canvas.AddComponent<MyUIHoverListener>();

            // The crash site, on the main island only: a block of 8 by 8 grass cells that the world places there.
            crashSite = null;
            if (p.separateIsland)
            {
                return;
            }
            var site = crashSite = Prefab("CrashSite");
            var siteBase = site.AddComponent<CWorldObjectBase>();
            siteBase.searchForSurface = true;
            siteBase.recolorColor = 0.5f;
            siteBase.surfaceBlockX = 8;
            siteBase.surfaceBlockY = 8;
            siteBase.surfaceBlock = true;

            // The scientist: clicked within 5 units, he talks.
            var scientist = Child(site, "Scientist");
            scientist.transform.localPosition = new Vector3(4, 0, 4);
            scientist.layer = LayerMask.NameToLayer("Clickable");
            var body = scientist.AddComponent<BoxCollider>();
            body.center = new Vector3(0, 1, 0);
            body.size = new Vector3(1, 2, 1);
            var talk = scientist.AddComponent<CQuestDialogueDataBase>();
            talk.npcName = "Scientist";
            talk.defaultQuestJson = "Quests/Scientist";
            talk.worldObject = scientist.AddComponent<CWorldObjectBase>();
            scientist.AddComponent<CQuestDialogueTrigger>().questDialogue = talk;

            // The crate his dialogue puts out (showObject:1) and takes away (hideObject:1).
            var crate = Child(site, "Crate");
            crate.transform.localPosition = new Vector3(6, 0, 4);
            crate.AddComponent<CWorldObjectBase>();
            crate.SetActive(false);
            talk.questObjects = new List<CQuestDialogueInteractiveObject>
            {
                new CQuestDialogueInteractiveObject { objectID = 1, description = "Crate", worldObject = crate },
            };

            // The old map: picking it up adds the secret file quest.
            var file = Child(site, "OldMap");
            file.transform.localPosition = new Vector3(4, 0, 8);
            file.tag = "PickableItem";
            file.layer = LayerMask.NameToLayer("PickableItems");
            file.AddComponent<BoxCollider>();
            var pickable = file.AddComponent<CPickableItem>();
            pickable.itemId = 40;
            // Part of the monument, as the camp's items: hidden when taken, and saved so.
            pickable.isWorldItem = true;
            pickable.graphicObject = Child(file, "Model");
            var questItem = file.AddComponent<CQuestItem>();
            questItem.questID = 2;
            questItem.actionType = ECQuestItemType.add;
        }
    }
}
