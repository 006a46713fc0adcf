// The island level's player controls: the animator's resting state (idle, where attacks start), the walk/run/crouch
// button, the player's speech bubble and watch zone, the build camera and the camera switch, and the death screen.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public partial class Island
    {
        static partial void AddPlayer(Parts p)
        {
            var gm = p.manager;
            var interaction = p.playerInteraction;
            // The controller's default state, tagged idle: attacks start only from it.
            interaction.animController.SetRestingState("Idle", "idle");

            // Each tap steps walk -> run -> crouch -> walk; the label says the new pace.
            var walk = Button(p.hud, "Walk", interaction.CycleMoveSpeed);
            interaction.uiCroachText = Label(walk, "Text").GetComponent<Text>();
            interaction.uiCroachText.text = "walk";

            // What the player says (hunger, thirst, something broke).
            var speech = Child(p.player, "Speech");
            gm.speechPlayer = speech.AddComponent<CSpeech>();
            gm.speechPlayer.speechController = Panel(speech, "Bubble");
            gm.speechPlayer.speechText = gm.speechPlayer.speechController.AddComponent<Text>();

            // The zone around the player that chests and speech zones notice.
            var watch = Child(p.player, "Watch");
            watch.tag = "PlayerWatch";
            var watchZone = watch.AddComponent<BoxCollider>();
            watchZone.isTrigger = true;
            watchZone.center = new Vector3(0, 1, 0);
            watchZone.size = new Vector3(4, 2, 4);

            // The camera builder mode switches to, and the switch between it and the main camera.
            if (gm.playerCameraBuild == null)
            {
                var build = new GameObject("Build Camera");
                gm.playerCameraBuild = build.AddComponent<Camera>();
                build.SetActive(false);
            }
            var cameraSwitch = Child(p.hud, "CameraSwitch").AddComponent<CameraSwitch>();
            cameraSwitch.objects = new[] { p.camera.gameObject, gm.playerCameraBuild.gameObject };
            cameraSwitch.text = Label(cameraSwitch.gameObject, "Text").GetComponent<Text>();
            Button(cameraSwitch.gameObject, "Next", cameraSwitch.NextCamera);

            // Shown 2.5 s after death, with the days lived.
            gm.uiDeathScreen = Panel(p.canvas, "DeathScreen");
            gm.uiDeathScreenCount = Label(gm.uiDeathScreen, "Days").GetComponent<Text>();
        }
    }
}
