using UnityEngine;

public class MouseLook : MonoBehaviour
{
    [Range(100, 200)]
    [SerializeField] private float mouseSensitivity = 100f;
    [SerializeField] private Transform characterTransform;

    private GameManager gameManager;
    private float xRotation = 0f;

    private void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void Update()
    {
        // Look is frozen while a page is shown or the game is paused, leaving the mouse for the
        // UI.
        if (!gameManager.ReadingPage && !gameManager.IsGameInPause)
        {
            HandleMouseMovement();
        }
    }

    private void HandleMouseMovement()
    {
        // We multiply for Time.deltaTime to have the same movement rate even if the frames
        // drastically change on different PCs
        float mouseX = Input.GetAxis(InputConstants.MouseX) * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis(InputConstants.MouseY) * mouseSensitivity * Time.deltaTime;

        // Subtracted so moving the mouse up tilts the view up; pitch goes on this transform, yaw
        // on the character.
        xRotation -= mouseY;
        // To stop the rotation at 90 degrees on either side
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        characterTransform.Rotate(Vector3.up, mouseX);
    }
}
