/*
 * Follows a target from a fixed world offset and keeps the camera aimed at it. LateUpdate runs
 * after every Update, so the camera uses the target's position for the current frame. A static
 * field holds the last instance that woke up.
 */
using UnityEngine;

public class TopDownCamera : MonoBehaviour
{
    public static TopDownCamera topDownCamera;
    public Transform target;       // Personagem a ser seguido
    public float height = 10f;     // Altura da câmera acima do personagem
    public float distance = 20f;   // Distância da câmera do personagem

    void Awake()
    {
        topDownCamera = this;
    }

    void LateUpdate()
    {
        // Atualiza a posição da câmera
        Vector3 playerPosition = target.position;
        // With the defaults the camera sits 20 units toward world -Z and 10 above the target,
        // whatever way the target faces.
        Vector3 cameraPosition = playerPosition - Vector3.forward * distance + Vector3.up * height;
        transform.position = cameraPosition;

        // Faz a câmera olhar para o personagem
        transform.LookAt(playerPosition);
    }
}
