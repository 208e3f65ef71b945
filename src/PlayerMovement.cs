using UnityEngine;

/**
 * Handle the player movement in the scene.
 */
public class PlayerMovement : MonoBehaviour
{

    private CharacterController characterController;

    private Vector3 velocity;

    /// <summary>
    /// Units per second for walking; multiplied by deltaTime below, so 1 gives about 1 unit per
    /// second.
    /// </summary>
    private float movementSpeed = 1f;

    private float runSpeed = 2.5f;

    private float gravity = -9.81f;


    void Awake()
    {
        characterController = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        HandleMovement();
    }

    /**
     * Handle the movement to do.
     * It calculate the correct direction
     * and after this direction is calculate
     * the amount of movement to give to the player
     * (based on running or not).
     */
    private void HandleMovement()
    {
        Vector3 transformDirection = GetTransformDirection();
        Vector3 flatMovement = GetMovement(transformDirection);
        MovePlayer(flatMovement);
    }

    /**
     * Retrieve the direction where the player is headed (from input).
     */
    private Vector3 GetTransformDirection()
    {
        float horizontal = Input.GetAxis(InputConstants.Horizontal);
        float vertical = Input.GetAxis(InputConstants.Vertical);

        Vector3 movementDirection = new Vector3(horizontal, 0, vertical);
        // Turns the input into world space, so forward follows the player's facing.
        return transform.TransformDirection(movementDirection);
    }

    /**
     * Retrieve the movement of the player based on running.
     */
    private Vector3 GetMovement(Vector3 transformDirection)
    {
        if (IsRunning())
        {
            // At 60 fps holding full input while running moves 2.5 × 1/60 ≈ 0.042 units per frame.
            return runSpeed * Time.deltaTime * transformDirection;
        }
        else
        {
            return movementSpeed * Time.deltaTime * transformDirection;
        }
    }

    /**
     * Execute all the steps to move the player:
     * - The gravity
     * - The velocity
     */
    private void MovePlayer(Vector3 flatMovement)
    {
        // Falling speed builds only while in the air; on the ground it starts again from zero.
        if (characterController.isGrounded && velocity.y < 0)
        {
            velocity.y = 0f;
        }
        velocity.y += gravity * Time.deltaTime;

        // Horizontal and gravity moves are made as two separate Move calls, each resolving its own
        // collisions.
        characterController.Move(flatMovement);
        characterController.Move(velocity * Time.deltaTime);
    }

    private bool IsRunning()
    {
        return Input.GetButton(InputConstants.Run);
    }
}
