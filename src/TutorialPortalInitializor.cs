/*
 * Sets up the portal tutorial. Initialize hides the game panels and keeps only the playing HUD
 * with its pause button and item package. It turns off rotation, movement and interaction input,
 * writes AirWall blocks and three forbid planes into the level, and builds the list of steps that
 * it hands to TutorialManager. The steps show the portal site, build a ring of eight portal blocks
 * and then its core, open and activate the portal, transport to a second point, and open a
 * dungeon. OnQuit resets forbidPortal on obleTro_Man to false.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPortalInitializor : ITutorialInitializor {
    public void Initialize()
    {
        MonoInstance<GameSceneController>.instance.uiPackage.Hide();
        MonoInstance<GameSceneController>.instance.uiConverter.Hide();
        MonoInstance<GameSceneController>.instance.uiShop.Hide();
        MonoInstance<GameSceneController>.instance.uiChest.Hide();
        MonoInstance<GameSceneController>.instance.uiPortal.Hide();
        MonoInstance<GameSceneController>.instance.uiPlaying.Hide();
        // These two activations come after uiPlaying.Hide, so they are the last change made to the
        // HUD object and its pause button.
        MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.btPause.gameObject.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.InitialItemPackage();
        // All three input flags start off, so the player cannot turn, walk or interact until
        // something sets these flags again.
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;

        // Collects the eight portal-frame positions at height 33. They form the 3 by 3 square with
        // first coordinate 69..71 and third coordinate 79..81, minus its centre (70, 80). The core
        // step uses that centre as Vector3i(70, 33, 80).
        List<Vector3i> spawnPortalList = new List<Vector3i>();
        for (int i = 69; i < 72; i++)
        {
            for (int j = 79; j < 82; j++)
            {
                if (i != 70 || j != 80)
                {
                    spawnPortalList.Add(new Vector3i(i, 33, j));
                }
            }
        }

        // Sets AirWall on every block with first coordinate 41..62 and second coordinate 33..120,
        // at a fixed third coordinate of 58. The next loop does the same for 76..89, so 63..75 on
        // that plane is left unchanged; the portal site at 69..71 lies in that gap.
        for (int i = 41; i <= 62; i++)
        {
            for (int j = 33; j <= 120; j++)
            {
                MonoInstance<World>.instance.obleTro_Map.SetBlockType(i, j, 58, BlockType.AirWall);
            }
        }

        for (int i = 76; i <= 89; i++)
        {
            for (int j = 33; j <= 120; j++)
            {
                MonoInstance<World>.instance.obleTro_Map.SetBlockType(i, j, 58, BlockType.AirWall);
            }
        }

        // The forbid planes share z 58 with the air walls. x 47.5 and 54.5 fall inside the 41..62
        // band, and 82.5 falls inside 76..89.
        GameObject.Instantiate(MonoInstance<TutorialManager>.instance.forbidPlanePrefab, new UnityEngine.Vector3(82.5f, 36f, 58f), UnityEngine.Quaternion.identity);
        GameObject.Instantiate(MonoInstance<TutorialManager>.instance.forbidPlanePrefab, new UnityEngine.Vector3(47.5f, 36f, 58f), UnityEngine.Quaternion.identity);
        GameObject.Instantiate(MonoInstance<TutorialManager>.instance.forbidPlanePrefab, new UnityEngine.Vector3(54.5f, 36f, 58f), UnityEngine.Quaternion.identity);

        // Each entry is one step. In order, they cover the introduction, the portal site, building
        // the frame and core, opening and activating, transport, the return to the old portal, and
        // the dungeon.
        List<Tutorial> tutorialList = new List<Tutorial>();
        tutorialList.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_portal_introduction"]));
        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(55.5f, 34.5f, 49.5f)));
        tutorialList.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_show_portal"]));
        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(70.5f, 34.5f, 76.5f)));
        tutorialList.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_build_portal"]));
        tutorialList.Add(new TutorialMoveToTarget(new UnityEngine.Vector3(70.5f, 34.5f, 76.5f)));
        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(70.5f, 33.5f, 80.5f)));
        tutorialList.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_portal"], 250));
        // Gets the eight frame positions built above; the core step after it gets the centre cell
        // that the frame loop skipped.
        tutorialList.Add(new TutorialPortalComplete(spawnPortalList));
        tutorialList.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_portal_core"], 248));
        tutorialList.Add(new TutorialPortalCoreComplete(new Vector3i(70, 33, 80)));
        tutorialList.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_portal_attention"]));

        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(70.5f, 34f, 80.5f)));
        tutorialList.Add(new TutorialOpenPortal(GlobalStringManager.dict["tutorial_open_portal"]));
        
        tutorialList.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_message_portal_active"]));
        tutorialList.Add(new TutorialActivePortal(GlobalStringManager.dict["tutorial_portal_active"]));
        tutorialList.Add(new TutorialPortalSelect(GlobalStringManager.dict["tutorial_portal_select_target"])); 
        // The destination (55, 34, 49) lies next to the target shown first, (55.5, 34.5, 49.5).
        // The step ends once the player is within a squared distance of 5 of it.
        tutorialList.Add(new TutorialPortalTransport(GlobalStringManager.dict["tutorial_portal_transport"], new UnityEngine.Vector3(55f,34f,49f)));
        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(72.0f, 34.5f, 54.0f)));
        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(39.0f, 34.5f, 54.0f)));
        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(70.5f, 34.5f, 80.5f)));
        tutorialList.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_message_old_portal"]));
        tutorialList.Add(new TutorialShowTarget(new UnityEngine.Vector3(55.5f, 34.0f, 49.5f)));
        tutorialList.Add(new TutorialOpenPortal(GlobalStringManager.dict["tutorial_open_portal_again"]));
        tutorialList.Add(new TutorialOpenDungeon(GlobalStringManager.dict["tutorial_open_dungeon"]));
        tutorialList.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_message_dungeon"],
            UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center));
        tutorialList.Add(new TutorialUnlockPortal());
        // Assigned only after every step has been added, replacing the list TutorialManager held
        // before.
        MonoInstance<TutorialManager>.instance.tutorialList = tutorialList;
    }

    public void OnQuit()
    {
        MonoInstance<World>.instance.obleTro_Man.forbidPortal = false;
    }
}
