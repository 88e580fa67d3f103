/*
 * Main menu buttons: Play loads the World scene, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public void Play()
    {
        SceneManager.LoadScene("World");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
