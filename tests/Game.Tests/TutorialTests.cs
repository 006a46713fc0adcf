/*
 * Drives each tutorial course through a fresh GameHost with its own temporary data folder, acting
 * as a player would: axis input to walk, mouse drags to turn the view, taps at the screen's
 * middle, and clicks on named UI paths. After each action the test reads the newest hint label and
 * compares it with a GlobalStringManager.dict entry, so every step checks that the course has
 * moved to the expected stage. Next and WaitFor advance frames until the hint changes or matches,
 * and they give up after a frame limit. World.instance, TutorialManager.instance,
 * GameSceneController.instance and the static Input state are shared by every helper, so an axis
 * set to walk is always set back to zero before the next step. The temporary folder is deleted at
 * the end of a test only when every assert before it has passed.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Game.Tests
{
    // The tutorial courses, entered from the menu's course list and played to their quit menu.
    public class TutorialTests
    {
        // Menu → Tutorial → course N, played until the course's world has loaded and its map stand-in is laid.
        static GameHost EnterCourse(int course, out string data)
        {
            // A random file name gives each run its own save folder, so one course's saved state
            // cannot leak into another test.
            data = Path.Combine(Path.GetTempPath(), "tutorial-" + Path.GetRandomFileName());
            var host = new GameHost();
            host.Start("MenuScene", data);
            host.Frames(1);
            Assert.True(host.Click("UI Root/MenuMain/Tutorial"));
            host.Frames(2);
            // The world that exists before the course is chosen is remembered, so the wait below
            // can tell the course's new world apart from it.
            var last = World.instance;
            Assert.True(host.Click("UI Root/CourseSelect/List/Course" + course));
            // The loop waits up to 400 frames until a world exists, differs from the remembered
            // one and reports loaded. Without the identity check, an earlier world that is still
            // loaded would end the wait before the course has begun.
            for (int i = 0; i < 400 && (World.instance == null || World.instance == last || !World.instance.isLoaded); i++) host.Frames(1);
            Assert.True(World.instance.isLoaded);
            // These frames let the course lay its map and show its first hint before any caller
            // reads Message.
            host.Frames(150);
            return host;
        }

        /// <summary>
        /// Several labels can sit under the message root, so the last one's text counts as the
        /// current hint. LastOrDefault gives null when there is no label, and that null then fails
        /// the caller's Assert.Equal.
        /// </summary>
        static string Message() => GameHost.Find("UI Root/Message", true).GetComponentsInChildren<UILabel>().Select(l => l.text).LastOrDefault();

        /// <summary>
        /// A three-frame drag with mouse button 1 from a fixed point (640, 360): a press, a move by
        /// (dx, dy) with null as the third argument, then a release at the moved point. AimAt and
        /// the tests assume 0.2 degrees of view per pixel, so Turn(host, 600, 0) turns 120 degrees
        /// and -450 on y looks 90 degrees down.
        /// </summary>
        static void Turn(GameHost host, float dx, float dy)
        {
            Input.SetMouse(new Vector3(640, 360, 0), 1, true);
            host.Frames(1);
            Input.SetMouse(new Vector3(640 + dx, 360 + dy, 0), 1, null);
            host.Frames(1);
            Input.SetMouse(new Vector3(640 + dx, 360 + dy, 0), 1, false);
            host.Frames(1);
        }

        /// <summary>
        /// A press and release of button 0 at the screen's centre, one frame each. The tutorial
        /// uses the same tap to end a message, dig, place or attack, depending on its current step.
        /// </summary>
        static void Tap(GameHost host)
        {
            var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Input.SetMouse(middle, 0, true);
            host.Frames(1);
            Input.SetMouse(middle, 0, false);
            host.Frames(1);
        }

        // Turns the view (as Turn does) to look at a point.
        static void AimAt(GameHost host, Vector3 target)
        {
            // Both angles are measured from the camera's current pose, so the aim is worked out
            // once and applied in a single drag. A target that moves during the drag is not
            // tracked.
            var cam = Camera.main.transform;
            var forward = cam.rotation * Vector3.forward;
            var want = target - cam.position;
            // Yaw is the heading in the xz plane measured from +z. Pitch is the elevation above
            // that plane, both in degrees.
            float yaw(Vector3 v) => Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg;
            float pitch(Vector3 v) => Mathf.Atan2(v.y, Mathf.Sqrt(v.x * v.x + v.z * v.z)) * Mathf.Rad2Deg;
            // The difference is wrapped into [-180, 180) so the view turns the short way. The +540
            // keeps the left operand positive, because C#'s % keeps the dividend's sign. Example:
            // want yaw 170 and forward yaw -170 give 340 + 540 = 880, then 880 % 360 = 160, then
            // 160 - 180 = -20.
            float turn = (yaw(want) - yaw(forward) + 540f) % 360f - 180f;
            // Degrees are divided by 0.2 to get pixels. A 20 degree turn becomes a 100 pixel drag.
            // Pitch is not wrapped, because both pitches lie within [-90, 90].
            Turn(host, turn / 0.2f, (pitch(want) - pitch(forward)) / 0.2f);
        }

        [Fact]
        public void BasicCourseTurnsWalksDigsStoneToTheQuitMenu()
        {
            var host = EnterCourse(0, out var data);
            // The first hint asks for a change of view, and only a drag moves the course on to the
            // walking hint.
            Assert.Equal(GlobalStringManager.dict["tutorial_change_view"], Message());
            // A 600 pixel drag is 120 degrees at 0.2 degrees per pixel.
            Turn(host, 600, 0);
            host.Frames(2);
            Assert.Equal(GlobalStringManager.dict["tutorial_move"], Message());
            Input.SetAxis("Vertical", 1f);
            // About 120 frames of forward input take the player to the spot that raises the
            // pickaxe hint. The 70 frames after the axis is released let that hint appear.
            host.Frames(120);
            Input.SetAxis("Vertical", 0f);
            host.Frames(70);
            Assert.Equal(GlobalStringManager.dict["tutorial_show_pickaxe"], Message());
            Tap(host);
            // The digging hint is formatted with the count of 4 that this course asks for.
            Assert.Equal(string.Format(GlobalStringManager.dict["tutorial_collect_stone"], 4), Message());
            // Straight down: four stones dug one under another, each drop picked up where the player falls.
            Turn(host, 0, -450);
            var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            for (int i = 0; i < 4; i++)
            {
                // Each dig holds the button for 150 frames to break the block and then waits 90
                // frames with it released, so the player falls into the hole and picks up the drop
                // before the next dig.
                Input.SetMouse(middle, 0, true);
                host.Frames(150);
                Input.SetMouse(middle, 0, false);
                host.Frames(90);
            }
            // All four digs must have added one of item 4 each to the package.
            Assert.Equal(4, World.instance.itemPackage.GetItemCount(4));
            host.Frames(150);
            Assert.True(GameHost.Find("UI Root/TutorialQuit", true).activeSelf);
            // Choosing Title leaves the course; the check below expects the main menu to exist
            // again.
            Assert.True(host.Click("UI Root/TutorialQuit/Title"));
            host.Frames(2);
            Assert.NotNull(GameHost.Find("UI Root/MenuMain", false));
            Directory.Delete(data, true);
        }
    
        [Fact]
        public void BuildCourseWalksThenFillsTheHolesWithWood()
        {
            var host = EnterCourse(1, out var data);
            var map = World.instance.cytarenVib_Map;
            Assert.Equal(GlobalStringManager.dict["tutorial_move"], Message());
            Input.SetAxis("Vertical", 1f);
            // Here 75 frames of walking are enough to reach the spot where the holes are shown.
            host.Frames(75);
            Input.SetAxis("Vertical", 0f);
            host.Frames(70);
            Assert.Equal(GlobalStringManager.dict["tutorial_show_holes"], Message());
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_select_wood"], Message());
            // This finds the hotbar slot whose UI entry is active and whose package entry at the
            // same index holds id 80. It relies on the UI entries and the package entries sharing
            // indexes. If no slot matches, -1 makes the path "Item-1", and the click's assert
            // fails.
            int slot = System.Array.FindIndex(GameSceneController.instance.uiPlaying.itemEntrys, e => e.gameObject.activeInHierarchy && World.instance.itemPackage.itemEntrys[System.Array.IndexOf(GameSceneController.instance.uiPlaying.itemEntrys, e)].id == 80);
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + slot));
            host.Frames(2);
            Assert.Equal(GlobalStringManager.dict["tutorial_complete_building"], Message());
            // The three columns x = 69 to 71 are each filled at y 32, z 78, and every tap is
            // checked before the next aim.
            for (int x = 69; x <= 71; x++)
            {
                // The far side of the hole: a tap on it puts the wood in the hole.
                AimAt(host, new Vector3(x + 0.5f, 32.5f, 79f));
                Tap(host);
                Assert.Equal(BlockType.New_Wood_23, map.GetBlockType(x, 32, 78));
            }
            host.Frames(150);
            Assert.True(GameHost.Find("UI Root/TutorialQuit", true).activeSelf);
            // Continue, unlike Title, keeps the player in the course world, so the checks below
            // look for the quit menu hidden and movement enabled again.
            Assert.True(host.Click("UI Root/TutorialQuit/Continue"));
            host.Frames(2);
            Assert.False(GameHost.Find("UI Root/TutorialQuit", true).activeSelf);
            Assert.True(World.instance.handHolder != null && TutorialManager.instance.inputHandler.isMovable);
            Directory.Delete(data, true);
        }
    
        // Frames until the hint changes from the one shown (at most n).
        static string Next(GameHost host, int n = 300)
        {
            var shown = Message();
            // The frame cap stops a hint that never changes from hanging the test. The text is
            // then returned unchanged and fails the caller's assert.
            for (int i = 0; i < n && Message() == shown; i++) host.Frames(1);
            return Message();
        }

        // Frames until the hint is the one asked for (at most n).
        static string WaitFor(GameHost host, string key, int n = 300)
        {
            // On timeout the text shown is returned as it is, so a failing assert reports the hint
            // that was actually on screen.
            for (int i = 0; i < n && Message() != GlobalStringManager.dict[key]; i++) host.Frames(1);
            return Message();
        }

        [Fact]
        public void CombatCourseTakesFromTheChestCraftsTheSwordAndFightsTheSnowmanToTheQuitMenu()
        {
            var host = EnterCourse(2, out var data);
            // Next is used here because the target hint may not be showing yet right after entry.
            Assert.Equal(GlobalStringManager.dict["tutorial_move_to_target"], Next(host));
            Input.SetAxis("Vertical", 1f);
            Next(host, 200);
            Input.SetAxis("Vertical", 0f);
            Assert.Equal(GlobalStringManager.dict["tutorial_open_chest"], Next(host, 200));
            Tap(host);
            host.Frames(2);
            Assert.Equal(GlobalStringManager.dict["tutorial_chest_select_woodplank"], Message());
            var ui = GameSceneController.instance;
            // This is evaluated at every call. After the plank fills the first empty package slot,
            // the second call finds the next empty one for the stick.
            int Empty() => System.Array.FindIndex(ui.uiChest.uiChestPlayerPackage.entrys, e => e.id < 0);
            // A chest item is chosen first; the following click on an empty package slot moves it
            // there.
            Assert.True(host.Click("UI Root/Chest/ChestItems/Item0/Icon"));
            Assert.Equal(GlobalStringManager.dict["tutorial_chest_swap_woodplank"], Next(host));
            Assert.True(host.Click("UI Root/Chest/PackageItems/Item" + Empty() + "/Icon"));
            Assert.Equal(GlobalStringManager.dict["tutorial_chest_select_woodstick"], Next(host));
            Assert.True(host.Click("UI Root/Chest/ChestItems/Item1/Icon"));
            Assert.Equal(GlobalStringManager.dict["tutorial_chest_swap_woodstick"], Next(host));
            Assert.True(host.Click("UI Root/Chest/PackageItems/Item" + Empty() + "/Icon"));
            host.Frames(2);
            Assert.True(host.Click("UI Root/Chest/Close"));
            // After the chest closes, the hint may take frames to change, so WaitFor waits for the
            // walking hint by key.
            Assert.Equal(GlobalStringManager.dict["tutorial_move_to_target"], WaitFor(host, "tutorial_move_to_target"));
            Input.SetAxis("Vertical", 1f);
            Next(host, 200);
            Input.SetAxis("Vertical", 0f);
            Assert.Equal(GlobalStringManager.dict["tutorial_open_crafttable"], Next(host, 200));
            Tap(host);
            host.Frames(2);
            Assert.Equal(GlobalStringManager.dict["tutorial_craft_select_woodsword"], Message());
            // Craft list children are named by their entries, so the path is built from the entry
            // for the wooden sword's id.
            Assert.True(host.Click("UI Root/Package/Crafting/List/" + ui.uiPackage.uiTabCrafting.GetCraftEntry(Item.woodSword.id).name));
            Assert.Equal(GlobalStringManager.dict["tutorial_craft_woodsworld"], Next(host));
            Assert.True(host.Click("UI Root/Package/Crafting/Craft"));
            Assert.Equal(GlobalStringManager.dict["tutorial_close_package"], Next(host));
            Assert.True(host.Click("UI Root/Package/Close"));
            Assert.Equal(GlobalStringManager.dict["tutorial_move_to_target"], WaitFor(host, "tutorial_move_to_target"));
            Input.SetAxis("Vertical", 1f);
            // This leg may take longer than the earlier ones, so the cap is 400 frames.
            Next(host, 400);
            Input.SetAxis("Vertical", 0f);
            Assert.Equal(GlobalStringManager.dict["tutorial_show_enemy"], WaitFor(host, "tutorial_show_enemy"));
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_show_health"], WaitFor(host, "tutorial_show_health"));
            host.Frames(60);
            Tap(host);
            // The snowman comes and strikes until the player has lost health.
            Assert.Equal(GlobalStringManager.dict["tutorial_lose_health"], WaitFor(host, "tutorial_lose_health", 1200));
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_select_woodsword"], WaitFor(host, "tutorial_select_woodsword"));
            // The sword's package index is used directly as the hotbar item index, so it assumes
            // the crafted sword sits on the hotbar.
            int slot = System.Array.FindIndex(World.instance.itemPackage.itemEntrys, e => e.id == Item.woodSword.id);
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + slot));
            host.Frames(2);
            var enemy = TutorialManager.instance.entityEnemy;
            // The view is aimed again before each swing because the snowman moves. The swings are
            // 70 frames apart, up to 40 of them, and they stop as soon as its health reaches zero.
            for (int i = 0; i < 40 && enemy.GetHealth() > 0; i++)
            {
                // Aiming at half the enemy's height puts the middle of the view on its body rather
                // than at its feet.
                AimAt(host, enemy.pos + new Vector3(0, enemy.Height / 2, 0));
                Tap(host);
                host.Frames(70);
            }
            Assert.True(enemy.GetHealth() <= 0);
            // The quit menu may take a while to open after the kill, so this waits up to 300
            // frames before the assert.
            for (int i = 0; i < 300 && !GameHost.Find("UI Root/TutorialQuit", true).activeSelf; i++) host.Frames(1);
            Assert.True(GameHost.Find("UI Root/TutorialQuit", true).activeSelf);
            Directory.Delete(data, true);
        }
    
        [Fact]
        public void PortalCourseBuildsActivatesTravelsAndOpensTheOldPortalToTheQuitMenu()
        {
            var host = EnterCourse(4, out var data);
            Assert.Equal(GlobalStringManager.dict["tutorial_portal_introduction"], Message());
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_show_portal"], WaitFor(host, "tutorial_show_portal"));
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_build_portal"], WaitFor(host, "tutorial_build_portal"));
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_move_to_target"], WaitFor(host, "tutorial_move_to_target"));
            Input.SetAxis("Vertical", 1f);
            Next(host, 200);
            Input.SetAxis("Vertical", 0f);
            Assert.Equal(GlobalStringManager.dict["tutorial_select_portal"], WaitFor(host, "tutorial_select_portal"));
            var world = World.instance;
            // This gives the package index of the first entry with the given id, or -1 if there is
            // none.
            int Slot(int id) => System.Array.FindIndex(world.itemPackage.itemEntrys, e => e.id == id);
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Slot(250)));
            Assert.Equal(GlobalStringManager.dict["tutorial_portal_complete"], WaitFor(host, "tutorial_portal_complete"));
            // A step nearer, to reach the frame's far side; the far row first, so no block stands in the way.
            Input.SetAxis("Vertical", 1f);
            // Twenty frames of walking and twenty of stopping bring the player close enough to
            // reach the frame's far row.
            host.Frames(20);
            Input.SetAxis("Vertical", 0f);
            host.Frames(20);
            // These are the eight cells of the 3 by 3 ring around (70, 80) at y 33, with the
            // middle left empty. The z 81 row comes first so that nearer blocks do not yet block
            // the aim.
            foreach (var (x, z) in new[] { (69, 81), (70, 81), (71, 81), (69, 80), (71, 80), (69, 79), (70, 79), (71, 79) })
            {
                // The aim goes to each cell's centre on its lower face at y 33, and the assert
                // checks the portal block was placed at that same cell.
                AimAt(host, new Vector3(x + 0.5f, 33f, z + 0.5f));
                Tap(host);
                Assert.Equal(BlockType.Portal, world.cytarenVib_Map.GetBlockType(x, 33, z));
            }
            Assert.Equal(GlobalStringManager.dict["tutorial_select_portal_core"], WaitFor(host, "tutorial_select_portal_core"));
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Slot(248)));
            host.Frames(2);
            // The far side's inner face, over the near side: the base goes in the middle.
            AimAt(host, new Vector3(70.5f, 33.95f, 81f));
            Tap(host);
            Assert.Equal(BlockType.PortalBase, world.cytarenVib_Map.GetBlockType(70, 33, 80));
            Assert.Equal(GlobalStringManager.dict["tutorial_portal_attention"], WaitFor(host, "tutorial_portal_attention"));
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_open_portal"], WaitFor(host, "tutorial_open_portal"));
            host.Frames(30);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_message_portal_active"], WaitFor(host, "tutorial_message_portal_active"));
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_portal_active"], WaitFor(host, "tutorial_portal_active"));
            // This state button activates the portal; the course then asks for a target from the
            // portal list.
            Assert.True(host.Click("UI Root/Portal/PortalState/State"));
            Assert.Equal(GlobalStringManager.dict["tutorial_portal_select_target"], WaitFor(host, "tutorial_portal_select_target"));
            // The list entries are instantiated clones, so the path names the first
            // "PortalEntry(Clone)" child.
            Assert.True(host.Click("UI Root/Portal/List/PortalEntry(Clone)"));
            Assert.Equal(GlobalStringManager.dict["tutorial_portal_transport"], WaitFor(host, "tutorial_portal_transport"));
            Assert.True(host.Click("UI Root/Portal/Enter"));
            Assert.Equal(GlobalStringManager.dict["tutorial_message_old_portal"], WaitFor(host, "tutorial_message_old_portal"));
            // The squared distance under 5 means the player arrived within about 2.24 blocks of
            // (55, 34, 49), the old portal's spot in this course.
            Assert.True((world.cytarenVib_Man.pos - new Vector3(55f, 34f, 49f)).sqrMagnitude < 5f);
            host.Frames(60);
            Tap(host);
            // Standing in the old portal, a tap at the view's middle (through the portal's space) opens it.
            Assert.Equal(GlobalStringManager.dict["tutorial_open_portal_again"], WaitFor(host, "tutorial_open_portal_again"));
            host.Frames(30);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_open_dungeon"], WaitFor(host, "tutorial_open_dungeon"));
            // The dungeon tab on the portal UI is the last action of this course before its final
            // message.
            Assert.True(host.Click("UI Root/Portal/DungeonTab"));
            Assert.Equal(GlobalStringManager.dict["tutorial_message_dungeon"], WaitFor(host, "tutorial_message_dungeon"));
            host.Frames(60);
            Tap(host);
            host.Frames(150);
            Assert.True(GameHost.Find("UI Root/TutorialQuit", true).activeSelf);
            Directory.Delete(data, true);
        }
    
        // The plant and food course: seeds from the tall grass, a field ploughed and sown, the wheat dug, bread baked and eaten.
        [Fact]
        public void PlantAndFoodCourseSowsHarvestsBakesAndEatsToTheQuitMenu()
        {
            var host = EnterCourse(3, out var data);
            var world = World.instance;
            var map = world.cytarenVib_Map;
            var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            int Slot(int id) => System.Array.FindIndex(world.itemPackage.itemEntrys, e => e.id == id);
            // Holds the centre tap for 150 frames, which is long enough to break the aimed block,
            // then releases it. No frame runs after the release, so the next call's frames process
            // it.
            void Dig()
            {
                Input.SetMouse(middle, 0, true);
                host.Frames(150);
                Input.SetMouse(middle, 0, false);
            }
            // Walks on until the package holds count of the item.
            void Collect(int id, int count)
            {
                Input.SetAxis("Vertical", 1f);
                // Walking stops as soon as the count is reached or after 200 frames. The equality
                // assert fails on too few items and on too many.
                for (int i = 0; i < 200 && world.itemPackage.GetItemCount(id) < count; i++) host.Frames(1);
                Input.SetAxis("Vertical", 0f);
                Assert.Equal(count, world.itemPackage.GetItemCount(id));
            }
            Assert.Equal(GlobalStringManager.dict["tutorial_digging_grass"], WaitFor(host, "tutorial_digging_grass"));
            Dig();
            // In the course's digging step every drop falls: the tall grass gives all six seeds.
            Assert.Equal(GlobalStringManager.dict["tutorial_collect_seed"], WaitFor(host, "tutorial_collect_seed"));
            // All six of item 12 must arrive, and the same id is then selected for sowing.
            Collect(12, 6);
            Assert.Equal(GlobalStringManager.dict["tutorial_select_woodhoe"], WaitFor(host, "tutorial_select_woodhoe"));
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Slot(Item.woodHoe.id)));
            Assert.Equal(GlobalStringManager.dict["tutorial_plough"], WaitFor(host, "tutorial_plough"));
            // A block of the grass land round the tall grass, two steps from the player.
            var at = world.cytarenVib_Man.pos;
            // The field block is two blocks back on x and one on z from the player's floored
            // position at layer 32. The assert just below confirms it is grass land before
            // ploughing.
            var field = new Vector3i(Mathf.FloorToInt(at.x) - 2, 32, Mathf.FloorToInt(at.z) - 1);
            Assert.Equal(BlockType.GrassLand, map.GetBlockType(field.x, field.y, field.z));
            // The top face's centre at y 33 is aimed at both for ploughing and for sowing on the
            // same block.
            var top = new Vector3(field.x + 0.5f, 33f, field.z + 0.5f);
            AimAt(host, top);
            Tap(host);
            Assert.Equal(BlockType.FarmLand, map.GetBlockType(field.x, field.y, field.z));
            Assert.Equal(GlobalStringManager.dict["tutorial_select_seed"], Next(host));
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Slot(12)));
            Assert.Equal(GlobalStringManager.dict["tutorial_sow"], WaitFor(host, "tutorial_sow"));
            AimAt(host, top);
            Tap(host);
            // The sown crop stands one block above the ploughed block.
            Assert.Equal(BlockType.Wheat, map.GetBlockType(field.x, field.y + 1, field.z));
            // The screen goes dark and the wheat is ripe.
            Assert.Equal(GlobalStringManager.dict["tutorial_digging_wheat"], WaitFor(host, "tutorial_digging_wheat", 600));
            // Aiming 0.3 above the field's top hits the wheat standing on it rather than the
            // farmland.
            AimAt(host, top + new Vector3(0, 0.3f, 0));
            Dig();
            // The ripe wheat falls at the player's feet: all four taken at once.
            Collect(Item.ripeWheat.id, 4);
            Assert.Equal(GlobalStringManager.dict["tutorial_select_oven"], WaitFor(host, "tutorial_select_oven"));
            // The package slot for id 241 is selected for the oven placement that follows.
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Slot(241)));
            Assert.Equal(GlobalStringManager.dict["tutorial_place_oven"], WaitFor(host, "tutorial_place_oven"));
            // The aim point is two units ahead of the player along its facing and half a unit
            // down, so the tap lands on the ground just in front.
            AimAt(host, world.cytarenVib_Man.pos + world.cytarenVib_Man.transform.forward * 2f + Vector3.down * 0.5f);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_open_oven"], WaitFor(host, "tutorial_open_oven"));
            // The oven's cell is read back from TutorialManager, and the aim goes to that block's
            // centre.
            var oven = TutorialManager.instance.OvenPos;
            AimAt(host, new Vector3(oven.x + 0.5f, oven.y + 0.5f, oven.z + 0.5f));
            Tap(host);
            var ui = GameSceneController.instance.uiConverter;
            Assert.Equal(GlobalStringManager.dict["tutorial_select_oven_bread"], WaitFor(host, "tutorial_select_oven_bread"));
            // Converter list children are named by their entries, as in the crafting list.
            Assert.True(host.Click("UI Root/Converter/List/" + ui.GetCraftEntry(Item.bread.id).name));
            Assert.Equal(GlobalStringManager.dict["tutorial_add_bread"], WaitFor(host, "tutorial_add_bread"));
            Assert.True(host.Click("UI Root/Converter/Add"));
            Assert.Equal(GlobalStringManager.dict["tutorial_open_fuel"], WaitFor(host, "tutorial_open_fuel"));
            Assert.True(host.Click("UI Root/Converter/Fuel"));
            Assert.Equal(GlobalStringManager.dict["tutorial_select_fuel_woodplank"], WaitFor(host, "tutorial_select_fuel_woodplank"));
            Assert.True(host.Click("UI Root/Converter/FuelDialog/Fuel0/Icon"));
            // This wait allows up to 1200 frames, long enough for the oven to finish the bread
            // after its fuel is added.
            Assert.Equal(GlobalStringManager.dict["tutorial_oven_get_bread"], WaitFor(host, "tutorial_oven_get_bread", 1200));
            // The first queue item holds the finished bread, and clicking it takes the bread out.
            Assert.True(host.Click("UI Root/Converter/Queue/Item0/Icon"));
            Assert.Equal(GlobalStringManager.dict["tutorial_close_oven"], WaitFor(host, "tutorial_close_oven"));
            Assert.True(host.Click("UI Root/Converter/Close"));
            Assert.Equal(GlobalStringManager.dict["tutorial_show_foodlevel"], WaitFor(host, "tutorial_show_foodlevel"));
            host.Frames(70);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_select_bread"], WaitFor(host, "tutorial_select_bread"));
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Slot(Item.bread.id)));
            Assert.Equal(GlobalStringManager.dict["Tutorial_eat_bread"], WaitFor(host, "Tutorial_eat_bread"));
            Tap(host);
            // After the bread is eaten, the food level must equal 12.
            Assert.Equal(12, world.cytarenVib_Man.hungerMgr.GetFoodLevel());
            host.Frames(150);
            Assert.True(GameHost.Find("UI Root/TutorialQuit", true).activeSelf);
            Directory.Delete(data, true);
        }
    
        [Fact]
        public void MountCourseTamesRidesFeedsAndSummonsToTheQuitMenu()
        {
            var host = EnterCourse(5, out var data);
            var world = World.instance;
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_target"], WaitFor(host, "tutorial_mount_target"));
            // The course's entity to tame is read from TutorialManager, and the test checks that
            // it is a horse.
            var horse = TutorialManager.instance.entityToBeTamed;
            Assert.Equal(AnimalType.horse, horse.animalType);
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_get_close"], WaitFor(host, "tutorial_mount_get_close"));
            Input.SetAxis("Vertical", 1f);
            // Walking is capped at 400 frames until the hint changes, which happens once the
            // player is close to the horse.
            Next(host, 400);
            Input.SetAxis("Vertical", 0f);
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_select_apple"], WaitFor(host, "tutorial_mount_select_apple"));
            int Slot(int id) => System.Array.FindIndex(world.itemPackage.itemEntrys, e => e.id == id);
            // Item.orange is chosen even though the hint's key names an apple; the feed list later
            // relies on this same item.
            Assert.True(host.Click("UI Root/Playing/ShortPackage/Item" + Slot(Item.orange.id)));
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_feed"], WaitFor(host, "tutorial_mount_feed"));
            // Fed until tamed: a feed a second.
            for (int i = 0; i < 10 && !horse.isTamed; i++)
            {
                // Aiming at half the horse's height gives it the feed. The loop stops early once
                // isTamed is set, after at most ten feeds.
                AimAt(host, horse.pos + new Vector3(0, horse.Height / 2, 0));
                Tap(host);
                host.Frames(70);
            }
            Assert.True(horse.isTamed);
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_tame_over"], WaitFor(host, "tutorial_mount_tame_over"));
            host.Frames(60);
            Tap(host);
            // The tap that ends the message, on the horse still in view, mounts it.
            Assert.True(world.cytarenVib_Man.isRiding);
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_move"], WaitFor(host, "tutorial_mount_move"));
            // 30 blocks ridden over the open ground: turned round (the horse stands at its west edge), then on north.
            Turn(host, 900, 0);
            Input.SetAxis("Vertical", 1f);
            host.Frames(120);
            Turn(host, -450, 0);
            // Riding goes on until the hint changes, or for at most 200 frames.
            Next(host, 200);
            Input.SetAxis("Vertical", 0f);
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_dismount"], WaitFor(host, "tutorial_mount_dismount"));
            // While riding, the Mount button dismounts; after a summoning it is pressed again to
            // mount the summoned animal.
            Assert.True(host.Click("UI Root/Playing/Buttons/Mount"));
            Assert.Equal(GlobalStringManager.dict["tutorial_message_mount_favor"], WaitFor(host, "tutorial_message_mount_favor"));
            host.Frames(60);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_open_package"], WaitFor(host, "tutorial_mount_open_package"));
            Assert.True(host.Click("UI Root/Playing/Buttons/Package"));
            Assert.Equal(GlobalStringManager.dict["tutorial_open_mount"], WaitFor(host, "tutorial_open_mount"));
            Assert.True(host.Click("UI Root/Package/Tabs/Mount"));
            Assert.Equal(GlobalStringManager.dict["tutorial_select_mount"], WaitFor(host, "tutorial_select_mount"));
            // The tamed horse's page is 4, the first-commit course's number for it.
            Assert.Equal(4, world.tamedEntityManager.uiMount.selectedPage);
            Assert.Equal(GlobalStringManager.dict["tutorial_summoning_favor"], WaitFor(host, "tutorial_summoning_favor"));
            host.Frames(120);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_message_favor"], WaitFor(host, "tutorial_message_favor"));
            host.Frames(120);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_ui_feed"], WaitFor(host, "tutorial_ui_feed"));
            // Feed opens the feed dialog. Its list entries are looked up by item id in the next
            // step.
            Assert.True(host.Click("UI Root/Package/Mount/Feed"));
            Assert.Equal(GlobalStringManager.dict["tutorial_select_feed"], WaitFor(host, "tutorial_select_feed"));
            // The orange's summoning favour (Item_Basic.csv) puts it in the feed list.
            var feed = world.tamedEntityManager.uiMount.GetFeedEntry(Item.orange.id);
            Assert.NotNull(feed);
            Assert.True(host.Click("UI Root/Package/Mount/FeedDialog/List/" + feed.name));
            Assert.Equal(GlobalStringManager.dict["tutorial_feed_digestion"], WaitFor(host, "tutorial_feed_digestion"));
            host.Frames(70);
            Tap(host);
            Assert.Equal(GlobalStringManager.dict["tutorial_select_unicorn"], WaitFor(host, "tutorial_select_unicorn"));
            // Next moves the mount page on from the horse, and the course then expects the unicorn
            // to be summoned.
            Assert.True(host.Click("UI Root/Package/Mount/Next"));
            Assert.Equal(GlobalStringManager.dict["tutorial_select_summoning"], WaitFor(host, "tutorial_select_summoning"));
            Assert.True(host.Click("UI Root/Package/Mount/Summoning"));
            Assert.Equal(GlobalStringManager.dict["tutorial_close_package"], WaitFor(host, "tutorial_close_package"));
            Assert.True(host.Click("UI Root/Package/Close"));
            Assert.Equal(GlobalStringManager.dict["tutorial_message_summoning"], WaitFor(host, "tutorial_message_summoning"));
            Assert.True(host.Click("UI Root/Playing/Buttons/Mount"));
            // The summoned entity is read from TutorialManager and must be a unicorn, not the
            // horse tamed earlier.
            Assert.Equal(AnimalType.unicorn, TutorialManager.instance.entitySummoned.animalType);
            Assert.Equal(GlobalStringManager.dict["tutorial_mount_summoned"], WaitFor(host, "tutorial_mount_summoned"));
            host.Frames(70);
            Tap(host);
            host.Frames(150);
            Assert.True(GameHost.Find("UI Root/TutorialQuit", true).activeSelf);
            Directory.Delete(data, true);
        }
    }
}
