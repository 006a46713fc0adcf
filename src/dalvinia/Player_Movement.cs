/*
 * Moves the player body from the movement axes in fixed steps, turned into a view rotated 45
 * degrees about the vertical axis. FixedUpdate picks the speed from the shared movement type,
 * reads input, moves the rigidbody, turns the model toward the move direction and raises start and
 * end events. PlayerTurn reuses the vector computed by PlayerMove, so the two must run in that
 * order. Lock methods let other components stop movement or rotation, and Update can lock movement
 * for a second after a mouse click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Events;

namespace dalvinia
{
    public class Player_Movement : MonoBehaviour
    {
        public CWorldObjectBase worldObject;
        public GameObject modelObject;

        [Space(10)]
        [Header("[Events]")]
        public UnityEvent eventMoveStart;
        public UnityEvent eventMoveEnd;

        [Space(10)]
        public float croachSpeed = 2;
        public float walkSpeed = 4;
        public float runSpeed = 8;

        private float moveSpeed;

        /// <summary>
        /// Fixed yaw applied to input and to the root transform, so pressing up moves along a
        /// diagonal of the world grid.
        /// </summary>
        private float rotY = 45;

        private bool isClickRaycastLocked = false;
        private bool isMovementLocked = false;
        private bool isRotationLocked = false;

        private float moveSpeedCurrent;

        /// <summary>
        /// Written by PlayerMove and read by PlayerTurn in the same FixedUpdate step.
        /// </summary>
        private Vector3 playerMovement;
        public Rigidbody playerRigidBody;

        public bool isMovementStarted = false;

        private float h, hR, hA, v, vR, vA;
        private Vector2 moveSpeedVec;

        void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                h = CrossPlatformInputManager.GetAxisRaw("Horizontal");
                v = CrossPlatformInputManager.GetAxisRaw("Vertical");
                hR = CrossPlatformInputManager.GetAxisRaw("HorizontalView");
                vR = CrossPlatformInputManager.GetAxisRaw("VerticalView");
                hA = CrossPlatformInputManager.GetAxisRaw("HorizontalA");
                vA = CrossPlatformInputManager.GetAxisRaw("VerticalA");

                // The click lock applies only when no movement, view or attack axis is active, so
                // releasing an on-screen stick does not count as a click.
                if (h == 0 && v == 0 && hR == 0 && vR == 0 && hA == 0 && vA == 0 && RaycastMouseClick())
                {
                    StartCoroutine(LockMovement(1));
                    return;
                }
            }
        }

        void FixedUpdate()
        {
            // Falling below y = -2 snaps the body back to y = 0 at the same x and z.
            if (transform.position.y < -2)
            {
                Vector3 pos1 = transform.position;
                pos1.y = 0;
                transform.position = pos1;
            }

            // Other movement types leave moveSpeed at its previous value, which starts at 0.
            if (worldObject.parameters.movementType == EPlayer_MovementType.croach)
            {
                moveSpeed = croachSpeed;
            }
            else if(worldObject.parameters.movementType == EPlayer_MovementType.run)
            {
                moveSpeed = runSpeed;
            }
            else if(worldObject.parameters.movementType == EPlayer_MovementType.walk)
            {
                moveSpeed = walkSpeed;
            }

            h = CrossPlatformInputManager.GetAxisRaw("Horizontal");
            v = CrossPlatformInputManager.GetAxisRaw("Vertical");
            hR = CrossPlatformInputManager.GetAxisRaw("HorizontalView");
            vR = CrossPlatformInputManager.GetAxisRaw("VerticalView");

            // Locking zeroes input but still calls PlayerMove, so the move speed and move events
            // drop to zero and end.
            if (isMovementLocked)
            {
                h = 0;
                v = 0;
            }

            PlayerMove(h, v);
            // With rotation locked, the model keeps its last facing while the body still moves.
            if (!isRotationLocked)
            {
                PlayerTurn(h, v);
            }


            // Speed is either 0 or the full moveSpeed, so the 0.1 threshold just means moving or
            // not moving; a moveSpeed of 0.1 or less would never raise the start event.
            if (!isMovementStarted && moveSpeedCurrent > 0.1f)
            {
                isMovementStarted = true;
                eventMoveStart.Invoke();
            }
            else if (isMovementStarted && moveSpeedCurrent <= 0.1f)
            {
                isMovementStarted = false;
                eventMoveEnd.Invoke();
            }
        }

        /// <summary>
        /// Cycles crouch, then walk, then run, then back to crouch; any other type is left
        /// unchanged.
        /// </summary>
        public void CycleMoveSpeed()
        {
            if (worldObject.parameters.movementType == EPlayer_MovementType.croach)
            {
                worldObject.parameters.movementType = EPlayer_MovementType.walk;
            }
            else if (worldObject.parameters.movementType == EPlayer_MovementType.walk)
            {
                worldObject.parameters.movementType = EPlayer_MovementType.run;
            }
            else if (worldObject.parameters.movementType == EPlayer_MovementType.run)
            {
                worldObject.parameters.movementType = EPlayer_MovementType.croach;
            }
        }

        void PlayerMove(float h, float v)
        {
            playerMovement.Set(h, 0f, v);
            // Rotates the raw input by rotY; for example h = 1, v = 0 becomes a direction 45
            // degrees off the x axis.
            playerMovement = Quaternion.Euler(0, rotY, 0) * playerMovement;
            // Normalizing makes diagonal and partial stick input as fast as full input: walking at
            // 4 with a 0.02 s step moves 0.08 units.
            playerMovement = playerMovement.normalized * moveSpeed * Time.deltaTime;

            if (playerMovement.magnitude > 0)
            {
                moveSpeedCurrent = moveSpeed;
            }
            else
            {
                moveSpeedCurrent = 0;
            }

            if (worldObject)
            {
                // Publishes the current speed on the shared parameters for other components to
                // read.
                worldObject.parameters.floatVarible02 = moveSpeedCurrent;
            }

            // MovePosition moves the rigidbody through physics, so collisions still apply.
            playerRigidBody.MovePosition(transform.position + playerMovement);
        }

        void PlayerTurn(float h, float v)
        {
            Quaternion q2 = Quaternion.Euler(0, rotY, 0);
            if (playerMovement.normalized.magnitude > 0)
            {
                // The model faces the move direction while the root is held at the fixed yaw; with
                // zero input, neither is changed.
                modelObject.transform.rotation = Quaternion.LookRotation(playerMovement.normalized);
                transform.rotation = q2;
            }
        }

        bool RaycastMouseClick()
        {
            return false;
        }

        /// <summary>
        /// Shares isMovementLocked with the public lock methods; after the wait it clears the flag
        /// even if LockMovement was called in the meantime.
        /// </summary>
        IEnumerator LockMovement(float time)
        {
            isMovementLocked = true;
            yield return new WaitForSeconds(time);
            isMovementLocked = false;
        }

        public void LockRotation()
        {
            isRotationLocked = true;
        }

        public void UnlockRotation()
        {
            isRotationLocked = false;
        }

        public void LockMovement()
        {
            isMovementLocked = true;
        }

        public void UnlockMovement()
        {
            isMovementLocked = false;
        }

        public void LockClickRaycast()
        {
            isClickRaycastLocked = true;
        }

        public void UnlockClickRaycast()
        {
            isClickRaycastLocked = false;
        }
    }
}
