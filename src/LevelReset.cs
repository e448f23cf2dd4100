/*
 * Reloads the first loaded scene whenever this object receives a pointer click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData data)
    {
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }
}
