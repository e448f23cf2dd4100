using UnityEngine;

public class OlhePCamera : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        Vector3 posicaoCamera = Camera.main.transform.position;

        //olha para a posicao oposta que a camera esta olhando a partir do objeto
        transform.LookAt(transform.position + (transform.position - posicaoCamera));
    }
}
