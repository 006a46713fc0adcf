/*
 * Lets the player ride a raft. Entering the trigger shows the shared use button, and ClickReporter
 * mounts the player. While mounted, FixedUpdate moves the raft from input, keeps the player pinned
 * to it, and switches between the move and idle sounds. LeaveRaft sets the player down on a cell
 * found near the raft. A self-restarting coroutine occasionally plays the wake particles while the
 * raft moves.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class CRaftBase : CWorldObjectBase {

    /// <summary>
    /// Offset from the raft at which the use button is placed.
    /// </summary>
    public Vector3 shiftButtonsPos;
    /// <summary>
    /// Assigned as the use button's name.
    /// </summary>
    public string useCommand;
    public bool isOnRaft;

    float h;
    float hR;
    float hA;
    float v;
    float vR;
    float vA;

    Vector3 playerMovement;
    Rigidbody playerRigidBody;

    float rotY;

    public GameObject raftEffectObject;
    public ParticleSystem raftEffectSystem;
    /// <summary>
    /// Seconds between wake-effect checks in RaftEffect.
    /// </summary>
    public float RaftEffectDelay = 2f;

    Vector3 pos;
    Vector3 newPos;

    [FMODUnity.EventRef]
    public string FMODEvent_raft_move_sound;
    FMOD.Studio.EventInstance FMODEventInstance_raft_move_sound;

    [FMODUnity.EventRef]
    public string FMODEvent_raft_idle_sound;
    FMOD.Studio.EventInstance FMODEventInstance_raft_idle_sound;


    public float moveSpeed = 2f;

    /// <summary>
    /// A sound instance is created only when its path is non-empty. Rigidbody comes from this
    /// object, so PlayerMove moves the raft's own body.
    /// </summary>
    public override void AfterAwake () {
        if (FMODEvent_raft_move_sound.Length > 0) {
            FMODEventInstance_raft_move_sound = RuntimeManager.CreateInstance(FMODEvent_raft_move_sound);
        }

        if (FMODEvent_raft_idle_sound.Length > 0) {
            FMODEventInstance_raft_idle_sound = RuntimeManager.CreateInstance(FMODEvent_raft_idle_sound);
        }

        playerRigidBody = GetComponent<Rigidbody>();

        StartCoroutine(RaftEffect (RaftEffectDelay));
    }

    /// <summary>
    /// Reacts only to PlayerWatch colliders while nobody rides, recording this raft as the button's
    /// report target and as nearestRaft.
    /// </summary>
    void OnTriggerEnter (Collider other) {
        if (other.gameObject.tag == "PlayerWatch" && !isOnRaft) {
            CGameManager.manager.useReporterButton.gameObject.transform.position = transform.position + shiftButtonsPos;
            CGameManager.manager.useReporterButton.gameObject.SetActive(true);
            CGameManager.manager.useReporterButton.name = useCommand;
            CGameManager.manager.useReporterButton.reportTo = this.gameObject;
            CGameManager.manager.nearestRaft = this;
        }
    }

    /// <summary>
    /// Hides the button only while this raft is still nearestRaft, so leaving one raft does not
    /// hide a button another raft has claimed.
    /// </summary>
    void OnTriggerExit (Collider other) {
        if (other.gameObject.tag == "PlayerWatch" && (CGameManager.manager.nearestRaft == this)) {
            CGameManager.manager.useReporterButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Locks player actions, moves the player onto the raft, turns off the player's gravity so the
    /// pinning in PlayerMove is not fought, and starts the rafting animation, idle sound and oar.
    /// </summary>
    public void ClickReporter (string name) {
        CGameManager.manager.playerInteraction.raftLock = true;
        CGameManager.manager.playerInteraction.LockActions(true);
        CGameManager.manager.playerObject.transform.position = transform.position;
        CGameManager.manager.useReporterButton.gameObject.SetActive(false);
        isOnRaft = true;

        CGameManager.manager.uiRaftLeaveButton.SetActive(true);
        CGameManager.manager.playerObject.GetComponent<Rigidbody>().useGravity = false;
        CGameManager.manager.playerInteraction.animationController.SetBool("Rafting", true);

        FMODEventInstance_raft_idle_sound.start();
        Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint (this.transform.position, Game.GlobalComponent.TypeOfSound.Raft_idle_sound);
		CGameManager.manager.playerInventory.veslo.SetActive(true);

    }

    /// <summary>
    /// Leaves only when FindColorCellAround reports a valid cell; otherwise nothing changes and the
    /// player stays mounted.
    /// </summary>
    public void LeaveRaft() {
		bool validRaftLeave;
		Vector3 leavePosition = CGameManager.manager.world.FindColorCellAround(transform.position, 0, true, 4, out validRaftLeave);
		if (validRaftLeave) {
			CGameManager.manager.playerInventory.veslo.SetActive(false);
			CGameManager.manager.playerInteraction.animationController.SetBool("Rafting", false);
			CGameManager.manager.uiRaftLeaveButton.SetActive(false);
			isOnRaft = false;

			CGameManager.manager.playerInteraction.raftLock = false;
			CGameManager.manager.playerInteraction.LockActions(false);

			CGameManager.manager.playerObject.transform.position = leavePosition;
            CGameManager.manager.playerObject.GetComponent<Rigidbody>().useGravity = true;

            FMODEventInstance_raft_move_sound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            FMODEventInstance_raft_idle_sound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
		}
    }

    /// <summary>
    /// Raw axis values are read only while someone is on the raft.
    /// </summary>
    void FixedUpdate () {

        if (!isOnRaft) {
            return;
        }

        h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Horizontal");
        v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Vertical");

        hR = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("HorizontalView");
        vR = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("VerticalView");

        // PlayerTurn runs first, so it orients by the movement from the previous physics step.
        PlayerTurn(hR, vR);
        PlayerMove(h, v);
    }

    void PlayerMove (float h, float v) {
        playerMovement.Set(h, 0f, v);
        // Input is turned rotY degrees about Y; at 0, Horizontal maps to world X and Vertical to
        // world Z.
        playerMovement = Quaternion.Euler(0, rotY, 0) * playerMovement;
        // Normalizing stops diagonal input from moving faster. With moveSpeed 2 and a 0.02 s fixed
        // step, the raft moves 0.04 units per step; zero input gives no movement.
        playerMovement = playerMovement.normalized * moveSpeed * Time.deltaTime;

        playerRigidBody.MovePosition(transform.position + playerMovement);

        // The player is pinned 0.9 units above the raft each step.
        CGameManager.manager.playerObject.transform.position = transform.position + (Vector3.up * 0.9f);

        // While there is input, the move sound starts if it is not already playing, starting or
        // sustaining, and the idle sound stops. Without input, the wake particles and move sound
        // stop and the idle sound starts if it is not already running.
        if (FMODEventInstance_raft_move_sound.isValid()) {
            FMOD.Studio.PLAYBACK_STATE psMoving;
            FMODEventInstance_raft_move_sound.getPlaybackState(out psMoving);

            FMOD.Studio.PLAYBACK_STATE psIdle;
            FMODEventInstance_raft_idle_sound.getPlaybackState(out psIdle);

            if (h != 0 || v != 0) {
                if (psMoving != FMOD.Studio.PLAYBACK_STATE.PLAYING && psMoving != FMOD.Studio.PLAYBACK_STATE.STARTING && psMoving != FMOD.Studio.PLAYBACK_STATE.SUSTAINING) {
                    FMODEventInstance_raft_move_sound.start();
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, Game.GlobalComponent.TypeOfSound.Raft_idle_sound);
                    FMODEventInstance_raft_idle_sound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                }
            } else {
                raftEffectSystem.Stop();
                FMODEventInstance_raft_move_sound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                if (psIdle != FMOD.Studio.PLAYBACK_STATE.PLAYING && psIdle != FMOD.Studio.PLAYBACK_STATE.STARTING && psIdle != FMOD.Studio.PLAYBACK_STATE.SUSTAINING) {
                    FMODEventInstance_raft_idle_sound.start();
                    Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, Game.GlobalComponent.TypeOfSound.Raft_idle_sound);
                }
            }
        }
	}

    /// <summary>
    /// Orientation comes from playerMovement, not from the view axes passed in: the model faces
    /// along the movement and the wake effect faces opposite.
    /// </summary>
    void PlayerTurn (float h, float v) {
        if (playerMovement.normalized.magnitude > 0) {
            CGameManager.manager.playerInteraction.graphicModel.transform.rotation = Quaternion.LookRotation(playerMovement.normalized);
            raftEffectObject.transform.rotation = Quaternion.LookRotation(-playerMovement.normalized);
        }
	}

    /// <summary>
    /// Every timer seconds, while moving, the wake plays on a 50% chance (Random.Range(0, 2)
    /// returns 0 or 1), and the coroutine then starts itself again.
    /// </summary>
    IEnumerator RaftEffect (float timer)
    {
        yield return new WaitForSeconds(timer);
        if (playerMovement.normalized.magnitude > 0 && UnityEngine.Random.Range(0, 2) == 0)
        {
            raftEffectSystem.Play();
        }
        StartCoroutine(RaftEffect(timer));
    }
}
