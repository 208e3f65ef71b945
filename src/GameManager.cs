/*
 * Tracks puzzle progress and the lights-out threat. Interaction handlers set progress flags, and
 * the chained Step properties build up to CanOpenDoor and WinCondition. Darkness from the switch
 * or from the torch flicker starts a countdown that loads build index 2 unless the lights come
 * back. Closing the painting replaces that with a 60-second countdown that only opening the door
 * stops. Many coroutines poll audioSource.isPlaying, so a new clip on that shared source shifts
 * when they resume, and a pause with timeScale 0 freezes every WaitForSeconds countdown.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    [Header("UI")]
    [SerializeField] private UIManager uiManager;
    [SerializeField] private GameObject pausePanel;

    [Header("Audio")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioSource audioSourceSecond;
    [SerializeField] private AudioSource audioSourceBattitoAfterPainting;
    [SerializeField] private AudioClip switchClickClip;
    [SerializeField] private AudioClip breathClip;
    [SerializeField] private AudioClip dialogo1Clip;
    [SerializeField] private AudioClip dialogo2Clip;
    [SerializeField] private AudioClip miServeUnaLuceClip;
    [SerializeField] private AudioClip devoTrovareQuelLibroClip;
    [SerializeField] private AudioClip ultimoMinutoClip;
    [SerializeField] private AudioClip gameFinishClip;
    [SerializeField] private AudioClip disegnoClip;

    [Header("Lights")]
    [SerializeField] private GameObject luce1On;
    [SerializeField] private GameObject luce2On;
    [SerializeField] private GameObject luce1Off;
    [SerializeField] private GameObject luce2Off;
    [SerializeField] private GameObject lights;
    [SerializeField] private GameObject fadeInBlack;
    [SerializeField] private GameObject fadeInRed;
    [SerializeField] private GameObject END;
    [Header("Message on the wall")]
    [SerializeField] private GameObject messageOnTheWall;

    [Header("Stains")]
    [SerializeField] private GameObject bloodStains;


    /// <summary>
    /// Set by the switch, the torch flicker and closing the painting, and read by both countdowns
    /// to decide on game over.
    /// </summary>
    private bool areLightsOff;
    public bool HasTorch { get { return hasTorch; } }
    public bool IsSwitchEnabled { get { return isSwitchEnabled; } }
    public bool AreLightsOff { get { return areLightsOff; } }
    public bool ReadingPage { get { return readingPage; } }
    public bool IsGameInPause { get { return isGameInPause; } }
    public bool MedicalRecordsRead { get { return medicalRecordsRead; } }
    public bool PageRead { get { return pageRead; } }
    public bool MessageOnTheWallRead { get { return messageOnTheWallRead; } }
    public bool PaintingInspected { get { return paintingInspected; } }
    public bool HasExitKey { get { return hasExitKey; } }
    public bool DoorIsOpen { get { return doorIsOpen; } }
    /// <summary>
    /// Each step requires the one before it. For example, reading the page first leaves
    /// StepTwoCompleted false until the torch is held and the records are read.
    /// </summary>
    public bool StepOneCompleted { get { return HasTorch && MedicalRecordsRead; } }
    public bool StepTwoCompleted { get { return StepOneCompleted && PageRead; } }
    public bool StepThreeCompleted { get { return StepTwoCompleted && MessageOnTheWallRead; } }
    public bool StepFourCompleted { get { return StepThreeCompleted && PaintingInspected; } }
    public bool CanOpenDoor { get { return StepFourCompleted && HasExitKey; } }
    public bool WinCondition { get { return CanOpenDoor && DoorIsOpen; } }

    /// <summary>
    /// Counts down in whole seconds from 10.34: after ten ticks it is 0.34, and after eleven it is
    /// -0.66. That gives about 11 s of darkness after the 5 s breath delay.
    /// </summary>
    private float countdownTimerLightsOff = 10.34f;
    /// <summary>
    /// TurnOnLights and Win copy this value back into the countdown.
    /// </summary>
    private float initialCountdownTimerLightsOff = 10.34f;

    /// <summary>
    /// Sixty one-second ticks bring this to exactly 0, which ends the final loop.
    /// </summary>
    private float countdownFinalStepTimerLightsOff = 60.00f;

    private bool isSwitchEnabled = true;
    private bool readingPage;
    private bool isGameInPause;
    private bool hasTorch;

    private bool medicalRecordsRead;
    private bool pageRead;
    private bool messageOnTheWallRead;
    private bool paintingInspected;

    private bool hasExitKey;
    private bool doorIsOpen;

    private void Start()
    {
        audioSource.clip = dialogo1Clip;
        audioSource.Play();
    }

    void Update()
    {
        TryPauseGame();
    }

    #region READ MEDICAL RECORDS
    public void PickUpMedicalRecords()
    {
        uiManager.LookAtMedicalRecords();
        readingPage = true;
        UnlockCursor();
    }

    /// <summary>
    /// Called when the records view closes; passing false means this flicker leaves the lights on.
    /// </summary>
    public void AfterMedicalRecordsRead()
    {
        audioSource.clip = dialogo2Clip;
        audioSource.Play();
        StartCoroutine(FlickerLights(false));
        StartCoroutine(SetMedicalRecordsPicked());
    }

    /// <summary>
    /// Marks the records as read only after dialogue 2 stops, so StepOneCompleted and the blood
    /// stains it gates both wait for the dialogue.
    /// </summary>
    private IEnumerator SetMedicalRecordsPicked()
    {
        while (audioSource.isPlaying)
        {
            yield return null;
        }

        medicalRecordsRead = true;
    }
    #endregion

    #region TORCH
    public void PickUpTorch()
    {
        hasTorch = true;
        AfterGotTorch();
    }

    /// <summary>
    /// Passing true makes the flicker end with areLightsOff set and the light group disabled, which
    /// SetTorchPicked waits for.
    /// </summary>
    public void AfterGotTorch()
    {
        StartCoroutine(FlickerLights(true));
        StartCoroutine(SetTorchPicked());
    }

    private IEnumerator SetTorchPicked()
    {
        // After flickering
        while (!areLightsOff)
        {
            yield return null;
        }

        // Once it is dark, this clip replaces whatever the shared source was playing. After that
        // the light swap, the stain toggle and the regular lights-off countdown follow, as with
        // the switch.
        audioSource.clip = miServeUnaLuceClip;
        audioSource.Play();

        // Message on the wall will appear
        SetSpecificLightOffAndOn();
        // With step one done the blood stains toggle here, and the wall message toggles too only
        // if the page was already read.
        HideAndShowStain();
        StartCoroutine(LightsOffPlaying());
    }
    #endregion

    #region INSPECT MESSAGE ON THE WALL
    public void StopReadingPage()
    {
        readingPage = false;
    }

    public void ReadPage()
    {
        uiManager.LookAtPageFound();
        readingPage = true;
        pageRead = true;
        UnlockCursor();
    }

    public void InspectTheMessageOnTheWall()
    {
        audioSourceSecond.clip = disegnoClip;
        audioSourceSecond.Play();
        messageOnTheWallRead = true;
    }
    #endregion

    #region INSPECT PAINTING
    public void InspectPainting()
    {
        uiManager.LookAtPainting();
        readingPage = true;
        paintingInspected = true;
        UnlockCursor();
    }

    /// <summary>
    /// StopAllCoroutines cancels every countdown, flicker and audio wait this component started, so
    /// only the final-step flow below stays active.
    /// </summary>
    public void AfterClosePainting()
    {
        // I have to play the final audio and then turn off the lights
        StopAllCoroutines();
        audioSource.clip = devoTrovareQuelLibroClip;
        audioSource.Play();

        isSwitchEnabled = false;

        // Lights that are already off keep their state. Otherwise they are forced off with the
        // same swap and stain toggles, and the light group flips its active state.
        if (!areLightsOff)
        {
            areLightsOff = true;

            // Blood stains and message on the wall will disappear
            SetSpecificLightOffAndOn();
            HideAndShowStain();
            lights.SetActive(!lights.activeSelf);
        }


        StartCoroutine(PlayFinalStepAudio());
    }

    private IEnumerator PlayFinalStepAudio()
    {
        while (audioSource.isPlaying)
        {
            yield return null;
        }

        // The heartbeat starts only after the painting clip ends, and the 60-second final
        // countdown starts together with it.
        audioSourceBattitoAfterPainting.Play();

        StartCoroutine(LightsOffFinalStepPlaying());
    }

    private IEnumerator LightsOffFinalStepPlaying()
    {
        // AfterOpenedDoor sets doorIsOpen, which ends this loop at the next tick and skips game
        // over.
        while (!DoorIsOpen && countdownFinalStepTimerLightsOff > 0f)
        {
            yield return new WaitForSeconds(1);
            countdownFinalStepTimerLightsOff--;
        }

        if (!DoorIsOpen)
        {
            GameOver();
        }
    }
    #endregion

    /// <summary>
    /// Stops the heartbeat, plays the finish clip and starts the fades; Win is called once the
    /// finish clip stops playing.
    /// </summary>
    public void AfterOpenedDoor()
    {
        doorIsOpen = true;

        audioSourceBattitoAfterPainting.Stop();

        audioSource.clip = gameFinishClip;
        audioSource.Play();

        fadeInBlack.SetActive(true);

        StartCoroutine(PlayFade());
        StartCoroutine(LoadGameWinScene());
    }

    public void PickUpKey()
    {
        hasExitKey = true;
    }

    /// <summary>
    /// Polls each frame until the black overlay's alpha is exactly 1, then shows the red overlay,
    /// waits the same way, and shows END.
    /// </summary>
    private IEnumerator PlayFade()
    {
        while (fadeInBlack.GetComponent<CanvasGroup>().alpha != 1)
        {
            yield return null;
        }

        fadeInRed.SetActive(true);

        while (fadeInRed.GetComponent<CanvasGroup>().alpha != 1)
        {
            yield return null;
        }

        END.SetActive(true);
    }

    private IEnumerator LoadGameWinScene()
    {
        while(audioSource.isPlaying)
        {
            yield return null;
        }

        Win();
    }

    // Change light to red
    public void SetSpecificLightOffAndOn()
    {
        luce1On.SetActive(!luce1On.activeSelf);
        luce2On.SetActive(!luce2On.activeSelf);
        luce1Off.SetActive(!luce1Off.activeSelf);
        luce2Off.SetActive(!luce2Off.activeSelf);
    }

    // Show and hide blood stains and message on the wall
    public void HideAndShowStain()
    {
        // Each toggle is gated by progress, so before the records are read this changes nothing.
        if (StepOneCompleted)
        {
            bloodStains.SetActive(!bloodStains.activeSelf);
        }

        if (StepTwoCompleted)
        {
            messageOnTheWall.SetActive(!messageOnTheWall.activeSelf);
        }
    }

    #region LIGHTS AND TIMER
    public void TurnOffLights()
    {
        areLightsOff = true;

        PlaySwitchClick();
        StartCoroutine(LightsOffPlaying());
    }

    public void TurnOnLights()
    {
        StopAllCoroutines();
        // StopAllCoroutines above ends the running countdown before the flag and timer reset, so
        // the next TurnOffLights counts from 10.34 again.
        areLightsOff = false;
        countdownTimerLightsOff = initialCountdownTimerLightsOff;
        audioSource?.Stop();

        PlaySwitchClick();
    }

    private IEnumerator LightsOffPlaying()
    {
        // Don't start playing the audio immediately
        yield return new WaitForSeconds(5);

        // Play audio
        audioSource.clip = breathClip;
        audioSource.Play();

        // The loop ends early once the lights are back on; game over follows only if they are
        // still off when the count drops below zero.
        while (AreLightsOff && countdownTimerLightsOff > 0f)
        {
            yield return new WaitForSeconds(1);
            countdownTimerLightsOff--;
        }

        if (AreLightsOff)
        {
            GameOver();
        }
    }

    private void PlaySwitchClick()
    {
        audioSource.clip = switchClickClip;
        audioSource.Play();
    }
    #endregion

    #region FLICKER_LIGHTS
    /// <summary>
    /// Two bursts, each started with the static flag cleared: the first flickers for 0.5 s until the
    /// flag stops it, then lights stay on until the 1 s wait ends; the second runs one off/on cycle
    /// and exits because the flag is set right after.
    /// </summary>
    private IEnumerator FlickerLights(bool turnOffLightsAfterFlickering)
    {
        FlickerControl.stopFlickering = false;
        StartCoroutine(FlickerControl.FlickeringLight(lights));
        yield return new WaitForSeconds(.5f);
        FlickerControl.stopFlickering = true;
        yield return new WaitForSeconds(1);
        FlickerControl.stopFlickering = false;

        StartCoroutine(FlickerControl.FlickeringLight(lights));
        FlickerControl.stopFlickering = true;
        yield return new WaitForSeconds(.5f);
        if(turnOffLightsAfterFlickering)
        {
            areLightsOff = true;
            lights.SetActive(false);
        }
    }
    #endregion

    #region OTHER_FUNCTIONALITIES

    private void TryPauseGame()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // Resuming goes through ResumeGame, which ButtonManager.Resume and LoadGame call;
            // ResumeGame does not hide this panel itself.
            isGameInPause = true;
            UnlockCursor();
            Time.timeScale = 0;
            pausePanel.SetActive(true);
        }
    }

    public void ResumeGame()
    {
        isGameInPause = false;
        Time.timeScale = 1;
        LockCursor();
    }

    private void GameOver()
    {
        UnlockCursor();
        SceneManager.LoadScene(2);
    }

    public void Win()
    {
        UnlockCursor();
        areLightsOff = false;
        countdownTimerLightsOff = initialCountdownTimerLightsOff;
        SceneManager.LoadScene(3);
    }

    public void LockCursor()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void UnlockCursor()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
    }
    #endregion
}
