// GameScene's portal window, shop, coin/gem purchase and skill window. The portal window's fields
// are set on the core's `UI Root/Portal`; the shop opens from the HUD's `Buttons/Shop`, the skill
// window from `Buttons/Skills`. The project has no skill window, so a small host component
// (SkillPanel) stands in for one: a button per skill node that asks SkillManager to level it.
using UnityEngine;

namespace Host.Scenes
{
    public partial class GameScene
    {
        [GameScenePart]
        void BuildPortalWindow()
        {
            // The portal object and its inputField are made in BuildUI; this part only fills in
            // their fields.
            var portal = controller.uiPortal;
            var go = portal.gameObject;
            portal.uiPanel = go.AddComponent<UIPanel>();
            portal.inputField.label = Label(portal.inputField.gameObject, "Label");
            portal.imgCrystal = Sprite(go, "Crystal");

            var list = Child(go, "List");
            portal.portalList = list.AddComponent<UIScrollView>();
            portal.listFirstPos = Child(list, "FirstPos").transform;
            // Rows of the portal list are placed 60 apart, going down.
            portal.listOffset = -60f;
            portal.portalEntryPrefab = PortalEntryPrefab();

            portal.portalState = Child(go, "PortalState");
            Tap(portal.portalState, "State", portal.ChangePortalState);
            Tap(go, "Enter", portal.EnterCurrentSelectedPortal);
            Tap(go, "Close", controller.HidePortalInterface);
            // Both masks are made active, unlike the package's and the chest's masks.
            portal.buttonMask = Child(go, "ButtonMask");
            portal.itemListButtonMask = Child(go, "ItemListButtonMask");

            // Each tab records this portal and its PortalType, so tapping it tells the portal
            // which list to show.
            var mainTab = Tab(go, "MainTab", portal, PortalType.Main);
            portal.mainBackground = mainTab.GetComponent<UISprite>();
            portal.mainTitle = Sprite(mainTab, "Title");
            var dungeonTab = Tab(go, "DungeonTab", portal, PortalType.Dungeon);
            // Only the dungeon tab gets a UIButton; the main tab's tap works through its listener
            // alone.
            portal.btDungeonTab = dungeonTab.AddComponent<UIButton>();
            portal.dungeonBackground = dungeonTab.GetComponent<UISprite>();
            portal.dungeonTitle = Sprite(dungeonTab, "Title");
            // The sprite names come in normal and highlighted pairs for the tab backgrounds and
            // for each tab's title.
            portal.normalTabSpriteName = "tab";
            portal.highLightTabSpriteName = "tab_high";
            portal.normalMainTitleSpriteName = "title_portal";
            portal.highLightMainTitleSpriteName = "title_portal_high";
            portal.normalDungeonTitleSpriteName = "title_dungeon";
            portal.highLightDungeonTitleSpriteName = "title_dungeon_high";

            // The dungeon description starts hidden.
            var dungeon = Child(go, "DungeonDescription", false);
            portal.dungeonDescription = dungeon;
            portal.txtDungeonDescription = Label(dungeon, "Description");
            portal.txtDungeonLevelLimited = Label(dungeon, "LevelLimited");
            // Three requirement slots and three reward slots.
            portal.dungeonRequirements = ItemSlots(Child(dungeon, "Requirements"), 3);
            portal.objNormalRewards = Child(dungeon, "NormalRewards");
            portal.dungeonRewards = ItemSlots(portal.objNormalRewards, 3);
            portal.objCoinRewards = Child(dungeon, "CoinRewards");
            portal.coinRewards = Label(portal.objCoinRewards, "Coins");
        }

        /// <summary>A row of the portal list: its name on its background, tapped through UIEventListener.</summary>
        static GameObject PortalEntryPrefab()
        {
            // Unlike the other templates, this one is a root object, made inactive itself rather
            // than placed under Prefabs.
            var go = new GameObject("PortalEntry");
            go.SetActive(false);
            go.AddComponent<UIEventListener>();
            var entry = go.AddComponent<UIPortalEntry>();
            entry.imgBackground = go.AddComponent<UISprite>();
            entry.portalName = Label(go, "Name");
            entry.normalSpriteName = "portal_entry";
            entry.selectedSpriteName = "portal_entry_selected";
            entry.inactiveSpriteName = "portal_entry_inactive";
            return go;
        }

        static GameObject Tab(GameObject parent, string name, UIPortal portal, PortalType type)
        {
            var go = Child(parent, name);
            go.AddComponent<UISprite>();
            go.AddComponent<UIEventListener>();
            var tab = go.AddComponent<UIPortalSwitchTabEvent>();
            tab.uiPortal = portal;
            tab.type = type;
            return go;
        }

        static NewUIItemPackageEntry[] ItemSlots(GameObject parent, int count)
        {
            var slots = new NewUIItemPackageEntry[count];
            for (int i = 0; i < count; i++)
            {
                // Here the icon sprite is on the slot object itself, and there is no durability
                // bar or selection mark.
                var slot = Child(parent, "Item" + i).AddComponent<NewUIItemPackageEntry>();
                slot.imgBt = slot.gameObject.AddComponent<UISprite>();
                slot.txtNum = Label(slot.gameObject, "Num");
                slots[i] = slot;
            }
            return slots;
        }

        [GameScenePart]
        void BuildShop()
        {
            // The purchase window starts hidden and is registered as controller.uiInAppPurchase.
            var buy = Child(uiRoot, "InAppPurchase", false);
            var inApp = buy.AddComponent<UIInAppPurchase>();
            controller.uiInAppPurchase = inApp;
            inApp.txtPacks = new UILabel[2];
            for (int i = 0; i < 2; i++)
            {
                // A copy made on each pass gives every lambda its own value, so Pack1 calls
                // Buy(1); capturing i instead would give every button the final value, 2.
                int index = i;
                // The pack's Label is a child of its button.
                inApp.txtPacks[i] = Label(Tap(buy, "Pack" + i, () => inApp.Buy(index)).gameObject, "Label");
            }
            Tap(buy, "Close", inApp.Hide);

            var go = Child(uiRoot, "Shop", false);
            var shop = go.AddComponent<UIShop>();
            controller.uiShop = shop;
            // The four arrays are parallel, sized by Shop.GROUP_CAPACITY, and index i belongs to
            // Sale{i}.
            shop.saleEntrys = new NewUIItemPackageEntry[Shop.GROUP_CAPACITY];
            shop.txtPrices = new UILabel[Shop.GROUP_CAPACITY];
            shop.imgMoneyTypes = new UISprite[Shop.GROUP_CAPACITY];
            shop.objSoldOut = new GameObject[Shop.GROUP_CAPACITY];
            for (int i = 0; i < Shop.GROUP_CAPACITY; i++)
            {
                int index = i;
                // Buy gets the copied index; the sprite Tap added doubles as the sale's icon.
                var sale = Tap(go, "Sale" + i, () => shop.Buy(index)).gameObject;
                var entry = sale.AddComponent<NewUIItemPackageEntry>();
                entry.imgBt = sale.GetComponent<UISprite>();
                entry.txtNum = Label(sale, "Num");
                shop.saleEntrys[i] = entry;
                shop.txtPrices[i] = Label(sale, "Price");
                shop.imgMoneyTypes[i] = Sprite(sale, "Money");
                // The sold-out mark starts hidden.
                shop.objSoldOut[i] = Child(sale, "SoldOut", false);
            }
            shop.txtLeftTime = Label(go, "LeftTime");
            shop.txtCoin = Label(go, "Coin");
            shop.txtGem = Label(go, "Gem");
            Tap(go, "Close", shop.Hide);
            // The Shop button is added to the HUD's Buttons.
            Tap(controller.uiPlaying.buttons, "Shop", shop.Show);
        }

        [GameScenePart]
        void BuildSkillWindow()
        {
            // The skill window starts hidden and is reached only through the two buttons made
            // below.
            var go = Child(uiRoot, "Skills", false);
            var panel = go.AddComponent<SkillPanel>();
            panel.txtLevel = Label(go, "Level");
            panel.txtPoints = Label(go, "Points");
            // One row per route and three nodes per row.
            panel.txtCombat = new UILabel[SkillRoutes.ROUTES_COUNT, 3];
            for (int route = 0; route < SkillRoutes.ROUTES_COUNT; route++)
            {
                var row = Child(go, "Route" + route);
                for (int column = 0; column < 3; column++)
                {
                    // Copies of route and column so each node's lambda keeps its own pair; Node1
                    // of Route2 calls LevelUpCombat(2, 1).
                    int r = route, c = column;
                    panel.txtCombat[route, column] = Label(Tap(row, "Node" + column, () => panel.LevelUpCombat(r, c)).gameObject, "Level");
                }
            }
            // Six passive nodes, each calling LevelUpPassive with its own index.
            panel.txtPassive = new UILabel[6];
            for (int i = 0; i < 6; i++)
            {
                int index = i;
                panel.txtPassive[i] = Label(Tap(go, "Passive" + i, () => panel.LevelUpPassive(index)).gameObject, "Level");
            }
            // Closed, the HUD shows again (NewUIPlaying.Show), with the magic and gain learned on Shoot and Gain.
            Tap(go, "Close", () => { go.SetActive(false); controller.uiPlaying.Show(); });
            // Opening only activates the window; SkillPanel's OnEnable then refreshes the labels.
            Tap(controller.uiPlaying.buttons, "Skills", () => go.SetActive(true));
        }

        /// <summary>
        /// The button is returned, so callers reach its gameObject to hang a label or keep its
        /// sprite.
        /// </summary>
        static UIButton Tap(GameObject parent, string name, EventDelegate.Callback onClick)
        {
            var go = Child(parent, name);
            go.AddComponent<UISprite>();
            var button = go.AddComponent<UIButton>();
            button.onClick.Add(new EventDelegate(onClick));
            return button;
        }
    }

    /// <summary>
    /// Stands in for the skill window the project lacks: shows the player's level, skill points and
    /// each node's "name level/max", and a node's button asks SkillManager.LevelUpSkill for it, which
    /// refuses with its messages.
    /// </summary>
    public class SkillPanel : MonoBehaviour
    {
        /// <summary>
        /// All of these labels are set by BuildSkillWindow before the window is first enabled.
        /// </summary>
        public UILabel txtLevel;
        public UILabel txtPoints;
        public UILabel[,] txtCombat;
        public UILabel[] txtPassive;

        /// <summary>
        /// Read on every use, through World's instance.
        /// </summary>
        static SkillManager Skills => MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM;

        /// <summary>
        /// Because the labels are refreshed each time the window is shown, they reflect the state
        /// at opening.
        /// </summary>
        void OnEnable() => Refresh();

        public void LevelUpCombat(int route, int column)
        {
            // The labels are refreshed whether or not the level-up went through.
            Skills.LevelUpSkill(Skills.skillTree.combatSkills.routes[route][column]);
            Refresh();
        }

        public void LevelUpPassive(int index)
        {
            Skills.LevelUpSkill(Skills.skillTree.passiveSkills[index]);
            Refresh();
        }

        void Refresh()
        {
            // When no World instance exists, the labels keep their old text.
            if (MonoInstance<World>.instance == null) return;
            txtLevel.text = "Level " + Skills.Level;
            txtPoints.text = "Points " + Skills.SkillPoints;
            // The bounds come from the array built by BuildSkillWindow, ROUTES_COUNT by 3.
            for (int route = 0; route < txtCombat.GetLength(0); route++)
                for (int column = 0; column < txtCombat.GetLength(1); column++)
                    txtCombat[route, column].text = Describe(Skills.skillTree.combatSkills.routes[route][column]);
            for (int i = 0; i < txtPassive.Length; i++)
                txtPassive[i].text = Describe(Skills.skillTree.passiveSkills[i]);
        }

        /// <summary>
        /// For example, a node named "Dash" at level 2 of 5 reads "Dash 2/5".
        /// </summary>
        static string Describe(SkillNode node) => node.name + " " + node.level + "/" + node.maxLevel;
    }
}
