using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Expects a PauseMenu somewhere in its children, because SceneLoad turns that menu off before
/// loading.
/// </summary>
public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;

    private void Awake()
    {
        // Get reference to PauseMenu within child hierarchy
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    public void SceneLoad(string sceneName)
    {
        // First ensure the pause menu is turned off or else any additional scene loaded may inherit a timescale of 0
        // resulting in a non-responsive scene to the player.
        m_PauseMenu.MenuOff();

        //Load the scene as per param passed
        SceneManager.LoadScene(sceneName);
    }

    public void LoadURL(string url)
    {
        // Hands the url to the platform to open.
        Application.OpenURL(url);
    }
}
