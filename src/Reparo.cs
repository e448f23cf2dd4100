/*
 * Works out a repair's reward once, at Start, from the purchase costs of its required resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reparo : MonoBehaviour
{
    public bool pronto_p_reparar;
    public bool reparado;
    public List<RecursosNecessariosUI> listaRecursosNecessarios;
    public int custoMinimo;
    public int somaCustos;
    public float porcentagemGanho;
    public int recompensa;
    void Start()
    {
        somaCustos = 0;
        for (int i = 0; i < listaRecursosNecessarios.Count; i++)
        {
            somaCustos+=(listaRecursosNecessarios[i].custoCompra);
        }
        // The reward is the cost sum scaled by porcentagemGanho, plus custoMinimo, rounded. For
        // example, costs 40 and 60 with 0.25 and 50 give 100*0.25+50 = 75.
        recompensa = Mathf.RoundToInt(somaCustos*porcentagemGanho+custoMinimo);
    }
}
