/*
 * Menu button handlers that load scenes by build index, 0 through 5, or quit the application; the
 * level handlers use the same indices 3, 4 and 5 as level select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMenu : MonoBehaviour
{
    #region Scene Loading Functions
    public void OnPlayClick()
    {
        SceneManager.LoadScene(1);
    }

    public void OnCreditsClick()
    {
        SceneManager.LoadScene(2);
    }

    public void OnQuitClick()
    {
        Application.Quit();
    }

    public void OnMainMenuClick()
    {
        SceneManager.LoadScene(0);
    }

    public void Level1()
    {
        SceneManager.LoadScene(3);
    }

    public void Level2()
    {
        SceneManager.LoadScene(4);
    }

    public void Level3()
    {
        SceneManager.LoadScene(5);
    }
    #endregion
}
