/*
 * Holds a polishing job's completion flag and the reward Tarefas counts only when concluido is
 * true.
 */
using UnityEngine;

public class Polimento : MonoBehaviour
{
    public bool concluido;
    public int recompensa;
}
