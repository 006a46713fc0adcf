// GameScene's pause window (UIPause on `UI Root/Pause`, opened by the HUD's `Playing/Pause`): a row a mission
// (UIQuestEntry, made from the inactive `Prefabs/Mission`) with its claim button, and `Close`.
using UnityEngine;

namespace Host.Scenes
{
    public partial class GameScene
    {
        [GameScenePart]
        void BuildPause()
        {
            // The pause window starts hidden under UI Root and is registered as
            // controller.uiPause.
            var go = Child(uiRoot, "Pause", false);
            var pause = go.AddComponent<UIPause>();
            controller.uiPause = pause;
            pause.ojMissionList = Child(go, "Missions");
            pause.firstItemPos = Child(go, "FirstPos").transform;
            // Mission rows are placed 100 apart, going down.
            pause.itemPosOffset = new Vector2(0f, -100f);
            pause.prefabMissionEntry = MissionEntryPrefab();
            Tap(go, "Close", pause.Hide);

            var hud = controller.uiPlaying;
            // btPause is a bare object made by BuildPlaying, so BuildUI must run first; here it
            // becomes a button that shows this window.
            hud.btPause.AddComponent<UISprite>();
            hud.btPause.AddComponent<UIButton>().onClick.Add(new EventDelegate(pause.Show));
        }

        GameObject MissionEntryPrefab()
        {
            // The mission template waits under the inactive Prefabs.
            var go = Child(Prefabs, "Mission");
            var entry = go.AddComponent<UIQuestEntry>();
            entry.description = Label(go, "Description");
            entry.txtBonusType = Label(go, "BonusType");
            entry.imgBonusType = Sprite(go, "BonusIcon");
            entry.txtExperience = Label(go, "Experience");
            entry.txtCoin = Label(go, "Coin");
            entry.txtProgress = Label(go, "Progress");
            entry.txtCompleted = Label(go, "Completed");
            // The claim button's event holds its own entry, so a tap acts on that row's mission.
            var claim = Child(go, "Claim");
            claim.AddComponent<UISprite>();
            claim.AddComponent<UIButton>();
            claim.AddComponent<UIEventListener>();
            claim.AddComponent<UIQuestCheckButtonEvent>().uiQuestEntry = entry;
            entry.btComfirm = claim;
            return go;
        }
    }
}
