/*
 * Adds up the rewards of a car's repair, polishing and painting jobs and writes the total into the
 * inventory's reward text.
 */
using UnityEngine;

public class Tarefas : MonoBehaviour
{
    public Reparo tarefaReparo;
    public Polimento tarefaPolimento;
    public Pintura tarefaPintura;
    public int recompensaTotal;

    void Update()
    {

    }

    public void CalculaRecompensaTotal()
    {
        int recReparo = 0;
        int recPolimento = 0;
        int recPintura = 0;

        // A job counts only when it is assigned and finished; a missing or unfinished job adds 0.
        // So a finished 75 repair with the other two jobs pending shows 75.
        if (tarefaReparo!=null && tarefaReparo.reparado)
        {
            recReparo = tarefaReparo.recompensa;
        }
        if (tarefaPolimento != null && tarefaPolimento.concluido)
        {
            recPolimento = tarefaPolimento.recompensa;
        }
        if (tarefaPintura != null && tarefaPintura.concluido)
        {
            recPintura = tarefaPintura.recompensa;
        }
        recompensaTotal = recReparo+recPolimento+recPintura;

        // The text is updated only when this method is called, not each frame.
        Inventario.inventario.textRecompensaTotal.text = recompensaTotal.ToString();
    }
}
