/*
 * While consertar is on, repairs the broken item resting on the grandparent Estrutura's
 * DescarregarCarga a little each frame and updates a progress bar. At full repair it marks the
 * item and its repair task as done, takes the task's resources from the structure, refreshes the
 * task UI, removes the shown 3D model and posts a message.
 */
using UnityEngine;

public class Bancada : MonoBehaviour
{
    public bool consertar;
    Estrutura estrutura;
    void Start()
    {
        // Expects the Estrutura two levels up the hierarchy.
        estrutura = transform.parent.parent.GetComponent<Estrutura>();
    }

    void Update()
    {
        if (consertar)
        {
            var recursoEstrutura = estrutura.GetComponent<DescarregarCarga>();

            if (recursoEstrutura.item==null)
            {
                return;
            }
            if (!recursoEstrutura.item.isBroken)
            {
                return;
            }
            // A fixed 0.005 is added per frame, so a repair takes 200 frames and finishes sooner
            // at higher frame rates.
            recursoEstrutura.item.GetComponent<Item>().porcentagemReparo += 0.005f;
            Inventario.inventario.BarraProgressoReparo(recursoEstrutura.Canvastarget, recursoEstrutura.item.GetComponent<Item>().porcentagemReparo);

            if (recursoEstrutura.item.GetComponent<Item>().porcentagemReparo >= 1)
            {
                recursoEstrutura.item.GetComponent<Item>().porcentagemReparo = 1f;
                recursoEstrutura.item.GetComponent<Item>().isBroken = false;
                recursoEstrutura.item.tarefas.tarefaReparo.reparado= true;
                estrutura.SubtraiRecursosEstrutura(recursoEstrutura.item.tarefas.tarefaReparo.listaRecursosNecessarios);
                Inventario.inventario.UIMostraTarefas();
                // With isBroken now false, DescarregarCarga sees the empty model holder and spawns
                // the normal prefab in its place.
                Destroy(recursoEstrutura.itemPrefab3D.GetChild(0).gameObject);
                GameController.gameController.EnviarMensagemEvento("Item reparado!", new Color( 0.627451f, 0.88235295f, 1f, 1));
            }

        }
    }
}
