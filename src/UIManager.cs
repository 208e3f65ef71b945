/*
 * Shows and hides the interact label and the full-screen views for a found page, the medical
 * records and the painting. GameManager opens a view through the LookAt methods. ClosePage runs on
 * every Escape press: it hides the view, relocks the cursor and clears GameManager's reading flag,
 * then uses two local flags to choose which GameManager follow-up to run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI InteractLabel;
    [SerializeField] private Sprite pageSprite;
    [SerializeField] private Sprite medicalRecordsSprite;
    [SerializeField] private Sprite paintingSprite;
    [SerializeField] private Image pageToLook;
    [SerializeField] private Image backgroundPage;

    private GameManager gameManager;
    /// <summary>
    /// Set by LookAtMedicalRecords and LookAtPainting and cleared in ClosePage. A found page sets
    /// neither flag, so closing it runs no follow-up.
    /// </summary>
    private bool isReadingMedicalRecords;
    private bool isReadingPainting;

    private void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    private void Update()
    {
        TryGetESCKeyToClosePage();
    }

    private void TryGetESCKeyToClosePage()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClosePage();
        }
    }

    #region INTERACT LABEL
    /// <summary>
    /// Replaces the label text and shows it; the text stays until the next call, and hiding the
    /// label does not clear it.
    /// </summary>
    public void ShowInteractLabel(string name)
    {
        InteractLabel.text = name;
        InteractLabel.gameObject.SetActive(true);
    }

    public void HideInteractLabel()
    {
        InteractLabel.gameObject.SetActive(false);
    }
    #endregion

    #region PAGE MANAGER
    public void LookAtPageFound()
    {
        pageToLook.sprite = pageSprite;
        pageToLook.gameObject.SetActive(true);
        backgroundPage.gameObject.SetActive(true);
    }

    public void LookAtMedicalRecords()
    {
        pageToLook.sprite = medicalRecordsSprite;
        pageToLook.gameObject.SetActive(true);
        backgroundPage.gameObject.SetActive(true);
        isReadingMedicalRecords = true;
    }

    public void LookAtPainting()
    {
        pageToLook.sprite = paintingSprite;
        pageToLook.gameObject.SetActive(true);
        backgroundPage.gameObject.SetActive(true);
        isReadingPainting = true;
    }

    public void ClosePage()
    {
        gameManager.LockCursor();
        pageToLook.gameObject.SetActive(false);
        backgroundPage.gameObject.SetActive(false);
        gameManager.StopReadingPage();

        // The records flag is checked first and cleared before its call, while the painting flag
        // is cleared only after AfterClosePainting returns.
        if (isReadingMedicalRecords)
        {
            isReadingMedicalRecords = false;

            //Show red blood stains and play dialogue audio
            gameManager.AfterMedicalRecordsRead();
        }
        else if (isReadingPainting)
        {
            // Play audio and turn off lights after a certain amount of time
            gameManager.AfterClosePainting();

            isReadingPainting = false;
        }
    }
    #endregion
}
