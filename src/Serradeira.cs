/*
 * Drives a saw structure's animations and, after each cut, turns one Galho in the structure's item
 * list into one Madeira. A root instance (boolSerradeiraRoot) takes its animators from its first
 * child, while the animated child uses its own animator and those of its children 4 and 5. Setting
 * ativarSerras starts the main animator once. TerminouDeCortar, called on the child, stops that
 * animator and runs the conversion and the finished flag on the parent's Serradeira. The blade
 * methods only switch the blade animators on or off.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Serradeira : MonoBehaviour
{
    public Estrutura estrutura;
    public bool ativarSerras;
    public bool boolSerradeiraRoot;

    private Animator animatorPrincipal;
    private Animator animatorLaminaDir;
    private Animator animatorLaminaEsq;

    /// <summary>
    /// Starts true, goes false when a cut starts, and is set true again on the parent when
    /// TerminouDeCortar runs.
    /// </summary>
    public bool boolAnimacaoTerminou;

    void Start()
    {
        boolAnimacaoTerminou = true;

        // The blade animators are found by child position (4 and 5), so reordering the hierarchy
        // changes which objects are used.
        if (boolSerradeiraRoot)
        {
            animatorPrincipal = transform.GetChild(0).GetComponent<Animator>();
            animatorLaminaDir = transform.GetChild(0).GetChild(4).GetComponent<Animator>();
            animatorLaminaEsq = transform.GetChild(0).GetChild(5).GetComponent<Animator>();
        }
        else
        {
            animatorPrincipal = GetComponent<Animator>();
            animatorLaminaDir = transform.GetChild(4).GetComponent<Animator>();
            animatorLaminaEsq = transform.GetChild(5).GetComponent<Animator>();
        }

    }

    void Update()
    {
        if (ativarSerras)
        {
            // The flag is cleared at once, so each set starts the main animator a single time.
            ativarSerras = false;
            animatorPrincipal.enabled = true;
            boolAnimacaoTerminou = false;
        }
    }

    public void AtivarLaminaDir()
    {
        animatorLaminaDir.enabled = true;
    }

    public void DesativarLaminaDir()
    {
        animatorLaminaDir.enabled = false;
    }

    public void AtivarLaminaEsq()
    {
        animatorLaminaEsq.enabled = true;
    }

    public void DesativarLaminaEsq()
    {
        animatorLaminaEsq.enabled = false;
    }

    /// <summary>
    /// Runs on the animated child and acts on its parent's Serradeira, the instance holding
    /// estrutura; the conversion runs there before the finished flag is set.
    /// </summary>
    public void TerminouDeCortar()
    {
        animatorPrincipal.enabled = false;
        transform.parent.GetComponent<Serradeira>().ConverteGalhoEmMadeira();
        transform.parent.GetComponent<Serradeira>().boolAnimacaoTerminou = true;
    }

    /// <summary>
    /// Removes one Galho from the first matching entry, deleting the entry and its UI slot when the
    /// count reaches zero, then adds one Madeira to an existing entry or creates a new one. With no
    /// Galho present, the Madeira is still added. For example, Galho 1 and Madeira 2 become no
    /// Galho entry and Madeira 3.
    /// </summary>
    void ConverteGalhoEmMadeira()
    {
        // converte galho em madeira

        foreach (Item item in estrutura.listaItens)
        {
            if (item.GetComponent<Recurso>() && item.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.Galho)
            {
                //remover galho
                item.quantidade--;

                if (item.slotInventarioUI != null)
                {
                    item.slotInventarioUI.textQtd.text = item.quantidade.ToString();
                }
                
                if(item.quantidade == 0)
                {
                    if (item.slotInventarioUI != null)
                    {
                        Destroy(item.slotInventarioUI.gameObject);
                    }
                    Destroy(item.GetComponent<Recurso>().gameObject);
                    // The list is changed inside the foreach, and the break below ends the loop
                    // before the enumerator advances.
                    estrutura.listaItens.Remove(item);
                }
                

                // deseleciona casa
                Inventario.inventario.slotSelecionadoEstrutura = null;
                Inventario.inventario.slotSelecionado = null;
                break;
            }
        }

        // add madeira
        int? indiceMadeira;
        if(estrutura.VerificaSeContemRecursoEstrutura(GameController.Recurso.Madeira, out indiceMadeira))
        {
            estrutura.listaItens[(int)indiceMadeira].quantidade ++;
            // The slot text is refreshed only while this structure is the current one in
            // Inventario and its inventory is open.
            if (Inventario.inventario.estrutura == estrutura && estrutura.abrirInventario) // so com o inventario desta serradeira aberto
            {
                estrutura.listaItens[(int)indiceMadeira].slotInventarioUI.textQtd.text = estrutura.listaItens[(int)indiceMadeira].quantidade.ToString();
            }
        }
        else
        {
            // A new Madeira item is created under the structure's inventory transform, and a UI
            // slot is built and linked to it only if this structure's inventory is open.
            GameObject nuItem = Instantiate(GameController.gameController.GOItemMadeira, estrutura.transfInventario);

            estrutura.listaItens.Add(nuItem.GetComponent<Item>());

            if (Inventario.inventario.estrutura == estrutura && estrutura.abrirInventario) // so com o inventario desta serradeira aberto
            {
                GameObject nuItemUI = Instantiate(GameController.gameController.slotInventarioUIPrefab, Inventario.inventario.contentEstrutura);
                nuItemUI.GetComponent<SlotInventarioUI>().item = nuItem.GetComponent<Item>();
                nuItemUI.GetComponent<SlotInventarioUI>().image.sprite = nuItem.GetComponent<Item>().sprite;
                nuItemUI.GetComponent<SlotInventarioUI>().textQtd.text = nuItem.GetComponent<Item>().quantidade.ToString();
                nuItemUI.GetComponent<SlotInventarioUI>().inventario = Inventario.inventario;
                nuItemUI.GetComponent<SlotInventarioUI>().btnUIEstrutura = true;
                nuItem.GetComponent<Item>().slotInventarioUI = nuItemUI.GetComponent<SlotInventarioUI>();
            }
        }

        // deseleciona casa
        Inventario.inventario.slotSelecionadoEstrutura = null;
        Inventario.inventario.slotSelecionado = null;
    }

    /// <summary>
    /// Reports whether the main animator's current state on layer 0 has played through at least
    /// once: normalizedTime 0.5 is halfway, and 1.0 or more counts as finished. Each call also logs
    /// the value.
    /// </summary>
    public bool VerificaSeAnimacaoTerminou()
    {
        // Obtém o estado da animação atual
        AnimatorStateInfo stateInfo = animatorPrincipal.GetCurrentAnimatorStateInfo(0);
        print("stateInfo.normalizedTime " + stateInfo.normalizedTime);
        // Verifique se a animação terminou
        if (stateInfo.normalizedTime >= 1f)
        {
            // A animação terminou
            return true;

        }
        else
        {
            // A animação ainda não terminou
            return false;
        }
    }
}
