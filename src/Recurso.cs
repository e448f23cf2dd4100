/*
 * Marks an object with its resource type, which Player and Serradeira read.
 */
using UnityEngine;

public class Recurso : MonoBehaviour
{
    public GameController.Recurso tipoRecurso;

}
