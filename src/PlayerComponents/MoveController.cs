/*
 * First-person movement and view for the Actor. Each frame, unless the actor is dead, it reads the
 * Move and Look actions and rotates the object by accumulated pitch and yaw. It then moves the
 * CharacterController at a speed picked by direction, plus its own gravity. The cursor is locked
 * at start, and GameLogic unlocks it on death.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Game.PlayerComponents
{
    public class MoveController : MonoBehaviour
    {
        [SerializeField] private Actor actor;
        [SerializeField] private CharacterController controller;
        [SerializeField] private float turnSpeed = 5.0f;
        [SerializeField] private float moveSpeed = 1.0f;
        [SerializeField] private float strafeSpeed = 1.0f;
        [SerializeField] private float velocity = 1.0f;
        [SerializeField] private float nodRange = 30.0f;
        [SerializeField] private float nodSpeed = 5.0f;
        [SerializeField] private float backwardPenalty = 0.8f; // percentage: 0.8 = 80% speed

        private float pitch; // vertical rotation
        private float yaw; // horizontal rotation
        private float gravityValue = -9.81f;
        private Vector3 playerVelocity;
        private bool groundedPlayer;

        private void Start() => LockCursor();

        private void LockCursor()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        private void Update()
        {
            // A dead actor stops moving, turning and falling.
            if (actor.IsDead)
            {
                return;
            }
            
            var inputMove = actor.InputActions.Player.Move.ReadValue<Vector2>();
            Move(inputMove);

            var inputLook = actor.InputActions.Player.Look.ReadValue<Vector2>();
            Look(inputLook);
        }

        private void Look(Vector2 readValue)
        {
            pitch -= readValue.y * nodSpeed * Time.deltaTime;
            // Pitch is clamped to ±nodRange degrees (30 by default), while yaw keeps accumulating
            // without limit.
            pitch = Mathf.Clamp(pitch, -nodRange, nodRange);

            yaw -= readValue.x * turnSpeed * Time.deltaTime;

            // Yaw is subtracted and then negated, so positive horizontal input turns right and
            // positive vertical input tilts the view up.
            transform.localRotation = Quaternion.Euler(pitch, -yaw, 0.0f);
        }

        private void Move(Vector2 input)
        {
            groundedPlayer = controller.isGrounded;
            // Once grounded, the built-up fall speed is reset to a small downward push so it does
            // not keep growing while the actor stands.
            if (groundedPlayer && playerVelocity.y < -2.0f)
            {
                playerVelocity.y = -2.0f;
            }

            // Transform local directions to world space
            Vector3 moveVector = transform.TransformDirection(new Vector3(input.x, 0.0f, input.y));
            // Full diagonal input (1,1) has a length of about 1.41 and is cut back to 1.
            moveVector = Vector3.ClampMagnitude(moveVector, 1.0f); // cap diagonal speed

            playerVelocity.y += gravityValue * Time.deltaTime;

            float appliedMoveSpeed;
            // Pure strafing uses strafeSpeed, forward, idle and forward diagonals use moveSpeed,
            // and any backward input uses moveSpeed × backwardPenalty, so (0,-1) with the defaults
            // gives 0.8.
            if (input.x != 0.0f && input.y == 0.0f)
            {
                appliedMoveSpeed = strafeSpeed;
            } 
            else if (input.y >= 0.0f)
            {
                appliedMoveSpeed = moveSpeed;
            }
            else
            {
                appliedMoveSpeed = moveSpeed * backwardPenalty;
            }
            
            // Horizontal speed and vertical velocity are combined and scaled by deltaTime once, in
            // a single Move call.
            Vector3 finalMove = (moveVector * appliedMoveSpeed) + (Vector3.up * playerVelocity.y);
            controller.Move(finalMove * Time.deltaTime);
        }
    }
}
