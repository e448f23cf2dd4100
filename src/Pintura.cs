/*
 * Holds a painting job's completion flag and the reward Tarefas counts once it is done.
 */
using UnityEngine;

public class Pintura : MonoBehaviour
{
    public bool concluido;
    public int recompensa;
}
