/*
 * Turns each frame's mouse, keyboard, touch, joystick or tutorial mock input into player actions.
 * Update first forces vertical speed while riding one entity and rotates the map view. Once the
 * play UI is up and the world is loaded, it picks one pointer position and TouchType, sorts the
 * gesture into click, pre-hold or hold for the hand holder, moves the player (ladders and flying
 * included) and applies water lift. The on-screen button handlers only set isJumpPressed and
 * isFlyDown or toggle flight, and Update reads those flags each frame. Gesture state is kept in
 * fields across frames, so a Down frame must come before its Touching and Up frames are handled.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour {
    /// <summary>
    /// Per-frame pointer state: Down on the first frame of a press, Touching while it is held, Up
    /// on release, and None when nothing is pressed.
    /// </summary>
    public enum TouchType
    {
        None = 0,
        Down,
        Up,
        Touching
    }

    /// <summary>
    /// Began gives Down, Ended and Canceled both give Up, Moved and Stationary give Touching, and
    /// any other phase falls through to None.
    /// </summary>
    private InputHandler.TouchType ConvertTouchType(TouchPhase touchPhase)
    {
        InputHandler.TouchType result = InputHandler.TouchType.None;
        if (touchPhase == TouchPhase.Began)
        {
            return InputHandler.TouchType.Down;
        }
        if (touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled)
        {
            return InputHandler.TouchType.Up;
        }
        if (touchPhase == TouchPhase.Moved || touchPhase == TouchPhase.Stationary)
        {
            return InputHandler.TouchType.Touching;
        }
        return result;
    }

    /// <summary>
    /// Looks one cell below the cell holding the player's position and returns Air when no block
    /// exists there. The floored x and z are shifted by the world's centerAxis to reach map
    /// coordinates, while y is not shifted. For example, with centerAxis x = z = 64, a position of
    /// (3.7, 12.2, 5.1) is looked up at (67, 11, 69).
    /// </summary>
    private BlockType GetDownBlock()
    {
        int x = MathHelper.FastFloor(this.player.pos.x) + MonoInstance<World>.instance.centerAxis.x;
        int y = MathHelper.FastFloor(this.player.pos.y);
        int z = MathHelper.FastFloor(this.player.pos.z) + MonoInstance<World>.instance.centerAxis.z;
        y--;
        if (MonoInstance<World>.instance.cytarenVib_Map.IsBlockExist(x, y, z))
        {
            return MonoInstance<World>.instance.cytarenVib_Map.GetBlockType(x, y, z);
        };
        return BlockType.Air;
    }

    /// <summary>
    /// Same lookup as GetDownBlock, but for the player's own cell; Update uses it to decide whether
    /// the player is in a ladder.
    /// </summary>
    private BlockType GetInBlock()
    {
        int x = MathHelper.FastFloor(this.player.pos.x) + MonoInstance<World>.instance.centerAxis.x;
        int y = MathHelper.FastFloor(this.player.pos.y);
        int z = MathHelper.FastFloor(this.player.pos.z) + MonoInstance<World>.instance.centerAxis.z;
        if (MonoInstance<World>.instance.cytarenVib_Map.IsBlockExist(x, y, z))
        {
            return MonoInstance<World>.instance.cytarenVib_Map.GetBlockType(x, y, z);
        };
        return BlockType.Air;
    }

    /// <summary>
    /// Clears the jump flag without jumping, unlike OnBtUp, which also performs the jump.
    /// </summary>
    public void OnBtCancel() //手指离开x爪（取消点击）
    {
        this.isJumpPressed = false;
    }

    /// <summary>
    /// Mirrors the button's pressed state into isJumpPressed, which Update reads to climb while
    /// flying and to add extra lift in water.
    /// </summary>
    public void OnBtDown(bool isPressed) //x爪（点击）
    {
        if (isPressed)
        {
            this.isJumpPressed = true;
        }
        else
        {
            this.isJumpPressed = false;
        }
    }

    /// <summary>
    /// Mirrors the descend button into isFlyDown, which Update turns into a vertical speed of -2
    /// while flying, unless the jump flag is also set.
    /// </summary>
    public void OnFlyDown(bool isPressed) //下降x爪
    {
        if (isPressed)
        {
            this.isFlyDown = true;
        }
        else
        {
            this.isFlyDown = false;
        }
    }

    public void OnFlyDownCanel() //取消下降x爪
    {
        this.isFlyDown = false;
    }

    /// <summary>
    /// Toggles flight on a double click of the fly button. The first double click made while btLock
    /// is hidden also hides the first-flight hint objects and persists 0 under isFirstTOFly in
    /// PlayerPrefs. Flight starts only with gravity on, the player not riding and in the nofly
    /// state, and it shows flybtn. It ends only with gravity off and in the fly state, and it hides
    /// flybtn. Any other combination changes nothing.
    /// </summary>
    public void OnFlyBtnDoubleClick() //x爪双击
    {
        Debug.Log("isfirsttofly=======" + NewUIPlaying._instance.isFirstTOFly + "btlock.active" + btLock.activeSelf);
        if (NewUIPlaying._instance.isFirstTOFly == 1&&btLock.activeSelf==false)
        {
            Debug.Log(222222222222);
            NewUIPlaying._instance.handObj.SetActive(false);
            NewUIPlaying._instance.mesObj.SetActive(false);
            NewUIPlaying._instance.isFirstTOFly = 0;
            PlayerPrefs.SetInt("isFirstTOFly", 0);
        }
        if (this.player.isGravity && !this.player.isRiding && this.player.flyState == PlayerFlyState.nofly)
        {
            this.player.isGravity = false;
            this.player.flyState = PlayerFlyState.fly;
            this.flybtn.SetActive(true);
        }
        else if (!this.player.isGravity && this.player.flyState == PlayerFlyState.fly)
        {
            this.player.isGravity = true;
            this.player.flyState = PlayerFlyState.nofly;
            this.flybtn.SetActive(false);
        }
    }

    /// <summary>
    /// Jumps when the jump button is released. While flying it returns at once, before
    /// isJumpPressed is cleared, so in that case the flag is reset only by OnBtDown(false) or
    /// OnBtCancel. In the air a jump is allowed only as one double jump, when the skill enables it
    /// and isDoubleJumped is still false. On water no jump speed is applied, but the double jump is
    /// still marked as used.
    /// </summary>
    public void OnBtUp() //x爪抬起
    {
        if (this.player.flyState == PlayerFlyState.fly)
        {
            return;
        }
        this.isJumpPressed = false;
        if (!this.player.isGrounded)
        {
            if (!this.player.skillMgr_SM.EnableDoubleJump || this.player.isDoubleJumped)
            {
                return;
            }
            this.player.isDoubleJumped = true;
        }
        if (!this.player.isOnWater)
        {
            this.player.velocity.y = this.player.GetJumpSpeed();
            this.player.OnActionComplete(PlayerAction.Jump, 1f);
        }
    }

    void Start()
    {
        // The rect is converted once here, before any Update compares touch and mouse screen
        // positions against it.
        this.hitInputRect = MathHelper.RectRelative2Real(this.hitInputRect);
        // Outside Android the joystick is dropped, which sends Update down the keyboard-axis
        // movement path.
        if (Application.platform != RuntimePlatform.Android)
        {
            this.joyStick = null;
        }
        // On map size level 0 the tap tolerance shrinks from 40 to 10, so a press that drifts 10
        // or more units no longer counts as a click.
        if (GlobalData.mapSizeLevel == 0)
        {
            this.maxDistance = 10;
        }
    }

    void Update()
    {
        // While riding the entity with entityID 29, vertical speed is forced by height band: 15
        // below y 40, 10 below 60, 7 below 80, and nothing is set at 80 or above. This runs before
        // the pause check below, so it also applies while paused.
        if (player.isRiding && player.ridingEntity.entityID == 29)
        {
            if (player.transform.position.y < 40) { player.velocity.y = 15.0f; }
            else if (player.transform.position.y < 60) { player.velocity.y = 10.0f; }
            else if (player.transform.position.y < 80) { player.velocity.y = 7.0f; }
        }
        // While the map view is active, right-mouse drag or touch drag rotates it. This runs
        // alongside the gameplay input below, not instead of it.
        if (this.mapCon.transform.gameObject.activeSelf)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                // A right-button press only stores the anchor. Each held frame then sends the
                // delta since the last frame and moves the anchor, so going from (100,200) to
                // (130,190) rotates by (30,-10). preTouchPos is also used by camera rotation
                // further down.
                if (Input.GetMouseButtonDown(1))
                {
                    this.preTouchPos = Input.mousePosition;
                }
                else if (Input.GetMouseButton(1))
                {
                    Vector2 mousePos = Input.mousePosition;
                    Vector2 mouseDelta = mousePos - this.preTouchPos;
                    this.preTouchPos = mousePos;
                    this.mapCon.UpdateRotate(mouseDelta);
                }
            }
            else if (Input.touchCount > 0)
            {
                // Per-finger tracking works like this. Began stores the start position and marks
                // the finger as used. Moved or Stationary on an unmarked finger only stores its
                // position, so no large delta is sent for a finger first seen mid-gesture. Ended
                // or Canceled sends one last delta and unmarks the finger. The joystick's finger
                // is skipped, and the break means only the first other finger with an id from 0 to
                // 10 drives rotation each frame.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId <= 10 && touch.fingerId >= 0)
                    {
                        if (this.joyStick.isInActiveState && touch.fingerId == this.joyStick.currentTouchID)
                        {
                        }
                        else
                        {
                            if (touch.phase == TouchPhase.Began)
                            {
                                this.preTouchPosList[(int)touch.fingerId] = touch.position;
                                this.isTouchUseFlags[(int)touch.fingerId] = true;
                            }
                            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            {
                                if (this.isTouchUseFlags[(int)touch.fingerId])
                                {
                                    this.isTouchUseFlags[(int)touch.fingerId] = false;
                                    Vector2 position = touch.position;
                                    this.mapCon.UpdateRotate(position - this.preTouchPosList[(int)touch.fingerId]);
                                    this.preTouchPosList[(int)touch.fingerId] = position;
                                }
                            }
                            else if (!this.isTouchUseFlags[(int)touch.fingerId])
                            {
                                this.preTouchPosList[(int)touch.fingerId] = touch.position;
                                this.isTouchUseFlags[(int)touch.fingerId] = true;
                            }
                            else
                            {
                                Vector2 position = touch.position;
                                this.mapCon.UpdateRotate(position - this.preTouchPosList[(int)touch.fingerId]);
                                this.preTouchPosList[(int)touch.fingerId] = position;
                            }
                            break;
                        }
                    }
                }
            }
        }
        
        // Nothing below runs while the play UI is hidden, time is paused or the world is not
        // loaded, so movement, digging and water lift all stop in those frames.
        if (!MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active || MonoInstance<TimeManager>.instance.IsPause || !MonoInstance<World>.instance.isLoaded)
        {
            return;
        }
        Vector2 touchPos = Vector2.zero;
        // Reset every frame so a frame with no input gives None, which the switch below ignores.
        this.currentTouchType = InputHandler.TouchType.None;
        // Tutorial mock input takes priority over real input. A mock Down is reported once and
        // then turned into Stay, so later frames report Touching at the same position. This path
        // never reports Up.
        if (MonoInstance<World>.instance.isTutorial && MonoInstance<TutorialManager>.instance.mockInput.IsEnabled)
        {
            if (MonoInstance<TutorialManager>.instance.mockInput.TouchType == MockInput.InputType.Down)
            {
                MonoInstance<TutorialManager>.instance.mockInput.TouchType = MockInput.InputType.Stay;
                touchPos = MonoInstance<TutorialManager>.instance.mockInput.TouchPosition;
                this.currentTouchType = InputHandler.TouchType.Down;
            }
            else if (MonoInstance<TutorialManager>.instance.mockInput.TouchType == MockInput.InputType.Stay)
            {
                touchPos = MonoInstance<TutorialManager>.instance.mockInput.TouchPosition;
                this.currentTouchType = InputHandler.TouchType.Touching;
            }
        }
        else if (Application.platform != RuntimePlatform.Android)
        {
            // The left mouse button drives the pointer; the right button rotates the camera
            // further down.
            touchPos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                this.currentTouchType = InputHandler.TouchType.Down;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                this.currentTouchType = InputHandler.TouchType.Up;
            }
            else if (Input.GetMouseButton(0))
            {
                // IsUi is refreshed only on frames where the left button is held, so on the Up
                // frame it still holds the last held frame's result. This handler does not write
                // it on the touch path.
                this.currentTouchType = InputHandler.TouchType.Touching;
                RaycastHit raycastHit;
                Vector3 inPoint = new Vector3(touchPos.x, touchPos.y, 0f);
                GameObject hitUiObject = (!UICamera.Raycast(inPoint, out raycastHit)) ? null : UICamera.lastHit.collider.gameObject;
                if (hitUiObject != null)
                {
                    InputHandler.IsUi = true;
                }
                else
                {
                    InputHandler.IsUi = false;
                }
            }
            if (this.isRotatable)
            {
                if (Input.GetMouseButtonDown(1))
                {
                    this.preTouchPos = Input.mousePosition;
                }
                else if (Input.GetMouseButton(1))
                {
                    Vector2 mousePos = Input.mousePosition;
                    Vector2 mouseDelta = mousePos - this.preTouchPos;
                    this.preTouchPos = mousePos;
                    this.cameraController.UpdateRotate(mouseDelta);
                }
            }
        }
        else
        {
            // The pointer is the first touch that is not the joystick's active finger, so touches
            // held by the joystick never dig or click.
            for (int l = 0; l < Input.touchCount; l++)
            {
                Touch pointerTouch = Input.GetTouch(l);
                if (!this.joyStick.isInActiveState || (int)pointerTouch.fingerId != this.joyStick.currentTouchID)
                {
                    touchPos = pointerTouch.position;
                    this.currentTouchType = this.ConvertTouchType(pointerTouch.phase);
                    break;
                }
            }
            // Same per-finger rotation tracking as the map block above, sharing preTouchPosList
            // and isTouchUseFlags. Here it rotates the camera, and only when isRotatable is set.
            if (Input.touchCount > 0 && this.isRotatable)
            {
                for (int m = 0; m < Input.touchCount; m++)
                {
                    Touch touch = Input.GetTouch(m);
                    if (touch.fingerId <= 10 && touch.fingerId >= 0)
                    {
                        if (this.joyStick.isInActiveState && touch.fingerId == this.joyStick.currentTouchID)
                        {
                        }
                        else
                        {
                            if (touch.phase == TouchPhase.Began)
                            {
                                this.preTouchPosList[(int)touch.fingerId] = touch.position;
                                this.isTouchUseFlags[(int)touch.fingerId] = true;
                            }
                            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                            {
                                if (this.isTouchUseFlags[(int)touch.fingerId])
                                {
                                    this.isTouchUseFlags[(int)touch.fingerId] = false;
                                    Vector2 position = touch.position;
                                    this.cameraController.UpdateRotate(position - this.preTouchPosList[(int)touch.fingerId]);
                                    this.preTouchPosList[(int)touch.fingerId] = position;
                                }
                            }
                            else if (!this.isTouchUseFlags[(int)touch.fingerId])
                            {
                                this.preTouchPosList[(int)touch.fingerId] = touch.position;
                                this.isTouchUseFlags[(int)touch.fingerId] = true;
                            }
                            else
                            {
                                Vector2 position = touch.position;
                                this.cameraController.UpdateRotate(position - this.preTouchPosList[(int)touch.fingerId]);
                                this.preTouchPosList[(int)touch.fingerId] = position;
                            }
                            break;
                        }
                    }
                }
            }
        }
        // Whether a gesture counts is decided only on its Down frame and kept through its Touching
        // and Up frames. A press that starts outside hitInputRect stays ignored even if it slides
        // inside.
        if (this.currentTouchType == InputHandler.TouchType.Down)
        {
            this.hasTouchInRect = this.hitInputRect.Contains(touchPos);
        }
        // A gesture outside the rect, or any gesture while not interactable (unless tutorial mock
        // input is running), cancels digging: it stops the progress, hides the wireframe and stops
        // the dig audio.
        if (!this.hasTouchInRect || (!this.isInteractable && (!MonoInstance<World>.instance.isTutorial || !MonoInstance<TutorialManager>.instance.mockInput.IsEnabled)))
        {
            if (MonoInstance<GameSceneController>.instance.diggingProgress.IsPlaying() || MonoInstance<AABBWireFrame>.instance.gameObject.active)
            {
                if (MonoInstance<GameSceneController>.instance.diggingProgress.IsPlaying())
                {
                    MonoInstance<GameSceneController>.instance.diggingProgress.Stop();
                }
                MonoInstance<AABBWireFrame>.instance.Hide();
                MonoInstance<AudioManager>.instance.StopDigAudio();
            }
        }
        else
        {
            switch (this.currentTouchType)
            {
                // Starts a gesture: records where and when it began and clears the hold and moved
                // marks that the Touching and Up cases use.
                case InputHandler.TouchType.Down:
                    this.touchStartPos = touchPos;
                    this.touchStartTime = Time.time;
                    this.hasTouchStay = false;
                    this.hasTouchMoved = false;
                    break;
                case InputHandler.TouchType.Up:
                    // A release ends the hold if one started; otherwise a press that stayed within
                    // maxDistance of its start is a click. With a woodSword or darkIronPickaxe
                    // held and HandHolder.IsDurability() false, a click opens a purchase prompt
                    // instead. Otherwise the click reaches the hand only when the pointer was not
                    // over UI.
                    if (this.hasTouchStay)
                    {
                        this.handHolder.state.OnInputTouchStayEnd(touchPos);
                    }
                    else if (Vector2.Distance(touchPos, this.touchStartPos) < maxDistance)
                    {
                        //UIPlayingItemButtonEvent.currentIndex就是处于冻结状态的按钮的下标
                        if (HandHolder._instance.IsDurability() || MonoInstance<World>.instance.currentHoldItemId != Item.woodSword.id && MonoInstance<World>.instance.currentHoldItemId !=
                            Item.darkIronPickaxe.id)
                        {
                            if (!InputHandler.IsUi)
                            {
                                this.handHolder.state.OnInputClick(touchPos);
                            }
                        }
                        else
                        {
                            //获取从SOTRE获得的是哪一个item的index（ID）
                            ItemPackageEntry itemPackageEntry = MonoInstance<World>.instance.itemPackage.GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex);
                            //获取每个工具item的价格   （例如获取木剑的价格delta）
                            int originalPrice = itemPackageEntry.Price;
                            int id = itemPackageEntry.id;
                            // Entries with id 4, 1 or 5 only get a toast. woodSword and
                            // darkIronPickaxe entries use AddItemDurability as the purchase
                            // callback, and all other entries use AddItemNumber, each at the
                            // entry's Price.
                            if (itemPackageEntry.id == 4 || itemPackageEntry.id == 1 || itemPackageEntry.id == 5)
                            {
                                HomeKey.showToast("Your base block is used up!");
                            }
                            else if (itemPackageEntry.id == Item.woodSword.id || itemPackageEntry.id == Item.darkIronPickaxe.id)
                            {
                                MonoInstance<GameSceneController>.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_additem"], originalPrice, id, new PurchaseCallBack(MonoInstance<World>.instance.itemPackage.AddItemDurability), JumpType.AddItem);
                            }
                            else
                            {
                                MonoInstance<GameSceneController>.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_additem"], originalPrice, id, new PurchaseCallBack(MonoInstance<World>.instance.itemPackage.AddItemNumber), JumpType.AddItem);
                            }
                        }
                    }
                    // The wireframe is hidden on every release inside the rect, whether or not it
                    // was a click.
                    MonoInstance<AABBWireFrame>.instance.Hide();
                    break;
                case InputHandler.TouchType.Touching:
                    // Held frames are split by time. Within 0.5 s of Down the press is a pre-hold,
                    // and it is marked moved once it is more than 20 units from its start. After
                    // 0.5 s an unmoved press becomes a hold: OnInputTouchStayStart is called once,
                    // then OnInputTouchStay each frame. A moved press stays on
                    // OnInputTouchStayPre. For example, a press made at t = 2.0 and still within
                    // 20 units at t = 2.6 starts its hold on that frame.
                    if (this.isDiggable || (MonoInstance<World>.instance.isTutorial && MonoInstance<TutorialManager>.instance.mockInput.IsEnabled))
                    {
                        if (this.hasTouchStay)
                        {
                            // During a hold, a held woodSword or darkIronPickaxe with IsDurability
                            // false and the pointer off UI opens the purchase prompt on each held
                            // frame instead of continuing the hold.
                            if (HandHolder._instance.IsDurability() || (MonoInstance<World>.instance.currentHoldItemId != Item.woodSword.id
                                && MonoInstance<World>.instance.currentHoldItemId != Item.darkIronPickaxe.id) || InputHandler.IsUi)
                            {
                                this.handHolder.state.OnInputTouchStay(touchPos);
                            }
                            else
                            {
                                int originalPrice = MonoInstance<World>.instance.itemPackage.GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex).Price;
                                MoneyType moneyType = MoneyType.Coin;
                                MonoInstance<GameSceneController>.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_additem"], originalPrice, moneyType, new PurchaseCallBack(MonoInstance<World>.instance.itemPackage.AddItemDurability), JumpType.AddItem);
                            }
                        }
                        else if (Time.time - this.touchStartTime <= 0.5f)
                        {
                            if (Vector2.Distance(touchPos, this.touchStartPos) > 20f)
                            {
                                this.hasTouchMoved = true;
                            }
                            this.handHolder.state.OnInputTouchStayPre(touchPos);
                        }
                        else if (!this.hasTouchMoved)
                        {
                            this.hasTouchStay = true;
                            this.handHolder.state.OnInputTouchStayStart(touchPos);
                        }
                        else
                        {
                            this.handHolder.state.OnInputTouchStayPre(touchPos);
                        }
                    }
                    break;
            }
        }
        // With a joystick, movement follows the stick. When the stick is released, horizontal
        // velocity is zeroed so the player stops at once, and vertical velocity is left to
        // gravity, flight and ladder logic.
        if (this.joyStick != null)
        {
            if (this.joyStick.isInActiveState && this.isMovable)
            {
                BlockType inBlock = this.GetInBlock();
                // Only the sign of the stick's forward axis matters here. Any forward push becomes
                // +moveSpeed and any pull back becomes -moveSpeed, which is used as climbing speed
                // on a ladder.
                float forwardSpeed = this.joyStick.position.y;
                if (forwardSpeed > 0f)
                {
                    forwardSpeed = this.player.moveSpeed;
                }
                else if (forwardSpeed < 0f)
                {
                    forwardSpeed = -this.player.moveSpeed;
                }
                if (inBlock == BlockType.Ladder)
                {
                    // On a ladder the forward input becomes climb speed; forwardSpeed is cleared
                    // afterwards, so it no longer affects the vertical speed already set.
                    this.player.velocity.y = forwardSpeed;
                    if (forwardSpeed < 0f && this.GetDownBlock() == BlockType.Ladder)
                    {
                        forwardSpeed = 0f;
                    }
                    this.player.isInLadder = true;
                }
                else
                {
                    this.player.isInLadder = false;
                }
                // Horizontal motion uses the raw stick vector, not forwardSpeed.
                Vector3 moveInput = Vector3.forward * this.joyStick.position.y;
                moveInput += Vector3.right * this.joyStick.position.x;
                this.player.SetVelocityByInput(moveInput, this.cameraTransform);
            }
            else
            {
                this.player.velocity.x = 0f;
                this.player.velocity.z = 0f;
            }
        }
        else if (this.isMovable)
        {
            // Keyboard path: the Vertical axis is reduced to ±moveSpeed, as with the joystick, and
            // drives ladder climbing.
            BlockType inBlock = this.GetInBlock();
            float forwardSpeed = Input.GetAxis("Vertical");
            if (forwardSpeed > 0f)
            {
                forwardSpeed = this.player.moveSpeed;
            }
            else if (forwardSpeed < 0f)
            {
                forwardSpeed = -this.player.moveSpeed;
            }
            if (inBlock == BlockType.Ladder)
            {
                this.player.velocity.y = forwardSpeed;
                // When descending a ladder with more ladder below, forwardSpeed is cleared so the
                // player only moves down instead of also walking forward. Unlike the joystick
                // path, forwardSpeed feeds the move vector here.
                if (forwardSpeed < 0f && this.GetDownBlock() == BlockType.Ladder)
                {
                    forwardSpeed = 0f;
                }
                this.player.isInLadder = true;
            }
            else
            {
                this.player.isInLadder = false;
            }
            // Forward input is the already scaled ±moveSpeed (or 0), while sideways input is the
            // raw Horizontal axis.
            Vector3 moveInput = Vector3.forward * forwardSpeed;
            moveInput += Vector3.right * Input.GetAxis("Horizontal");
            this.player.SetVelocityByInput(moveInput, this.cameraTransform);
            // Q toggles flight from the keyboard. Starting needs gravity on and the player not
            // riding; stopping works from any state with gravity off.
            if (this.player.isGravity && Input.GetKeyDown(KeyCode.Q) && !this.player.isRiding)
            {
                this.player.isGravity = false;
                this.player.flyState = PlayerFlyState.fly;
            }
            else if (!this.player.isGravity && Input.GetKeyDown(KeyCode.Q))
            {
                this.player.isGravity = true;
                this.player.flyState = PlayerFlyState.nofly;
            }
            // Z and X set vertical speed to 1 or -1 while held and back to 0 on release. With both
            // held, X wins because it is checked last.
            if (this.player.flyState == PlayerFlyState.fly)
            {
                if (Input.GetKey(KeyCode.Z))
                {
                    this.player.velocity.y = 1f;
                }
                if (Input.GetKeyUp(KeyCode.Z))
                {
                    this.player.velocity.y = 0f;
                }
                if (Input.GetKey(KeyCode.X))
                {
                    this.player.velocity.y = -1f;
                }
                if (Input.GetKeyUp(KeyCode.X))
                {
                    this.player.velocity.y = 0f;
                }
            }
        }
        // Sets flying vertical speed from the on-screen buttons: descend alone gives -2, jump
        // alone gives 2, and both or neither give 0. On the keyboard path the 0 is skipped while Z
        // or X is held, which keeps the 1 or -1 set above.
        if (this.player.flyState == PlayerFlyState.fly)
        {
            if (this.isFlyDown && !this.isJumpPressed)
            {
                this.player.velocity.y = -2f;
            }
            else if (!this.isFlyDown && this.isJumpPressed)
            {
                this.player.velocity.y = 2f;
            }
            else if (this.joyStick != null || !(Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.X)))
            {
                this.player.velocity.y = 0f;
            }
        }
        // Water lift is skipped when time is nearly stopped or the frame took almost no time. A
        // long frame is capped at MAX_DELTA_TIME so a hitch cannot add one huge push.
        float deltaTime = Time.deltaTime;
        if (Time.timeScale >= 0.1f && deltaTime >= 0.0001f)
        {
            if (deltaTime > MAX_DELTA_TIME)
            {
                deltaTime = MAX_DELTA_TIME;
            }
            // On water, sinking or resting meets a lift of 0.3·vy²+8, and rising meets a flat 8,
            // applied at twice deltaTime. Holding jump adds 7·deltaTime while vy is under 2. For
            // example, vy = -5 at deltaTime 1/60 gives a lift of 15.5 and adds about 0.52.
            if (this.player.isOnWater)
            {
                float lift = 0.3f * this.player.velocity.y * this.player.velocity.y + 8f;
                if (this.player.velocity.y > 0f)
                {
                    lift = 8f;
                }
                this.player.velocity.y += lift * deltaTime * 2f;
                if (this.isJumpPressed && this.player.velocity.y < 2f)
                {
                    this.player.velocity.y += 3.5f * deltaTime * 2f;
                }
            }
        }
    }

    /// <summary>
    /// About 1/15 s; it caps the time step used for water lift.
    /// </summary>
    private const float MAX_DELTA_TIME = 0.06666667f;
    public Rect hitInputRect;
    public HandHolder handHolder;
    public S_EssePlayer player;
    public Transform cameraTransform;
    public S_CamController cameraController;
    public JoyStick joyStick;
    /// <summary>
    /// Set on each Down frame from hitInputRect and kept until the next Down; it gates all click
    /// and hold handling.
    /// </summary>
    private bool hasTouchInRect;
    /// <summary>
    /// True once a press has been held unmoved past 0.5 s; it makes Up end a hold instead of
    /// clicking.
    /// </summary>
    private bool hasTouchStay;
    /// <summary>
    /// True once the press moved more than 20 units within its first 0.5 s, which keeps it from
    /// becoming a hold.
    /// </summary>
    private bool hasTouchMoved;
    private Vector2 touchStartPos;
    private float touchStartTime;
    private InputHandler.TouchType currentTouchType;
    private bool isJumpPressed;
    private bool isFlyDown;
    /// <summary>
    /// Largest distance, in screen units, between the Down and Up positions that still counts as a
    /// click; Start sets it to 10 for map size level 0.
    /// </summary>
    private int maxDistance = 40;
    /// <summary>
    /// Last right-button mouse position, shared by the map and camera rotation paths.
    /// </summary>
    private Vector2 preTouchPos;
    public bool isInteractable = true;
    public bool isRotatable = true;
    public bool isMovable = true;
    public bool isDiggable = true;
    /// <summary>
    /// Both arrays are indexed by touch fingerId: the last position of each finger, and whether
    /// that finger's start has been recorded. They are shared by map and camera rotation.
    /// </summary>
    private Vector2[] preTouchPosList = new Vector2[10];
    private bool[] isTouchUseFlags = new bool[10];
    /// <summary>
    /// Set from UI raycasts on the mouse path. When true, clicks are not passed to the hand, and
    /// holds continue even with a tool that would otherwise open a purchase prompt.
    /// </summary>
    public static bool IsUi = false;
    public MapCon mapCon;
    public GameObject flybtn;  //飞行按钮
    public GameObject btLock; 
}
