/*
 * Sets an audio source's volume from how far the player is from a given transform, reached through
 * a static instance assigned in Awake.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static AudioController audioController;
    void Awake()
    {
        audioController = this;
    }
    public void CalculaNivelSom_DistanciaPlayer(Transform transformEstrutura, AudioSource audioSource, float DistanciaMax_p_Ouvir, float maxVolume)
    {
        float distancia = Vector3.Distance(Player.player.transform.position, transformEstrutura.position);
        if (distancia >= DistanciaMax_p_Ouvir)
        {
            audioSource.volume = 0;
        }
        else
        {
            // The volume falls linearly with distance: at 5 of 20 units it is 1 - 0.25 = 0.75,
            // then capped at maxVolume.
            float newVolume = 1 - distancia / DistanciaMax_p_Ouvir;

            // Clampa o valor entre 0 e maxVolume
            newVolume = Mathf.Clamp(newVolume, 0f, maxVolume);
            audioSource.volume = newVolume;
        }
    }
}
