using System.IO;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // The player in a new world, entered as the menu enters it: moving, digging, placing, using blocks.
    public class GamePlayTests
    {
        // A new world entered as MenuSelect enters it (through interlude), played until it has loaded; then a
        // 9x9 stone floor at y 58-59 under the player, with air above it, so each test stands on the same
        // ground, looking along +z.
        static GameHost EnterWorld(out string data)
        {
            data = Path.Combine(Path.GetTempPath(), "gameplay-" + Path.GetRandomFileName());
            var host = new GameHost();
            host.Start("interlude", data);
            GlobalData.InitialSettings();
            GlobalData.worldID = 1;
            GlobalData.GameModel = 1;
            GlobalData.GameDifficulty = 1;
            GlobalData.mapSizeLevel = 2;
            GlobalData.isTutorial = false;
            GlobalData.interludeType = GlobalData.InterludeType.ToGame;
            // World.instance still names the last test's world until the new one wakes.
            var last = World.instance;
            host.Execute("scene interlude", TextWriter.Null);
            for (int i = 0; i < 300 && (World.instance == null || World.instance == last || !World.instance.isLoaded); i++) host.Frames(1);
            var world = World.instance;
            Assert.True(world.isLoaded);
            var map = world.cytarenVib_Map;
            var axis = world.centerAxis;
            for (int x = -4; x <= 4; x++)
                for (int z = -4; z <= 4; z++)
                    for (int y = 58; y <= 64; y++)
                        map.SetBlockType(8 + x + axis.x, y, 8 + z + axis.z, y <= 59 ? BlockType.Stone : BlockType.Air);
            world.cytarenVib_Man.Transport(new Vector3(8.5f, 60f, 8.5f));
            world.cytarenVib_Man.SetRotation(Quaternion.identity);
            host.Frames(5);
            return host;
        }

        static void SetBlock(int x, int y, int z, BlockType type, int metaData = 0)
        {
            var axis = World.instance.centerAxis;
            World.instance.cytarenVib_Map.SetBlockType(x + axis.x, y, z + axis.z, type);
            World.instance.cytarenVib_Map.SetBlockMetaData(x + axis.x, y, z + axis.z, metaData);
        }

        static BlockType BlockAt(int x, int y, int z)
        {
            var axis = World.instance.centerAxis;
            return World.instance.cytarenVib_Map.GetBlockType(x + axis.x, y, z + axis.z);
        }

        // A tap at the screen's middle, or dy pixels above it (screen sizes differ between runs: another scene may
        // have set the resolution).
        static void Tap(GameHost host, float dy = 0)
        {
            float x = Screen.width / 2f, y = Screen.height / 2f + dy;
            Input.SetMouse(new Vector3(x, y, 0), 0, true);
            host.Frames(1);
            Input.SetMouse(new Vector3(x, y, 0), 0, false);
            host.Frames(1);
        }

        // Turns the view with the right mouse button: dx, dy pixels (0.2 degrees a pixel at medium sensitivity).
        static void Turn(GameHost host, float dx, float dy)
        {
            Input.SetMouse(new Vector3(640, 360, 0), 1, true);
            host.Frames(1);
            Input.SetMouse(new Vector3(640 + dx, 360 + dy, 0), 1, null);
            host.Frames(1);
            Input.SetMouse(new Vector3(640 + dx, 360 + dy, 0), 1, false);
            host.Frames(1);
        }

        [Fact]
        public void PlayerWalksAgainstABlockJumpsFliesAndTurns()
        {
            var host = EnterWorld(out var data);
            var player = World.instance.cytarenVib_Man;
            Assert.True(player.isGrounded);
            Assert.Equal(60f, player.pos.y, 3);

            // Forward is +z; a wall two blocks high stops the walk at its face.
            SetBlock(8, 60, 11, BlockType.Stone);
            SetBlock(8, 61, 11, BlockType.Stone);
            Input.SetAxis("Vertical", 1);
            host.Frames(50);
            Input.SetAxis("Vertical", 0);
            host.Frames(1);
            Assert.Equal(10.7f, player.pos.z, 2);
            // With its top block gone the wall is a step, which auto jump climbs.
            SetBlock(8, 61, 11, BlockType.Air);
            Input.SetAxis("Vertical", 1);
            host.Frames(25);
            Input.SetAxis("Vertical", 0);
            host.Frames(10);
            Assert.Equal(61f, player.pos.y, 3);
            Assert.True(player.pos.z > 11f);
            player.Transport(new Vector3(8.5f, 60f, 8.5f));

            // A tap on the jump button jumps and lands again.
            host.Click("UI Root/Playing/Buttons/Jump");
            host.Frames(10);
            Assert.True(player.pos.y > 61f);
            host.Frames(50);
            Assert.Equal(60f, player.pos.y, 3);

            // A double tap flies; the jump button held rises 2 blocks a second; Q lands.
            host.Click("UI Root/Playing/Buttons/Jump");
            host.Click("UI Root/Playing/Buttons/Jump");
            Assert.Equal(PlayerFlyState.fly, player.flyState);
            Assert.True(GameHost.Find("UI Root/Playing/Buttons/FlyDown", false) != null);
            host.Frames(20);
            float flyHeight = player.pos.y;
            host.Press("UI Root/Playing/Buttons/Jump", true);
            host.Frames(25);
            host.Press("UI Root/Playing/Buttons/Jump", false);
            Assert.InRange(player.pos.y, flyHeight + 0.9f, flyHeight + 1.1f);
            // On a computer, Z held rises a block a second.
            flyHeight = player.pos.y;
            Input.SetKey("Z", true);
            host.Frames(50);
            Input.SetKey("Z", false);
            Assert.InRange(player.pos.y, flyHeight + 0.9f, flyHeight + 1.1f);
            Input.SetKey("Q", true);
            host.Frames(1);
            Input.SetKey("Q", false);
            host.Frames(60);
            Assert.Equal(PlayerFlyState.nofly, player.flyState);
            Assert.Equal(60f, player.pos.y, 3);

            // The view button: third person puts the camera 3 blocks behind the eyes along the view and shows the
            // body, not the hand. Dragging 100 pixels right with the right button turns the view 20 degrees, and
            // the camera stays behind; the button again puts it back at the eyes.
            var camera = player.camTransform;
            host.Click("UI Root/Playing/Buttons/View");
            Assert.True(GameHost.Find("Player/Body", false) != null);
            Assert.Null(GameHost.Find("Player/Main Camera/Hand", false));
            Turn(host, 100, 0);
            Assert.Equal(20f, player.GetRotation().eulerAngles.y, 1);
            var eyes = player.transform.position + Vector3.up * 1.6f;
            Assert.True(Vector3.Distance(eyes - camera.forward * 3f, camera.position) < 0.01f);
            host.Click("UI Root/Playing/Buttons/View");
            host.Frames(1);
            Assert.True(Vector3.Distance(eyes, camera.position) < 0.01f);
            Assert.True(GameHost.Find("Player/Main Camera/Hand", false) != null);
            NoExceptionsButTheSkills();
            Cleanup(data);
        }
        // The world's background build (a rect shift, or the relighting after a night slept) may still be saving
        // chunks into the data folder: it ends before the folder goes.
        static void Cleanup(string data)
        {
            while (World.instance.IsBackgroundThreadWorking) System.Threading.Thread.Sleep(10);
            Directory.Delete(data, true);
        }

        // Building the player's skills and World.Start's experience refresh may throw; nothing else may.
        static void NoExceptionsButTheSkills()
        {
            Assert.DoesNotContain(Engine.Exceptions, e => !e.StackTrace.Contains("SkillTree..ctor") && !e.StackTrace.Contains("RefreshExperience"));
        }

        // The hotbar slot that holds the item, after giving count of it to the package.
        static int Give(int itemID, int count)
        {
            World.instance.itemPackage.AddItem(itemID, count);
            GameSceneController.instance.uiPlaying.RefreshShortPackage();
            for (int i = 0; i < 6; i++)
                if (World.instance.itemPackage.itemEntrys[i].id == itemID) return i;
            return -1;
        }

        [Fact]
        public void HoldingOnABlockDigsItAndItsDropIsCollected()
        {
            var host = EnterWorld(out var data);
            var player = World.instance.cytarenVib_Man;
            int stones = World.instance.itemPackage.GetItemCount(4);
            Turn(host, 0, -450);
            var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Input.SetMouse(middle, 0, true);
            host.Frames(60);
            Assert.Equal(BlockType.Stone, BlockAt(8, 59, 8));
            Assert.True(GameSceneController.instance.diggingProgress.IsPlaying());
            // The ring fills with the dig's progress.
            Assert.InRange(GameSceneController.instance.diggingProgress.GetComponent<UISprite>().fillAmount, 0.1f, 0.9f);
            host.Frames(80);
            Input.SetMouse(middle, 0, false);
            host.Frames(1);
            Assert.Equal(BlockType.Air, BlockAt(8, 59, 8));
            Assert.False(GameSceneController.instance.diggingProgress.IsPlaying());
            host.Frames(60);
            Assert.Equal(59f, player.pos.y, 3);
            Assert.Equal(stones + 1, World.instance.itemPackage.GetItemCount(4));
            NoExceptionsButTheSkills();
            Cleanup(data);
        }

        [Fact]
        public void ASelectedBlockIsPlacedOnTheFaceTappedAndAnEmptySlotOffersMore()
        {
            var host = EnterWorld(out var data);
            int slot = Give((int)BlockType.WoodPlank, 2);
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + slot));
            Assert.Equal((int)BlockType.WoodPlank, World.instance.currentHoldItemId);
            Turn(host, 0, -225);
            Tap(host);
            Assert.Equal(BlockType.WoodPlank, BlockAt(8, 60, 10));
            Tap(host);
            Assert.Equal(BlockType.WoodPlank, BlockAt(8, 60, 9));
            Assert.Equal(0, World.instance.itemPackage.GetItemCount((int)BlockType.WoodPlank));

            // The slot is empty: a tap opens the dialog; the video never rewards, 10 wood (what planks ask) do.
            Tap(host);
            Assert.True(GameHost.Find("UI Root/PurchaseComfirmation/Craft", false) != null);
            Assert.Contains(("UI Root/PurchaseComfirmation/Description", "Get a new one?"), host.Texts());
            Assert.True(host.Click("UI Root/PurchaseComfirmation/Craft/Watch"));
            Assert.Equal(0, World.instance.itemPackage.GetItemCount((int)BlockType.WoodPlank));
            Give(5, 10);
            Assert.True(host.Click("UI Root/PurchaseComfirmation/Craft/Make"));
            Assert.Equal(10, World.instance.itemPackage.GetItemCount((int)BlockType.WoodPlank));
            Assert.Equal(0, World.instance.itemPackage.GetItemCount(5));
            // Ripe wheat has no box: the tap takes its whole cell and places on the face hit.
            SetBlock(8, 60, 9, BlockType.Air);
            SetBlock(8, 60, 10, BlockType.Wheat, BlockCrops.RIPE_STAGE);
            Tap(host);
            Assert.Equal(BlockType.Wheat, BlockAt(8, 60, 10));
            Assert.Equal(9, World.instance.itemPackage.GetItemCount((int)BlockType.WoodPlank));
            NoExceptionsButTheSkills();
            Cleanup(data);
        }

        // A hoe's tap ploughs grass land (or dirt) only: stone stays.
        [Fact]
        public void AHoePloughsGrassLandButNotStone()
        {
            var host = EnterWorld(out var data);
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Give(Item.woodHoe.id, 1)));
            Turn(host, 0, -225);
            Tap(host);
            Assert.Equal(BlockType.Stone, BlockAt(8, 59, 10));
            SetBlock(8, 59, 10, BlockType.GrassLand);
            Tap(host);
            Assert.Equal(BlockType.FarmLand, BlockAt(8, 59, 10));
            NoExceptionsButTheSkills();
            Cleanup(data);
        }

        [Fact]
        public void TappingADoorABedAChairAndWaterWithABucketUsesThem()
        {
            var host = EnterWorld(out var data);
            Turn(host, 0, -225);
            SetBlock(8, 60, 10, BlockType.WoodDoor, 2);
            SetBlock(8, 61, 10, BlockType.WoodDoorTop, 2);
            // Facing +z, the closed door is the slab on the near side; a tap opens both halves.
            Tap(host);
            var map = World.instance.cytarenVib_Map;
            var axis = World.instance.centerAxis;
            Assert.Equal(8, map.GetBlockMetaData(8 + axis.x, 60, 10 + axis.z));
            Assert.Equal(8, map.GetBlockMetaData(8 + axis.x, 61, 10 + axis.z));

            SetBlock(8, 60, 10, BlockType.BedFeet, 2);
            SetBlock(8, 61, 10, BlockType.Air);
            Tap(host);
            Assert.Contains(host.Texts(), t => t.text == GlobalStringManager.dict["error_sleep_day"]);

            // A chair turns: its facing 2 becomes 6. Its seat is in the middle of the cell, so the tap is a little
            // higher on the screen.
            SetBlock(8, 60, 10, BlockType.Chair, 2);
            Tap(host, 70 * Screen.height / 720f);
            Assert.Equal(6, map.GetBlockMetaData(8 + axis.x, 60, 10 + axis.z));

            // An empty bucket takes the water it is tapped on and becomes a water bucket.
            SetBlock(8, 60, 10, BlockType.Water);
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Give(Item.emptyBucket.id, 1)));
            Tap(host);
            Assert.Equal(BlockType.Air, BlockAt(8, 60, 10));
            Assert.Equal(Item.waterBucket.id, World.instance.currentHoldItemId);
            Assert.Equal(1, World.instance.itemPackage.GetItemCount(Item.waterBucket.id));
            // Poured, it is still water, which the empty bucket takes back.
            Tap(host);
            Assert.Equal(BlockType.WaterStill, BlockAt(8, 60, 10));
            Assert.Equal(Item.emptyBucket.id, World.instance.currentHoldItemId);
            Tap(host);
            Assert.Equal(Item.waterBucket.id, World.instance.currentHoldItemId);
            Assert.NotEqual(BlockType.WaterStill, BlockAt(8, 60, 10));
            NoExceptionsButTheSkills();
            Cleanup(data);
        }

        // Placing and digging by the blocks' rules: a door goes in two halves facing the player, and digging its
        // bottom takes the top too; no block goes where the player stands.
        [Fact]
        public void ADoorIsPlacedAndDugInTwoHalvesAndNoBlockGoesIntoThePlayer()
        {
            var host = EnterWorld(out var data);
            var map = World.instance.cytarenVib_Map;
            var axis = World.instance.centerAxis;
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Give((int)BlockType.WoodDoor, 1)));
            Turn(host, 0, -225);
            Tap(host);
            Assert.Equal(BlockType.WoodDoor, BlockAt(8, 60, 10));
            Assert.Equal(BlockType.WoodDoorTop, BlockAt(8, 61, 10));
            Assert.Equal(2, map.GetBlockMetaData(8 + axis.x, 61, 10 + axis.z));

            Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), 0, true);
            host.Frames(60);
            Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), 0, false);
            host.Frames(1);
            Assert.Equal(BlockType.Air, BlockAt(8, 60, 10));
            Assert.Equal(BlockType.Air, BlockAt(8, 61, 10));

            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Give((int)BlockType.Stone, 1)));
            int stones = World.instance.itemPackage.GetItemCount((int)BlockType.Stone);
            Turn(host, 0, -225);
            Tap(host);
            Assert.Equal(BlockType.Air, BlockAt(8, 60, 8));
            Assert.Equal(stones, World.instance.itemPackage.GetItemCount((int)BlockType.Stone));
            NoExceptionsButTheSkills();
            Cleanup(data);
        }
        // A bed at night: refused while the player is hurt; once the hurt has passed the night is slept away to
        // the next morning. (Few frames pass at night: night spawns creatures, which are not in this build yet.)
        [Fact]
        public void ABedAtNightRefusesAHurtPlayerThenSleepsToMorning()
        {
            var host = EnterWorld(out var data);
            var world = World.instance;
            Turn(host, 0, -225);
            SetBlock(8, 60, 10, BlockType.BedFeet, 2);
            world.timeTicks = 900;
            DayNightCycleController.instance.ForceSetTime(world.timeTicks);
            Assert.True(DayNightCycleController.instance.IsSkyDark());
            world.cytarenVib_Man.OnDamage(DamageType.Entity, 1f);
            Tap(host);
            Assert.Contains(host.Texts(), t => t.text == GlobalStringManager.dict["error_sleep_hurt"]);
            Assert.Equal(900, world.timeTicks);

            world.timeTicks = 300;
            DayNightCycleController.instance.ForceSetTime(world.timeTicks);
            host.Frames(250);
            Assert.False(world.cytarenVib_Man.IsInHurtState);
            world.timeTicks = 900;
            DayNightCycleController.instance.ForceSetTime(world.timeTicks);
            Tap(host);
            Assert.Equal(1200, world.timeTicks);
            Assert.False(DayNightCycleController.instance.IsSkyDark());
            NoExceptionsButTheSkills();
            Cleanup(data);
        }
    }
}
