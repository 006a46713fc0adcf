// GameScene's parts for playing: the player's walking speed, its view and hand (first or third person), the
// input handler, the HUD's view, magic, jump, fly-down and hotbar controls, the drops, the outline of the block
// aimed at, the dig ring and the purchase dialog that an empty hotbar slot opens.
using UnityEngine;

namespace Host.Scenes
{
    public partial class GameScene
    {
        [GameScenePart]
        void BuildPlay()
        {
            // The player walks 4.3 blocks a second; the view is its eyes, 1.6 above its feet.
            player.moveSpeed = 4.3f;
            cameraObject.transform.SetParent(player.transform, false);
            cameraObject.transform.localPosition = new Vector3(0f, 1.6f, 0f);

            // The hand in view: the bare hand and the two tool models.
            var hand = player.handHolder_hh;
            var handView = Child(cameraObject, "Hand");
            hand.ojHand = Child(handView, "BareHand");
            hand.ojTools = new[] { Child(handView, "Tool0"), Child(handView, "Tool1") };

            // The view button switches first person (the hand seen) and third person (the camera behind the head,
            // the body seen); Shoot and Gain use the learned magic and gain.
            var view = player.gameObject.AddComponent<PlayerAnimationController>();
            view.cameraTransform = cameraObject.transform;
            view.eyePosition = cameraObject.transform.localPosition;
            view.hand = handView;
            view.body = Child(player.gameObject, "Body", false);
            view.body.AddComponent<MeshRenderer>();
            var hud = controller.uiPlaying;
            var viewButton = Button(hud.buttons, "View");
            viewButton.onClick.Add(new EventDelegate(hud.ChangeRoleCameraView));
            hud.chooseshijiao = viewButton.gameObject;
            hud.btShoot.onClick.Add(new EventDelegate(hand.ShootMagic));
            hud.btGain.onClick.Add(new EventDelegate(hand.UseGain));

            // The jump button (a double tap flies) and the fly-down button, shown while flying.
            var jump = Child(hud.buttons, "Jump");
            jump.AddComponent<UISprite>();
            jump.AddComponent<UIEventListener>();
            hud.objBtJump = jump;
            var flyDown = Child(hud.buttons, "FlyDown", false);
            flyDown.AddComponent<UISprite>();
            flyDown.AddComponent<UIEventListener>();

            var input = new GameObject("InputHandler").AddComponent<InputHandler>();
            input.hitInputRect = new Rect(0f, 0f, 1f, 1f);
            input.player = player;
            input.handHolder = hand;
            input.cameraTransform = cameraObject.transform;
            input.cameraController = cameraObject.GetComponent<S_CamController>();
            input.joyStick = hud.joyStick;
            input.mapCon = Child(uiRoot, "Map", false).AddComponent<MapCon>();
            input.flybtn = flyDown;
            input.btLock = hud.btLock;
            jump.AddComponent<UIPlayingJumpButtonEvent>().inputHandler = input;
            jump.AddComponent<UIPlayingFlyButtonEvent>().inputHandler = input;
            flyDown.AddComponent<UIPlayingDownButtonEvent>().inputHandler = input;

            // A tap on a hotbar slot is the slot last tapped, and selects it; the drop gauge sits over it and fills while
            // a finger is held on the selected slot.
            hud.dropPercentageMask = Sprite(hud.shortPackage, "DropPercentage");
            for (int i = 0; i < hud.itemEntrys.Length; i++)
            {
                int index = i;
                hud.itemEntrys[i].gameObject.AddComponent<UIEventListener>();
                hud.itemEntrys[i].gameObject.AddComponent<UIPlayingItemButtonEvent>();
                hud.itemEntrys[i].gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    UIPlayingItemButtonEvent.currentIndex = index;
                    hud.SetSelect(index);
                }));
            }

            // The outline of the block aimed at (hidden on the first frame nothing is touched); the dig ring, shown
            // while digging. (Drops lie under `FallObjects`.)
            new GameObject("AABBWireFrame").AddComponent<AABBWireFrame>();
            controller.diggingProgress = Sprite(hud.gameObject, "DiggingProgress").gameObject.AddComponent<DiggingProgress>();
            controller.diggingProgress.gameObject.SetActive(false);

            GameObject.Find("Managers").GetComponent<UIItemIconFactory>().priceTypes = PriceTypes();
            BuildPurchaseDialog();
        }

        /// <summary>
        /// For each item, the base block its purchase dialog asks 10 of: 1 stone (the default), 2 dirt, 3 wood.
        /// </summary>
        static int[] PriceTypes()
        {
            var priceTypes = new int[1024];
            for (int i = 0; i < priceTypes.Length; i++) priceTypes[i] = 1;
            foreach (var id in new[] { 10, 33, 252, 258, 260, 263, (int)BlockType.WoodDoor, (int)BlockType.BedFeet, (int)BlockType.Chair })
                priceTypes[id] = 3;
            foreach (var id in new[] { 12, 49, 282, 345 })
                priceTypes[id] = 2;
            return priceTypes;
        }

        /// <summary>
        /// The dialog an empty hotbar slot opens: Craft pays 10 base blocks, Buy is the priced version; both
        /// offer a rewarded video, which never rewards here.
        /// </summary>
        void BuildPurchaseDialog()
        {
            var go = Child(uiRoot, "PurchaseComfirmation", false);
            var dialog = go.AddComponent<UIPurchaseComfirmation>();
            dialog.uiPurchaseComfirmation = go;
            dialog.coinSpriteName = "jinbi";
            dialog.gemSpriteName = "zuanshi";
            dialog.txtDescription = Label(go, "Description");
            dialog.txtCoin = Label(go, "Coin");
            dialog.txtGem = Label(go, "Gem");

            var craft = Child(go, "Craft");
            dialog.txtPrice = Label(craft, "Price");
            dialog.txCost = Label(craft, "Cost");
            dialog.txCostBuy = Label(craft, "CostBuy");
            dialog.txBuyNumbers = Label(craft, "BuyNumbers");
            dialog.imgMoneyType = Sprite(craft, "Item");
            dialog.imgCostType = Sprite(craft, "CostType");
            dialog.imgBuyRewards = Sprite(craft, "Reward");
            Button(craft, "Make").onClick.Add(new EventDelegate(dialog.OnComfirmCarft));
            Button(craft, "Watch").onClick.Add(new EventDelegate(dialog.OnComfirmBuy));
            Button(craft, "Close").onClick.Add(new EventDelegate(dialog.NewHide));

            var buy = Child(go, "Buy");
            dialog.txtPriceBuy = Label(buy, "Price");
            dialog.imgMoneyTypeBuy = Sprite(buy, "MoneyType");
            Button(buy, "Watch").onClick.Add(new EventDelegate(dialog.WatchAdToGet));
            Button(buy, "Close").onClick.Add(new EventDelegate(dialog.NewHide));

            dialog.model = new[] { craft, buy };
            controller.uiPurchaseComfirmation = dialog;
        }
    }
}
