using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        // desliga o menu de pausa
        gameObject.SetActive(false);
    }
}
