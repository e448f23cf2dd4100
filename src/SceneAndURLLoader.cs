/*
 * Loads a named scene after switching off the pause menu found among this object's children, and
 * opens web addresses through the platform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;
    void Awake()
    {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }
    public void SceneLoad(string sceneName)
    {
        m_PauseMenu.MenuOff();
        SceneManager.LoadScene(sceneName);
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
