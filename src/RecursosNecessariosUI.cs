/*
 * Describes one resource a repair needs: its type, amount, done flag and the purchase cost that
 * Reparo sums.
 */
using UnityEngine;

public class RecursosNecessariosUI : MonoBehaviour
{
    public GameController.Recurso tipoRecurso;
    public int quantidade;
    public bool concluido;
    public int custoCompra;
}
