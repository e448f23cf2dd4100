/*
 * Records which inventory slot the pointer is over or which was clicked. It matches this slot UI
 * against the Item children of either the structure inventory or the ordinary inventory, depending
 * on which content panel parents it. The match writes the chosen slot and its index into the
 * shared Inventario and clears the other list's index, so only one index is set. When nothing
 * matches, the selected slot is cleared.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotInventarioUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image image;
    public TextMeshProUGUI textQtd;
    public Item item;

    public Inventario inventario;

    public bool btnUIEstrutura;

    public void slotSelec()
    {
        VerificaBotaoSelecionado();
    }

    private void VerificaBotaoSelecionado()
    {
        // The parent decides which list to search: slots under the structure content panel are
        // looked up in inventario.estrutura, and all others in inventario.transfInventario.
        if (transform.parent.gameObject == Inventario.inventario.contentEstrutura.gameObject)
        {
            for (int i = 0; i < inventario.estrutura.transfInventario.childCount; i++)
            {
                // The search stops at the first child whose Item points back to this slot, so i is
                // this slot's position in that list.
                if (inventario.estrutura.transfInventario.GetChild(i).GetComponent<Item>().slotInventarioUI == this)
                {
                    inventario.slotInventarioUISelet = inventario.estrutura.transfInventario.GetChild(i).GetComponent<Item>().slotInventarioUI;
                    inventario.slotSelecionadoEstrutura = i;
                    inventario.slotSelecionado = null;
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < inventario.transfInventario.childCount; i++)
            {
                if (inventario.transfInventario.GetChild(i).GetComponent<Item>().slotInventarioUI == this)
                {
                    inventario.slotInventarioUISelet = inventario.transfInventario.GetChild(i).GetComponent<Item>().slotInventarioUI;
                    inventario.slotSelecionado = i;
                    inventario.slotSelecionadoEstrutura = null;
                    return;
                }
            }
        }
        // Reached only when no child refers back to this slot, for example when the list is empty.
        inventario.slotInventarioUISelet = null;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering selects a slot the same way a call to slotSelec does.
        VerificaBotaoSelecionado();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
