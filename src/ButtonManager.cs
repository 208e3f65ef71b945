/*
 * Button handlers that recolor the child TextMeshPro label on hover, load scenes by build index,
 * quit, or resume through the scene's GameManager, which is found once in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    [SerializeField] private bool IsWinImage;

    private GameManager gameManager;

    private void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    private void Update()
    {
        // When IsWinImage is set, the first key pressed anywhere loads build index 0, because this
        // check runs every frame.
        if (IsWinImage && Input.anyKeyDown)
        {
            PressedKeyToMenu();
        }
    }

    // Implementing the hover over button for pointer
    public void OnMouseEnterCustom()
    {
        GetComponentInChildren<TMPro.TextMeshProUGUI>().color = new Color(0.5450981f, 0.07450981f, 0.05882353f);
    }

    public void OnMouseExitCustom()
    {
        GetComponentInChildren<TMPro.TextMeshProUGUI>().color = Color.white;
    }

    public void PressedKeyToMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void LoadGame()
    {
        // Resuming first matters because a pause leaves Time.timeScale at 0, and that global value
        // would carry into the newly loaded scene.
        if (gameManager != null && gameManager.IsGameInPause)
        {
            gameManager.ResumeGame();
        }

        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void Resume()
    {
        gameManager.ResumeGame();
        transform.parent.gameObject.SetActive(false);
        Cursor.visible = false;
    }
}
