/*
 * Drives a rigidbody player from cross-platform input: FixedUpdate picks a speed from the movement
 * mode, turns the body by the view axis, moves it and feeds the animator, while Update handles the
 * pickup and attack buttons. Pickups run a coroutine that flies the item toward the player before
 * adding it to the inventory and notifying the quest database. Attacks pick a target in a sphere,
 * choose an animation, and start a delayed coroutine that applies damage and clears attackLock, so
 * a new attack cannot begin until that coroutine ends. noiseLevel combines movement speed with a
 * temporary attack noise that a separate timer resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using DigitalRuby.Tween;
using Game.GlobalComponent;
using UnityEngine.EventSystems;



public class CPlayerMovement : MonoBehaviour
{

    /// <summary>
    /// Per-mode speeds in units per second; FixedUpdate copies one of them into moveSpeed according
    /// to movementType.
    /// </summary>
    public float croachSpeed = 2f;
	public float walkSpeed = 4f;
	public float runSpeed = 8f;

	public float jumpHeight = 5f;
    private float moveSpeed = 2f;
	/// <summary>
	/// Degrees of yaw per second at full view-axis input, e.g. 100 times axis 1 over a 0.02 s
	/// physics step turns 2 degrees.
	/// </summary>
	public float mouseSensitivity = 100f;

	/// <summary>
	/// When set, Update applies mouseLock to the cursor every frame; when clear the cursor state is
	/// left alone.
	/// </summary>
	public bool mouseControls;
	private bool mouseLock = true;

	[HideInInspector]
	public float moveSpeedCurrent;

	/// <summary>
	/// Recomputed every physics step as attackNoiseLevel plus moveSpeedCurrent, e.g. 10 while
	/// swinging plus 4 while walking gives 14; the 1 set in Awake lasts only until the first
	/// FixedUpdate.
	/// </summary>
	public float noiseLevel;
	/// <summary>
	/// Extra noise from the last attack: 10 for a swing at a buildable or at nothing, 15 on a
	/// gatherable, 100 on a creature; DelayedNoise sets it back to 0 two seconds later.
	/// </summary>
	private float attackNoiseLevel;

	public CPlayerMovementType movementType;
	public Text uiCroachText;


	private Vector3 playerMovement;
	private Rigidbody playerRigidBody;
	/// <summary>
	/// Only colliders on the Navigation layer count as ground.
	/// </summary>
	private int floorMask;
	private bool isGrounded;
	private float rotY;
	/// <summary>
	/// Half the collider's height, so the ground ray from the centre reaches just past the feet.
	/// </summary>
	private float distToGround;

	/// <summary>
	/// While true, Update ignores pickup and attack input and FixedUpdate skips movement, though
	/// turning and animation still run.
	/// </summary>
	private bool actionsLock;
	private bool needStopAttack;
    public float attackLength;

    private CQuestDataBase questDataBase;
    /// <summary>
    /// Set when an attack starts and cleared by the delayed hit or miss coroutine about 0.6 s
    /// later; PlayerAttack returns early while it is set.
    /// </summary>
    public bool attackLock;

    /// <summary>
    /// Radius of the pickup overlap test; gatherRadius is further scaled by the held item's attack
    /// distance multiplier, e.g. 3 times 1.5 gives 4.5.
    /// </summary>
    public float itemPickRadius = 3;
    public float gatherRadius = 3;

	public Animator animController;
	public GameObject graphicModel;

    private CPlayerInventory c_inventory;
    private CPlayerStats c_stats;

    public AudioSource soundJump;

    /// <summary>
    /// Target of the pickup flight, recomputed every frame as the player's position raised by 6.
    /// </summary>
    private Vector3 collectItemsPoint;
    private Vector2 moveSpeedVec;

    /// <summary>
    /// Statements run in order, so an exception from one of them leaves every later field
    /// unassigned while the catch lets Awake finish.
    /// </summary>
    void Awake()
	{
        try
        {
			rotY = transform.localRotation.eulerAngles.y;
			distToGround = GetComponent<Collider>().bounds.extents.y;
			floorMask = LayerMask.GetMask("Navigation");
			playerRigidBody = GetComponent<Rigidbody>();
			c_inventory = GetComponent<CPlayerInventory>();
			c_stats = GetComponent<CPlayerStats>();
			questDataBase = GameObject.Find("QUEST_BASE").GetComponent<CQuestDataBase>();
            noiseLevel = 1;
		}catch(System.Exception e)
        {

        }
	}

	public void LockActions(bool b)
	{
		actionsLock = b;
	}

	public void LockMouse(bool b)
	{
		mouseLock = b;
	}

	/// <summary>
	/// Button polling lives here rather than in FixedUpdate because button-down and button-up are
	/// reported for a single rendered frame and could fall between physics steps.
	/// </summary>
	void Update()
	{
		if (mouseControls)
		{
			if (mouseLock)
			{
				Cursor.lockState = CursorLockMode.Locked;
			}
			else
			{
				Cursor.lockState = CursorLockMode.None;
			}
		}

		if (!actionsLock)
		{ 
			if (Input.GetButtonDown("PickItems"))
			{
				PlayerCollectItems();
            }

			// The attack fires on release of Fire1, not on press.
			if (CrossPlatformInputManager.GetButtonUp("Fire1"))
			{
				PlayerAttack();
			}
        }
	}

	void FixedUpdate()
	{
		if(movementType == CPlayerMovementType.croach)
        {
            moveSpeed = croachSpeed;
        }else if(movementType == CPlayerMovementType.run)
        {
            moveSpeed = runSpeed;
        }else if(movementType == CPlayerMovementType.walk)
        {
            moveSpeed = walkSpeed;
        }

        // Movement and view axes are read every physics step; the view axis turns the body even
        // while actions are locked.
        float h = CrossPlatformInputManager.GetAxisRaw("Horizontal");
		float v = CrossPlatformInputManager.GetAxisRaw("Vertical");

        float hView = CrossPlatformInputManager.GetAxisRaw("HorizontalView");
        float vView = CrossPlatformInputManager.GetAxisRaw("VerticalView");
        PlayerTurn(hView, vView);

        // Grounded state is refreshed before Animating reads it for the jump flags.
        isGrounded = IsGroundedCheck();
		// Movement is skipped while actions are locked or while the base layer plays MeleeAttack,
		// so the player stands still during a swing and playerMovement keeps its previous value.
		if (!actionsLock)
			if (!animController.GetCurrentAnimatorStateInfo(0).IsName("MeleeAttack"))
				PlayerMove(h, v);

		Animating(h, v);
		noiseLevel = attackNoiseLevel + moveSpeedCurrent;
	}

	/// <summary>
	/// Rotates the input about the vertical axis by rotY, then normalizes so diagonals are not
	/// faster: input (1,1) at walkSpeed 4 over a 0.02 s step moves 0.08 units, the same as (1,0).
	/// Zero input normalizes to zero and leaves the position unchanged.
	/// </summary>
	void PlayerMove(float h, float v)
	{
		playerMovement.Set(h, 0f, v);
		playerMovement = Quaternion.Euler(0, rotY, 0) * playerMovement;
		playerMovement = playerMovement.normalized * moveSpeed * Time.deltaTime;
		playerRigidBody.MovePosition(transform.position + playerMovement);
	}

	/// <summary>
	/// Mouse-driven variant: only the horizontal mouse axis changes yaw, and the body yaw is rotY
	/// with no offset.
	/// </summary>
	void PlayerTurn()
	{
		float h = Input.GetAxis("Mouse X");
		float v = -Input.GetAxis("Mouse Y");

		rotY += h * mouseSensitivity * Time.deltaTime;

		Quaternion rot = Quaternion.Euler(0f, rotY, 0f);

        if (playerMovement.normalized.magnitude > 0)
        {
			graphicModel.transform.rotation = Quaternion.LookRotation(playerMovement.normalized);
		}

		transform.rotation = rot;
	}

    /// <summary>
    /// Accumulates yaw in rotY and sets the body yaw to rotY minus 45 degrees; the graphic model
    /// faces the last movement vector only when it is non-zero, so the model keeps its heading when
    /// the player stops. The vertical view axis is not used.
    /// </summary>
    void PlayerTurn(float h, float v)
    {
		rotY += h * mouseSensitivity * Time.deltaTime;

		Quaternion rot = Quaternion.Euler(0f, rotY-45, 0f);

		if (playerMovement.normalized.magnitude > 0)
		{
			graphicModel.transform.rotation = Quaternion.LookRotation(playerMovement.normalized);
		}

		transform.rotation = rot;
	}

	/// <summary>
	/// The speed fed to the animator is either 0 or the full moveSpeed, since any non-zero input
	/// normalizes to length 1: running gives 8, crouching 2.
	/// </summary>
	void Animating(float h, float v)
	{
		moveSpeedVec.x = h;
		moveSpeedVec.y = v;
		moveSpeedCurrent = moveSpeedVec.normalized.magnitude * moveSpeed;
		float _speed_temp=moveSpeedVec.normalized.magnitude * moveSpeed;
		Debug.Log("_speed_temp=================" + _speed_temp);
		animController.SetFloat("MoveSpeed", _speed_temp);
		// On the ground the jump flag is cleared and IsMoving follows the input.
		if (isGrounded)
		{
			animController.SetBool("IsJumping", false);
			if (h != 0f || v != 0f)
			{
				animController.SetBool("IsMoving", true);
			}
			else
			{
				animController.SetBool("IsMoving", false);
			}
		}
		else
		{
			// In the air the flags change only once vertical speed exceeds 0.2, so small bumps do
			// not start the jump animation; otherwise the previous flags stay.
			if (Mathf.Abs(playerRigidBody.velocity.y) > 0.2f)
			{
				animController.SetBool("IsMoving", true);
				animController.SetBool("IsJumping", true);
			}
		}
	}

	//Change from player input
	public void CycleMoveSpeed()
    {
		// Steps croach to walk to run and back to croach, writing the new mode's name to the
		// label; the speed itself changes on the next FixedUpdate.
		if(movementType == CPlayerMovementType.croach)
        {
			uiCroachText.text = "walk";
			movementType = CPlayerMovementType.walk;
		}else if(movementType == CPlayerMovementType.walk)
        {
			uiCroachText.text = "run";
			movementType = CPlayerMovementType.run;
		}
		else if (movementType == CPlayerMovementType.run)
		{
			uiCroachText.text = "croach";
			movementType = CPlayerMovementType.croach;
		}
	}

	/// <summary>
	/// Adds an upward impulse of jumpHeight only on the frame Jump goes down while grounded, and
	/// plays the jump sound.
	/// </summary>
	void PlayerJump()
	{
		if (Input.GetButtonDown("Jump") && isGrounded)
		{
			playerRigidBody.AddForce(Vector3.up * jumpHeight, ForceMode.Impulse);
            soundJump.Play();
		}
	}

	private bool IsGroundedCheck()
	{
		// The ray is 0.6 longer than the half-height, so the player still counts as grounded
		// slightly above the floor, e.g. with half-height 1 any Navigation collider within 1.6
		// below the centre.
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.6f, floorMask);
	}

    /// <summary>
    /// Every tagged item with a CPickableItem inside the radius is collected at once, each by its
    /// own coroutine.
    /// </summary>
    public void PlayerCollectItems()
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, itemPickRadius);
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.gameObject.tag == "PickableItem")
            {
                CPickableItem item = hitCollider.gameObject.GetComponent<CPickableItem>();
                    
                if (item != null)
                {
                    if (!item.collected)
                    {
                        // Marking it collected before starting the coroutine keeps a second press
                        // during the one-second flight from collecting the same item again.
                        item.collected = true;
                        StartCoroutine(CollectItem(item, item.transform.position, 1));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as one pass of PlayerCollectItems for a given item, without the radius or tag check.
    /// </summary>
    public void PlayerCollectItem(CPickableItem pickableItem)
    {
        if (pickableItem != null)
        {
            if (!pickableItem.collected)
            {
                pickableItem.collected = true;
                StartCoroutine(CollectItem(pickableItem, pickableItem.transform.position, 1));
            }
        }
    }

    // Play pick animation
    public IEnumerator CollectItem(CPickableItem item, Vector3 startpos, float time)
    {
        // Flies the item over time seconds toward a point that follows the player, then adds it to
        // the inventory, calls its Collected with the player and asks the quest database to
        // recheck. A disabled item is left as it is, though the caller has already flagged it
        // collected.
        if (!item.isDisabled)
        {
            animController.SetTrigger("PickItem");
            float elapsedTime = 0.0f;

            ItemShowcaseRotation isr = item.GetComponent<ItemShowcaseRotation>();
            if(isr != null)
            {
                // Turning off the showcase spin keeps it from fighting the scripted movement.
                isr.enabled = false;
            }

            Vector3 scaleTo = new Vector3(0,0,0);

            while (elapsedTime < time)
            {
                collectItemsPoint = transform.position;
                collectItemsPoint.y = collectItemsPoint.y + 6;
                item.transform.position = Vector3.Lerp(startpos, collectItemsPoint, (elapsedTime / time));
                // The scale lerps from its already shrunk value, so each frame multiplies it by
                // one minus the elapsed fraction, e.g. by 0.5 at half time, and shrinking speeds
                // up.
                item.transform.localScale = Vector3.Lerp(item.transform.localScale, scaleTo, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                // Each loop pass covers one frame, and elapsedTime advances by that frame's
                // deltaTime.
                yield return new WaitForEndOfFrame();
            }

            BIItem itemFromObject;
            itemFromObject = item.GetItem();

            c_inventory.Additem(itemFromObject);
            item.Collected(this.gameObject);
            questDataBase.PlayerInventoryUpdated();

        }
        else
        {
            yield return null;
        }
    }




    /// <summary>
    /// Starts an attack only when the base animator layer is in a state tagged idle and attackLock
    /// is clear; the lock then stays set until the chosen delayed coroutine clears it after 0.6 s.
    /// </summary>
    public void PlayerAttack()
    {
        
        if (!animController.GetCurrentAnimatorStateInfo(0).IsTag("idle")) return;
        if (attackLock) 
            return;

        

        attackLock = true;
        // The held item supplies the reach multiplier, the animation type and the backstab
        // settings.
        BIItem itemFromHands = c_inventory.GetItemFromHands();

        // gatherObj equal to this object means no target yet; the same test marks a miss at the
        // end.
        GameObject gatherObj = gameObject;
        CGatherableObject currentGatherObj=null;
        CAIBase currentAiObj=null;

        Collider[] hitColliders = Physics.OverlapSphere(transform.position, gatherRadius*itemFromHands.attackDistanceMultiplyer);
        foreach (var hitCollider in hitColliders)
        {
            // Pets never count as creature targets. A barricade is read through its
            // CWorldObjectBase component, any other buildable through CBuildableItem.
            CAIBase aiObj = hitCollider.GetComponent<CAIPet>() == null ? hitCollider.GetComponent<CAIBase>() : null;
            CGatherableObject gatherObject = hitCollider.GetComponent<CGatherableObject>();
            CWorldObjectBase buildableObject = hitCollider.GetComponent<CBarricadeObject>() ? hitCollider.GetComponent<CWorldObjectBase>() : hitCollider.GetComponent<CBuildableItem>();

            // Once a target is held, a collider is dropped unless its centre is strictly closer
            // than that target, except that a creature hit is always taken while no creature is
            // held yet, so creatures outrank closer rocks or walls.
            if (currentAiObj != null || aiObj == null)
                if (gatherObj != gameObject)
                    if (!(Vector3.Distance(hitCollider.bounds.center, transform.position) < Vector3.Distance(gatherObj.transform.position, transform.position)))
                        continue;


            // On one collider a living creature wins over a gatherable, which wins over a
            // buildable; objects with health 0 or less are never targets.
            if (aiObj!=null && aiObj.parameters.health>0)
            {
                currentAiObj = aiObj;
                gatherObj = hitCollider.gameObject;
            }else if (gatherObject != null && gatherObject.parameters.health>0)
            {
                currentGatherObj = gatherObject;
                gatherObj = hitCollider.gameObject;
            }else if(buildableObject!=null && buildableObject.parameters.health > 0)
            {
                gatherObj = hitCollider.gameObject;
            }
        }

        // Item animation types map to AttackType 1, 2 or 3; any other type sets no trigger.
        if(itemFromHands.itemAttackAnimation == EBIItemAttackAnimationType.None)
        {
            animController.SetTrigger("Attack");
            animController.SetInteger("AttackType",1);
        }else if (itemFromHands.itemAttackAnimation == EBIItemAttackAnimationType.LowRightHandSwing)
        {
            animController.SetTrigger("Attack");
            animController.SetInteger("AttackType", 2);
        }
        else if (itemFromHands.itemAttackAnimation == EBIItemAttackAnimationType.RightHandPuncture)
        {
            animController.SetTrigger("Attack");
            animController.SetInteger("AttackType", 3);
        }

        attackNoiseLevel = 10;

       

        
        // Creature hits use fight damage and noise 100 and turn the model to face the target on
        // the horizontal plane; an unalarmed creature gets AttackType 4.
        if (gatherObj != gameObject)
        {
            // A backstab-capable item multiplies damage only when the creature is not alarmed:
            // damageFight 20 with multiplier 3 deals 60, but an alarmed target takes 20.
            if (itemFromHands.backstabAllowed && currentAiObj!=null)
            {
                if (!currentAiObj.isAlarmed)
                {
                    animController.SetInteger("AttackType", 4);
                }
                Vector3 monsterCenter = currentAiObj.GetComponent<Collider>().bounds.center;
                monsterCenter.y = graphicModel.transform.position.y;
                graphicModel.transform.LookAt(monsterCenter);
                attackNoiseLevel = 100;
                StartCoroutine(DelayedAttack(0.6f, currentAiObj.gameObject,true, !currentAiObj.isAlarmed, itemFromHands.backstabMultiplyer));
            }
            else if (currentAiObj != null)
            {
                if (!currentAiObj.isAlarmed)
                {
                    animController.SetInteger("AttackType", 4);
                }
                Vector3 monsterCenter = currentAiObj.GetComponent<Collider>().bounds.center;
                monsterCenter.y = graphicModel.transform.position.y;
                graphicModel.transform.LookAt(monsterCenter);
                attackNoiseLevel = 100;
                StartCoroutine(DelayedAttack(0.6f, currentAiObj.gameObject, true, false, 1));
            }
            else if (currentGatherObj != null && currentGatherObj.gameObject == gatherObj)
            {
                // A gatherable is hit only if it is still the final target; it takes gathering
                // damage and sets noise 15.
                Vector3 gatherObjCenter = currentGatherObj.GetComponent<Collider>().bounds.center;
                gatherObjCenter.y = graphicModel.transform.position.y;
                graphicModel.transform.LookAt(gatherObjCenter);
                attackNoiseLevel = 15;
                StartCoroutine(DelayedAttack(0.6f, gatherObj, false));
            }
            else
            {
                // Remaining targets are buildables, hit with fight damage, the default of
                // DelayedAttack, leaving noise at 10.
                Vector3 g = gatherObj.GetComponent<Collider>().bounds.center;
                g.y = graphicModel.transform.position.y;
                graphicModel.transform.LookAt(g);
                StartCoroutine(DelayedAttack(0.6f, gatherObj));
            }
        }

        // Noise is cleared two seconds after every attack, hit or miss.
        StartCoroutine(DelayedNoise(2f));

        //if miss attack
        if (gatherObj == null || gatherObj == gameObject)
        {
            // With no target, this coroutine only clears attackLock after the same 0.6 s a hit
            // would take.
            StartCoroutine(DelayedAirAttack(0.6f));
        }
    }


    /// <summary>
    /// Waits, then applies the held item's gathering damage, or 1 with empty hands, wears the item
    /// by 10 durability and refreshes the quickbar before damaging the object.
    /// </summary>
    private IEnumerator DelayedGathering(float timeDelay, CGatherableObject gObj)
    {
        yield return new WaitForSeconds(timeDelay);
        float dmg = 1f;
        BIItem currentItem = c_inventory.GetItemFromHands();

        if(currentItem != null)
        {
            dmg = currentItem.damageGathering;
        }

        if (currentItem != null)
        {
            currentItem.durabilityCurrent -= 10;
            c_inventory.inventoryQuickbar.UpdateUI();
            c_inventory.SelectionChanged(c_inventory.inventoryQuickbar.uiContainer);
        }

        gObj.TakeDamage(new CDamage(dmg));
	}

	/// <summary>
	/// Same pattern with fight damage against a zombie, then releases attackLock.
	/// </summary>
	private IEnumerator DelayedAttack(float timeDelay, CAIZombie aiObj)
	{
        yield return new WaitForSeconds(timeDelay);
        float dmg = 1f;
        BIItem currentItem = c_inventory.GetItemFromHands();

        if (currentItem != null)
        {
            dmg = currentItem.damageFight;
        }

        if (currentItem != null)
        {
            currentItem.durabilityCurrent -= 10;
            c_inventory.inventoryQuickbar.UpdateUI();
            c_inventory.SelectionChanged(c_inventory.inventoryQuickbar.uiContainer);
        }

        aiObj.TakeDamage(new CDamage(dmg));
        attackLock = false;
	}

    /// <summary>
    /// Buildable variant halves the fight damage: damageFight 20 deals 10.
    /// </summary>
    private IEnumerator DelayedAttack(float timeDelay, CBuildableItem buildableObj)
    {
        yield return new WaitForSeconds(timeDelay);
        float dmg = 1f;
        BIItem currentItem = c_inventory.GetItemFromHands();

        if (currentItem != null)
        {
            dmg = currentItem.damageFight;
        }

        if (currentItem != null)
        {
            currentItem.durabilityCurrent -= 10;
            c_inventory.inventoryQuickbar.UpdateUI();
            c_inventory.SelectionChanged(c_inventory.inventoryQuickbar.uiContainer);
        }

        buildableObj.TakeDamage(new CDamage(dmg/2));
        attackLock = false;
    }

    /// <summary>
    /// Reads the item held when the delay ends, not at the swing, so switching items mid-swing
    /// changes the damage. Damage starts at 1, takes fight or gathering damage from the item, is
    /// multiplied only for backstabs, and a result of 0 is raised to 1; the item then loses 10
    /// durability and the quickbar refreshes.
    /// </summary>
    private IEnumerator DelayedAttack(float timeDelay, GameObject obj, bool fight=true, bool backstab=false, float multiplier=1)
    {
        yield return new WaitForSeconds(timeDelay);
        float dmg = 1f;
        BIItem currentItem = c_inventory.GetItemFromHands();

        if (currentItem != null)
        {
            if(fight)
                dmg = currentItem.damageFight;
            else
                dmg = currentItem.damageGathering;
        }

        if(backstab)
            dmg *= multiplier;

        if (currentItem != null)
        {
            currentItem.durabilityCurrent -= 10;
            c_inventory.inventoryQuickbar.UpdateUI();
            c_inventory.SelectionChanged(c_inventory.inventoryQuickbar.uiContainer);
        }
        if (dmg == 0)
            dmg = 1;
        // SendMessage reaches every component on the target with a TakeDamage method, so
        // creatures, gatherables and buildables need no shared type; this object is passed as
        // sender.
        obj.SendMessage("TakeDamage", new CDamage(dmg, gameObject));
        attackLock = false;
    }

    private IEnumerator DelayedAirAttack(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        attackLock = false;
    }


	/// <summary>
	/// Resets only the attack part of the noise; FixedUpdate picks up the change on its next step.
	/// </summary>
	private IEnumerator DelayedNoise(float timeDelay)
	{
		yield return new WaitForSeconds(timeDelay);
        attackNoiseLevel = 0;
	}
}
