// The island level's world helpers, added to Island and ChristmasIslandScene through the AddWorldHelpers hook:
// the player's paddle (and watch trigger and speech bubble, unless the player's part made them); on the HUD the
// territory text, the leave-map question, the raft's leave button and the tutorial's hints, and the world's use button;
// the tips on the loading screen; the bunker interior with its items and the tutorial's triggers; and on the crash site
// (made in IslandQuests.cs, a monument the world places on the main island's grass) the raft, the bunker door, the
// fishing grid, floor spikes, the wreck and generator that react to a click, the territory, speech and tech triggers,
// and the timed effects. The level's vehicle (the boat to the other island, or back) opens the leave-map question.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public partial class Island
    {
        static partial void AddWorldHelpers(Parts p)
        {
            var gm = p.manager;
            int clickable = LayerMask.NameToLayer("Clickable");

            // The player's watch, the trigger around the player that rafts, chests and speech zones notice, and the
            // bubble the player speaks in, where the player's part has not made them.
            if (p.player.transform.Find("Watch") == null)
            {
                var watch = Trigger(p.player, "Watch", Vector3.zero, new Vector3(4, 2, 4));
                watch.tag = "PlayerWatch";
                watch.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            }
            if (gm.speechPlayer == null)
            {
                gm.speechPlayer = SpeechBubble(p.player, "Speech");
            }
            // The paddle in the player's hands on a raft.
            if (gm.playerInventory)
            {
                gm.playerInventory.veslo = Panel(p.playerInteraction.graphicModel, "Paddle");
            }

            // The HUD: the name of the place entered, hidden again after three seconds.
            var territory = gm.territoryTextObject = Panel(p.hud, "Territory");
            gm.territoryTextText = Label(territory, "Text").GetComponent<Text>();
            territory.AddComponent<CAutoDeactivate>().timer = 3f;
            // The question before leaving for the other island (or back): yes leaves, no stays.
            var leave = gm.uiLeaveMap = Panel(p.canvas, "LeaveMap");
            Label(leave, "Text").GetComponent<Text>().text = "You're sure you're ready. Leave the map?";
            var separateLevel = p.level.GetComponent<CGameLevelIsland>();
            var mainLevel = p.level.GetComponent<CGameLevelBase>();
            if (separateLevel)
                Button(leave, "Yes", separateLevel.LeaveLocationEvent);
            else
                Button(leave, "Yes", mainLevel.LoadGeneratedIsland);
            Button(leave, "No", () => leave.SetActive(false), () => gm.playerInteraction.LockMouseRaycast(false));
            // Off the raft.
            gm.uiRaftLeaveButton = Panel(p.hud, "RaftLeave");
            gm.uiRaftLeaveButton.AddComponent<Button>().onClick.AddListener(gm.LeaveRaft);
            // The use button that a raft puts over itself: a click on it reports to the raft.
            var use = new GameObject("UseButton");
            use.SetActive(false);
            use.layer = clickable;
            use.AddComponent<BoxCollider>();
            gm.useReporterButton = use.AddComponent<CClickReporter>();
            // A tip on the loading screen.
            var tip = Label(gm.uiLoadingScreen, "Tip");
            var tips = tip.AddComponent<CLoadingTooltipText>();
            tips.textObject = tip.GetComponent<Text>();
            tips.tooltips = new List<CLoadingTooltipTextAndModel>
            {
                new CLoadingTooltipTextAndModel { toolTipText = "Light a campfire before the night comes." },
                new CLoadingTooltipTextAndModel { toolTipText = "Zombies hear you run: crouch to pass them." },
                new CLoadingTooltipTextAndModel { toolTipText = "A raft takes you along the shore." },
            };

            // The bunker, away from the island: its items stay in it when the player leaves.
            var interiors = gm.interiorsBase = new GameObject("INTERIORS").AddComponent<CInteriorsBase>();
            var bunker = Child(interiors.gameObject, "Bunker");
            bunker.transform.position = new Vector3(-100, 0, -100);
            var inside = Child(bunker, "EntrancePoint");
            interiors.interiors = new[] { new CInterior { id = 1, interiorObject = bunker, interiorEntrancePoint = inside.transform } };
            var items = Child(bunker, "ITEMS");
            var kit = Child(items, "Bandage");
            kit.tag = "PickableItem";
            kit.transform.localPosition = new Vector3(2, 0, 2);
            kit.layer = LayerMask.NameToLayer("PickableItems");
            kit.AddComponent<BoxCollider>();
            var kitItem = kit.AddComponent<CPickableItem>();
            kitItem.itemId = 14;
            kitItem.isWorldItem = true;
            kitItem.graphicObject = Child(kit, "Graphic");
            // The tutorial's hints on the HUD: the first steps into the bunker show the hint to move; a few steps on, the
            // hint to attack. Its skip button shows once the tutorial was done before. The triggers answer any collider:
            // in the bunker only the player comes by.
            var hints = Child(p.hud, "TutorialHints");
            var tutorial = hints.AddComponent<CTutorialScript>();
            tutorial.tutorialAnimator = hints.AddComponent<Animator>();
            tutorial.skipButton = Child(hints, "Skip");
            Trigger(bunker, "TutorialMove", new Vector3(0, 1, 1), new Vector3(2, 2, 2)).AddComponent<CTutorialTrigger>()
                .eventToDo.AddListener(tutorial.TutorialMovement);
            var moved = Trigger(bunker, "TutorialMoved", new Vector3(0, 1, 6), new Vector3(2, 2, 2)).AddComponent<CTutorialTrigger>();
            moved.destroySelf = true;
            moved.delay = 0.5f;
            moved.eventToDo.AddListener(tutorial.MovementStarted);
            moved.eventToDo.AddListener(tutorial.TutorialAttack);
            var exit = Child(bunker, "Exit");
            exit.transform.localPosition = new Vector3(0, 0, -2);
            exit.layer = clickable;
            exit.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            exit.AddComponent<CInteriorExitEntrance>();

            // The boat to the other island, which the level puts on the shore.
            var boat = (separateLevel ? separateLevel.vehicle : mainLevel.vehicle);
            boat.layer = clickable;
            boat.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
            if (separateLevel)
                boat.AddComponent<CClickableLeaveMenu>();
            else
                boat.AddComponent<CClickableLevelLoader>().questActiveNeeded = new[] { 5 };

            if (crashSite != null)
            {
                CrashSiteHelpers(p, crashSite, clickable);
                p.world.monuments = (p.world.monuments ?? new CWorldGameObject[0])
                    .Append(new CWorldGameObject { prefab = crashSite, monumentsMaxCount = 1 }).ToArray();
            }
        }

        static void CrashSiteHelpers(Parts p, GameObject site, int clickable)
        {
            // The wreck and the debris show one by one as the site wakes.
            var wreck = Child(site, "Wreck");
            wreck.transform.localPosition = new Vector3(8, 0, 2);
            wreck.layer = clickable;
            wreck.AddComponent<BoxCollider>().size = new Vector3(4, 2, 2);
            var comment = wreck.AddComponent<CClickPlayerComment>();
            comment.message = "Its collapse!";
            // Its smoke animation stops after a while.
            wreck.AddComponent<Animator>();
            wreck.AddComponent<CDeactivateAnimator>().delay = 2f;
            var debris = new GameObject[3];
            for (int i = 0; i < debris.Length; i++)
            {
                debris[i] = Panel(site, "Debris" + i);
                debris[i].transform.localPosition = new Vector3(6 + 2 * i, 0, 0);
            }
            site.AddComponent<CMonumentCoroutinedActivation>().objects = debris;
            // Sparks over the wreck, out soon after the site wakes.
            var sparks = Child(wreck, "Sparks");
            var sparksOut = site.AddComponent<CDeactivationTrigger>();
            sparksOut.delay = 0.5f;
            sparksOut.objectsToDeactivate = new List<GameObject> { sparks };

            // Entering the site: its name on the HUD, smoke rising a second later.
            var area = Child(site, "Area");
            var areaCollider = area.AddComponent<BoxCollider>();
            areaCollider.isTrigger = true;
            areaCollider.center = new Vector3(8, 1, 8);
            areaCollider.size = new Vector3(16, 2, 16);
            area.AddComponent<CTerritoryTrigger>().territoryText = "Место крушения";
            var smoke = Panel(wreck, "Smoke");
            var smokeRise = area.AddComponent<CTriggerObjectActivator>();
            smokeRise.timer = 1f;
            smokeRise.objectsToActivate = new List<GameObject> { smoke };
            // The scientist calls out when the player comes near; the player wonders aloud at the wreck.
            var scientist = site.transform.Find("Scientist").gameObject;
            var call = Trigger(scientist, "SpeechZone", Vector3.zero, new Vector3(8, 2, 8)).AddComponent<CSpeechZone>();
            call.isNPC = true;
            call.npcSpeech = SpeechBubble(scientist, "Speech");
            call.npcSpeech.lookAtCam = true;
            call.textsToShowList = new List<string> { "* hoarse * Anyone Hlep me！", ".. Anyone ..", "... AAAA ..." };
            call.untriggerTimer = 10f;
            Trigger(wreck, "SpeechZone", Vector3.zero, new Vector3(6, 2, 6)).AddComponent<CSpeechZone>().textToShow = "Where is the stewardess?";

            // The generator: a click lights its lamp.
            var generator = Child(site, "Generator");
            generator.transform.localPosition = new Vector3(2, 0, 6);
            generator.layer = clickable;
            generator.AddComponent<BoxCollider>();
            var lamp = Child(generator, "Lamp").AddComponent<ParticleSystem>();
            generator.AddComponent<CClickableEvent>().clicked.AddListener(lamp.Play);

            // The workbench: standing at it gives the workbench's tech level.
            var bench = Child(site, "Workbench");
            bench.transform.localPosition = new Vector3(14, 0, 8);
            Trigger(bench, "Tech", Vector3.zero, new Vector3(4, 2, 4)).AddComponent<CTechTrigger>().techType = EBIItemTechType.workbench;

            // The bunker's door: a click takes the player in.
            var door = Child(site, "BunkerDoor");
            door.transform.localPosition = new Vector3(10, 0, 8);
            door.layer = clickable;
            door.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            var entrance = door.AddComponent<CInteriorExitEntrance>();
            entrance.isEntrance = true;
            entrance.moveToId = 1;
            entrance.exitPoint = Child(door, "ExitPoint").transform;
            entrance.exitPoint.localPosition = new Vector3(0, 0, -2);
            // Its map marker (a ruin's), shown once the player comes near or the scientist's quest reveals it.
            var doorMarker = door.AddComponent<CPersistentMarkerPlacer>();
            doorMarker.markerId = 2;
            doorMarker.revealId = 2;
            doorMarker.needToBeDiscovered = true;
            doorMarker.discoverRange = 10f;

            // The raft: the use button over it boards it, the move axes steer it, the leave button steps off onto land.
            var raft = Child(site, "Raft");
            raft.transform.localPosition = new Vector3(2, 0, 12);
            var raftCollider = raft.AddComponent<BoxCollider>();
            raftCollider.isTrigger = true;
            raftCollider.size = new Vector3(3, 1, 3);
            raft.AddComponent<Rigidbody>().useGravity = false;
            var raftBase = raft.AddComponent<CRaftBase>();
            raftBase.useCommand = "useRaft";
            raftBase.shiftButtonsPos = new Vector3(0, 2, 0);
            raftBase.raftEffectObject = Child(raft, "Wake");
            raftBase.raftEffectSystem = raftBase.raftEffectObject.AddComponent<ParticleSystem>();

            // The fishing grid: fish gather in it over time.
            var grid = Child(site, "FishingGrid");
            grid.transform.localPosition = new Vector3(14, 0, 14);
            // Opened as a chest is, when the player's watch zone reaches it.
            grid.layer = LayerMask.NameToLayer("InteractiveContainers");
            var gridReach = grid.AddComponent<BoxCollider>();
            gridReach.isTrigger = true;
            gridReach.center = new Vector3(0, 0.5f, 0);
            gridReach.size = new Vector3(2, 1, 2);
            var net = grid.AddComponent<BITemContainer>();
            net.nameContainer = "Fishing grid";
            net.eventContentUpdated = new UnityEngine.Events.UnityEvent();
            net.DefaultContentIDs = new[] { new BIITemShort(), new BIITemShort(), new BIITemShort(), new BIITemShort() };
            var fishing = grid.AddComponent<CFishingGrid>();
            fishing.fishItemId = 15;
            fishing.spawnChance = 2;
            fishing.fishEffect = grid.AddComponent<ParticleSystem>();
            fishing.parameters.ItemsContentById = new BIITemShort[0];
            fishing.shiftButtonsPos = new Vector3(0, 2, 0);

            // Floor spikes: they rise against whatever attackable stands on them.
            var spikes = Child(site, "FloorSpikes");
            spikes.transform.localPosition = new Vector3(12, 0, 12);
            var trap = spikes.AddComponent<CTrapFloorSpikes>();
            trap.trapBase = Child(spikes, "Base");
            trap.trapSpikes = Child(spikes, "Spikes");
            trap.damage = 20f;
            trap.checkAttackRadius = 1f;
            trap.checkAttackPosition = new Vector3(0, 0.5f, 0);
            trap.activationTime = 2f;
            trap.beforeAttackTime = 1f;
            trap.attackTime = 4f;
        }

        /// <summary>A bubble over the owner's head: hidden until the speech shows a text.</summary>
        static CSpeech SpeechBubble(GameObject owner, string name)
        {
            var speech = Child(owner, name).AddComponent<CSpeech>();
            speech.transform.localPosition = new Vector3(0, 2.5f, 0);
            speech.speechController = Panel(speech.gameObject, "Bubble");
            speech.speechText = Label(speech.speechController, "Text").GetComponent<Text>();
            speech.speechAnimator = speech.speechController.AddComponent<Animator>();
            return speech;
        }

        static GameObject Trigger(GameObject parent, string name, Vector3 at, Vector3 size)
        {
            var go = Child(parent, name);
            go.transform.localPosition = at;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            return go;
        }
    }
}
