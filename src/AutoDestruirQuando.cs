/*
 * Destroys its object once a set time has passed or once it has no children left.
 */
using UnityEngine;

public class AutoDestruirQuando : MonoBehaviour
{
    public float tempoAutodestruir;
    float timer;
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= tempoAutodestruir || transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }
} 
