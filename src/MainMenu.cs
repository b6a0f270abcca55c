/*
 * Menu button handlers: play loads the scene at build index 1, quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//Main menu class
public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
