/*
 * Lets the player act on nearby objects and switch a torch on and off. Each frame a ray is cast
 * from the main camera through the mouse position. If it hits an object carrying an
 * InteractableObject component, every type handler is tried, gated by GameManager progress flags.
 * The handler whose type name matches shows a prompt through UIManager. On an Interact press it
 * calls into GameManager, and for pickups it destroys the hit object. Two private flags carry
 * state between frames: one remembers a keyless door attempt, the other keeps the torch hint on
 * screen.
 */
using UnityEngine;

public class PlayerActions : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector; HandleTorchLight flips its active state.
    /// </summary>
    [SerializeField] private GameObject torch;

    /// <summary>
    /// Its current active state picks the switch prompt text and which GameManager light call runs,
    /// and it is flipped on each switch use.
    /// </summary>
    [SerializeField] private GameObject lights;

    private UIManager uiManager;

    private GameManager gameManager;

    /// <summary>
    /// Set on the first Interact press at the door without the exit key; nothing here clears it.
    /// </summary>
    private bool alreadyTriedOpenDoor;

    /// <summary>
    /// True only while SeeTorchInstructions waits, so a frame where the ray hits nothing leaves the
    /// torch hint visible.
    /// </summary>
    private bool showingTorchInstructions;

    void Start()
    {
        // A UIManager and a GameManager must be in the scene by Start, since Update calls both
        // every frame.
        uiManager = FindObjectOfType<UIManager>();
        gameManager = FindObjectOfType<GameManager>();
    }

    void Update()
    {
        // Objects farther than 2 units count as a miss.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 2f))
        {
            if (hit.transform.gameObject.TryGetComponent<InteractableObject>(out InteractableObject obj))
            {
                HandleTryGetObject(hit, obj);
            }
            else
            {
                // Hitting a non-interactable hides the label; hitting nothing hides it too, except
                // while the torch instructions show.
                uiManager.HideInteractLabel();
            }
        }
        else if (!showingTorchInstructions)
        {
            uiManager.HideInteractLabel();
        }
        // Runs every frame whatever the ray hit, so the torch can be toggled while looking
        // anywhere.
        HandleTorchLight();
    }

    private void HandleTryGetObject(RaycastHit hit, InteractableObject obj)
    {
        // Door and medical records are always available; the torch needs the records read first.
        TryGetMedicalRecords(hit, obj);
        TryGetDoor(hit, obj);
        if (gameManager.MedicalRecordsRead) TryGetTorch(hit, obj);
        TryGetObjAllStep(hit, obj);
    }

    /// <summary>
    /// The gates nest, so the key is offered only once steps one to four are all completed; switch
    /// and page need step one.
    /// </summary>
    private void TryGetObjAllStep(RaycastHit hit, InteractableObject obj)
    {
        if (gameManager.StepOneCompleted)
        {
            TryGetSwitch(hit, obj);
            TryGetPage(hit, obj);
            TryStepTwo(hit, obj);
        }
    }

    private void TryStepTwo(RaycastHit hit, InteractableObject obj)
    {
        if (gameManager.StepTwoCompleted)
        {
            TryGetMessageOnTheWall(hit, obj);
            TryStepThree(hit, obj);
        }
    }

    private void TryStepThree(RaycastHit hit, InteractableObject obj)
    {
        if (gameManager.StepThreeCompleted)
        {
            TryGetPainting(hit, obj);
            TryStepFour(hit, obj);
        }
    }

    private void TryStepFour(RaycastHit hit, InteractableObject obj)
    {
        if (gameManager.StepFourCompleted)
        {
            TryGetKey(hit, obj);
        }
    }

    private void TryGetTorch(RaycastHit hit, InteractableObject obj)
    {
        if (IsATorch(obj))
        {
            uiManager.ShowInteractLabel("Press E to pick up the torch");
            if (Input.GetButtonDown(InputConstants.Interact))
            {
                gameManager.PickUpTorch();
                // The coroutine runs on this component, not on the torch, so destroying the torch
                // on the next line does not stop it.
                StartCoroutine(SeeTorchInstructions());
                Destroy(hit.transform.gameObject);
            }
        }
    }

    private System.Collections.IEnumerator SeeTorchInstructions()
    {
        showingTorchInstructions = true;
        uiManager.ShowInteractLabel("Press C to use the torch");
        // Scaled game time, so a zero time scale keeps the hint up and the flag set.
        yield return new WaitForSeconds(2f);
        showingTorchInstructions = false;
        uiManager.HideInteractLabel();
    }

    private void TryGetDoor(RaycastHit hit, InteractableObject obj)
    {
        if (IsADoor(obj))
        {
            // Once an opening attempt without the key fails, the prompt says "You need the key"
            // until the key is taken.
            if (alreadyTriedOpenDoor && !gameManager.HasExitKey)
            {
                uiManager.ShowInteractLabel("You need the key");
            }
            else
            {
                uiManager.ShowInteractLabel("Press E to open the door");
            }

            if (Input.GetButtonDown(InputConstants.Interact))
            {
                // Without the exit key the press only records the attempt; with it the door opens
                // through OpenDoor.
                if (!gameManager.HasExitKey)
                {
                    alreadyTriedOpenDoor = true;
                    return;
                }
                // Reached only when GameManager reports the exit key is held.
                OpenDoor();
            }
        }
    }

    private void OpenDoor()
    {
        // The label is hidden before GameManager takes over the door sequence.
        uiManager.HideInteractLabel();
        gameManager.AfterOpenedDoor();
    }

    private void TryGetMedicalRecords(RaycastHit hit, InteractableObject obj)
    {
        if (IsMedicalRecords(obj))
        {
            uiManager.ShowInteractLabel("Press E to pick up medical records");
            if (Input.GetButtonDown(InputConstants.Interact))
            {
                gameManager.PickUpMedicalRecords();
                Destroy(hit.transform.gameObject);
                uiManager.HideInteractLabel();
            }
        }
    }

    private void TryGetPage(RaycastHit hit, InteractableObject obj)
    {
        if (IsAPage(obj))
        {
            uiManager.ShowInteractLabel("Press E to pick up the page");

            if (Input.GetButtonDown(InputConstants.Interact))
            {
                gameManager.ReadPage();
                uiManager.HideInteractLabel();
                Destroy(hit.transform.gameObject);
            }
        }
    }

    private void TryGetSwitch(RaycastHit hit, InteractableObject obj)
    {
        // The prompt and toggle appear only while GameManager enables the switch.
        if (IsASwitch(obj) && gameManager.IsSwitchEnabled)
        {
            uiManager.ShowInteractLabel(lights.activeSelf ? "Press E to Turn off the light" : "Press E to Turn on the light");

            if (Input.GetButtonDown(InputConstants.Interact))
            {
                // These calls run before the flip below, so they see the old state: with lights
                // active, TurnOffLights runs and then lights becomes inactive.
                gameManager.SetSpecificLightOffAndOn();
                gameManager.HideAndShowStain();
                if (lights.activeSelf)
                {
                    gameManager.TurnOffLights();
                }
                else
                {
                    gameManager.TurnOnLights();
                }
                // Flipped last so the prompt on the next frame offers the opposite action.
                lights.SetActive(!lights.activeSelf);
            }
        }
    }

    private void TryGetKey(RaycastHit hit, InteractableObject obj)
    {
        if (IsAKey(obj))
        {
            uiManager.ShowInteractLabel("Press E to pick up the key");

            if (Input.GetButtonDown(InputConstants.Interact))
            {
                gameManager.PickUpKey();
                uiManager.HideInteractLabel();
                Destroy(hit.transform.gameObject);
            }
        }
    }

    private void TryGetMessageOnTheWall(RaycastHit hit, InteractableObject obj)
    {
        if (IsAMessageOnTheWall(obj))
        {
            uiManager.ShowInteractLabel("Press E to inspect the message");

            if (Input.GetButtonDown(InputConstants.Interact))
            {
                gameManager.InspectTheMessageOnTheWall();
                uiManager.HideInteractLabel();
            }
        }
    }

    private void TryGetPainting(RaycastHit hit, InteractableObject obj)
    {
        if (IsAPainting(obj))
        {
            uiManager.ShowInteractLabel("Press E to inspect the painting");

            if (Input.GetButtonDown(InputConstants.Interact))
            {
                gameManager.InspectPainting();
                uiManager.HideInteractLabel();
            }
        }
    }

    private void HandleTorchLight()
    {
        // Only a fresh press counts; holding the button does not toggle repeatedly.
        if (gameManager.HasTorch && Input.GetButtonDown(InputConstants.Torch))
        {
            torch.SetActive(!torch.activeSelf);
        }
    }

    private bool IsASwitch(InteractableObject obj)
    {
        // Compares the runtime type's full name, so a subclass or a class declared inside a
        // namespace would not match.
        return obj.GetType().FullName.Equals("Switch");
    }

    private bool IsATorch(InteractableObject obj)
    {
        return obj.GetType().FullName.Equals("Torch");
    }

    private bool IsAPage(InteractableObject obj)
    {
        return obj.GetType().FullName.Equals("Page");
    }

    private bool IsMedicalRecords(InteractableObject obj)
    {
        return obj.GetType().FullName.Equals("MedicalRecords");
    }

    private bool IsAMessageOnTheWall(InteractableObject obj)
    {
        return obj.GetType().FullName.Equals("MessageOnTheWall");
    }

    private bool IsAPainting(InteractableObject obj)
    {
        return obj.GetType().FullName.Equals("Painting");
    }

    private bool IsADoor(InteractableObject obj)
    {
        return obj.GetType().FullName.Equals("Door");
    }

    private bool IsAKey(InteractableObject obj)
    {
        return obj.GetType().FullName.Equals("Key");
    }
}
