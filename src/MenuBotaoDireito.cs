/*
 * Right-click menu for the selected inventory slot. It starts hidden; one button turns the slot's
 * item into a structure preview carried by the player, and the other discards a non-structure
 * item.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBotaoDireito : MonoBehaviour
{
    public Button btnPosicionar;
    void Start()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void BtnPosicionar()
    {
        //cria estrutura no modo preview/pre visulizaçao para o player posicionar.
        //clica e coloca no chão, ou clica novamente como confirmaçao.
        GameObject nuEstrutura = Instantiate(Inventario.inventario.slotInventarioUISelet.item.gameObject, Player.player.moverEstrutura);

        Estrutura estrutura = nuEstrutura.GetComponent<Estrutura>();
        // Places the preview copy slightly below and in front of the player's moverEstrutura
        // anchor.
        estrutura.gameObject.transform.localPosition = new Vector3(0, -0.6f, 0.25f);
        estrutura.movendoEstrutura = true;
        estrutura.instalarEstrutura = true;
        Player.player.posicionarEstrutura = true; //1 click = item pre-visualizacao -> 2 click = start steath colocar estrutura
        Player.player.carryingObjects = true;

        // The copy is instantiated before the original item is destroyed and removed from
        // listaItens, so the preview keeps existing once the inventory entry is gone.
        Destroy(Inventario.inventario.slotInventarioUISelet.item.gameObject);
        Inventario.inventario.listaItens.Remove(Inventario.inventario.slotInventarioUISelet.item);
        Inventario.inventario.abrirInventarioPlayer = false;
        Inventario.inventario.UIInventario.SetActive(Inventario.inventario.abrirInventarioPlayer);
        // Clears the inventory UI entries so the removed item no longer shows as a slot.
        Inventario.inventario.DestroiTodosUIContentItensInventarioPlayer();
        if (GameController.gameController.canvasMenuBotaoDireito.gameObject.activeSelf)
        {
            GameController.gameController.canvasMenuBotaoDireito.gameObject.SetActive(false);
        }
    }
    public void BtnDescartar()
    {
        // With no slot selected, nothing happens.
        if (Inventario.inventario.slotInventarioUISelet == null) return;

        SlotInventarioUI item = Inventario.inventario.slotInventarioUISelet;

        // Structure slots are ignored here, so this button never removes a structure.
        if (!item.btnUIEstrutura)
        {
            Inventario.inventario.RemoverItemInventarioPlayer(item.item);
            GameController.gameController.canvasMenuBotaoDireito.gameObject.SetActive(false);
        }
    }
}
