/*
 * Handles the main menu's buttons. It loads the normal or bullet hell scene by name, quits the
 * application, and shows or hides the quit confirmation canvas, switching the start and exit
 * buttons the opposite way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Canvas quitMenu;
    public Button startNormalText;
    public Button startHellText;
    public Button exitText;
    private GameController gameController;

    void Start()
    {
        quitMenu = quitMenu.GetComponent<Canvas>();
        startNormalText = startNormalText.GetComponent<Button>();
        startHellText = startHellText.GetComponent<Button>();
        exitText = exitText.GetComponent<Button>();
        // The quit confirmation stays hidden until ExitPress.
        quitMenu.enabled = false;
    }

    public void ExitPress()
    {
        // The confirmation canvas replaces the normal start and exit buttons until NoPress
        // restores them.
        quitMenu.enabled = true;
        startNormalText.enabled = false;
        exitText.enabled = false;
    }

    public void NoPress()
    {
        quitMenu.enabled = false;
        startNormalText.enabled = true;
        exitText.enabled = true;
    }

    public void StartNormalMode()
    {
        // The scene names must match scenes included in the build, or LoadScene fails.
        SceneManager.LoadScene("Normal Mode");
    }

	public void StartBulletHellMode()
    {
        SceneManager.LoadScene("Bullet Hell Mode");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
