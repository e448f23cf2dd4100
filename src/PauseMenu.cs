/*
 * Switches off the pause menu that this object is, hiding it from the screen.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        // desliga o menu de pausa
        gameObject.SetActive(false);
    }
}
